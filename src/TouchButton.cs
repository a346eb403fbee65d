using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Put on every button: hands the click to TouchManager, which plays the sound and calls the
/// named public method on the target unless touch is blocked.
/// </summary>
public class TouchButton : MonoBehaviour
{
    /// <summary>
    /// Object whose method is called.
    /// </summary>
    [SerializeField]
    private MonoBehaviour m_Target;

    /// <summary>
    /// Name of a public method without parameters.
    /// </summary>
    [SerializeField]
    private string m_MethodName;

    [SerializeField]
    private SE m_SE;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Singleton<TouchManager>.I.OnClicked(m_Target, m_MethodName, m_SE);
    }
}
