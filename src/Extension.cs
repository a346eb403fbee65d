using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers used across the game as extension methods.
/// </summary>
public static class Extension
{
    #region Action

    /// <summary>
    /// Calls the action when it is set.
    /// </summary>
    public static void InvokeNotNull(this System.Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Calls the action with one argument when it is set.
    /// </summary>
    public static void InvokeNotNull<T>(this System.Action<T> action, T arg)
    {
        if (action != null)
        {
            action(arg);
        }
    }

    /// <summary>
    /// Calls the action with two arguments when it is set.
    /// </summary>
    public static void InvokeNotNull<T1, T2>(this System.Action<T1, T2> action, T1 arg1, T2 arg2)
    {
        if (action != null)
        {
            action(arg1, arg2);
        }
    }

    #endregion // Action

    #region Component

    /// <summary>
    /// Sets only the Y of the local scale.
    /// </summary>
    public static void SetScaleY(this Transform transform, float y)
    {
        Vector3 scale = transform.localScale;
        scale.y = y;
        transform.localScale = scale;
    }

    /// <summary>
    /// World width of the renderer's bounds.
    /// </summary>
    public static float GetRendererWidth(this SpriteRenderer renderer)
    {
        return renderer.bounds.size.x;
    }

    /// <summary>
    /// Makes the button pressable or not.
    /// </summary>
    public static void ButtonEnable(this Button button, bool enable)
    {
        button.interactable = enable;
    }

    /// <summary>
    /// Takes the item out of the list and destroys its GameObject.
    /// </summary>
    public static void RemoveAndDestory<T>(this List<T> list, T item) where T : Component
    {
        list.Remove(item);
        if (item != null)
        {
            Object.Destroy(item.gameObject);
        }
    }

    #endregion // Component
}
