/*
 * Gates UI clicks with a bit mask: while any flag is set, clicks are refused. An accepted click
 * plays its sound and invokes a method by name through reflection.
 */
using UnityEngine;
using System.Reflection;
using System;

public class TouchManager : Singleton<TouchManager> {
    public const int TOUCH_FLAG_CHANGE_SCENE = 1 << 0;
    public const int TOUCH_FLAG_BLOCK = 1 << 1;
    public const int TOUCH_FLAG_CONNECTING = 1 << 2;
    public const int TOUCH_FLAG_IN_ANIMATION = 1 << 3;

    private int m_TouchFlag = 0;

	private bool m_TouchEnable { get { return m_TouchFlag == 0; } }

    public void SetOnFlag(int touchFlag)
    {
        // Flags are independent bits; setting CHANGE_SCENE (1) and BLOCK (2) gives 3, and clearing
        // CHANGE_SCENE leaves 2, so input stays blocked.
        m_TouchFlag |= touchFlag;
    }

    public void SetOffFlag(int touchFlag)
    {
        m_TouchFlag &= ~touchFlag;
    }

    public void OnClicked(MonoBehaviour target, string methodName, SE seType)
    {
		if(!m_TouchEnable)
		{
			Debug.LogError("m_TouchEnable is flase");
			return;
		}
        if (target == null)
        {
            Debug.LogError("target is null");
            return;
        }
        Type targetType = target.GetType();
        // GetMethod(string) finds only public methods, and the method is invoked with no
        // arguments.
        MethodInfo method = targetType.GetMethod(methodName);
        if(method == null)
        {
            Debug.LogError("MethodInfo is null");
            return;
        }
        Singleton<SoundManager>.I.PlaySE(seType);
        method.Invoke(target, null);
    }
}
