/*
 * Scene base that caches its RectTransform and CanvasGroup in Awake and exposes virtual hooks for
 * init, release and the enter and exit animation phases; Release destroys the whole GameObject.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour
{
    public RectTransform RectTransform { get; set; }

    public CanvasGroup CanvasGroup { get; set; }

    void Awake()
    {
        // Either property stays null when that component is absent.
        RectTransform = gameObject.GetComponent<RectTransform>();
        CanvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    public virtual void Init()
    {

    }

    public virtual void Release()
    {
        Destroy(gameObject);
    }

    public virtual void BeforeEnterAnimation()
    {

    }

    public virtual void AfterEnterAnimation()
    {

    }

    public virtual void BeforeExitAnimation()
    {

    }

    public virtual void AfterExitAnimation()
    {

    }
}
