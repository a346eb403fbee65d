/*
 * Scene derived from BaseScene whose init and button handler do nothing.
 */
using UnityEngine;

public class MainScene : BaseScene
{
    public override void Init()
    {

    }

    public void OnButtonTouched()
    {

    }
}
