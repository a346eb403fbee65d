/*
 * Base for scenes with empty virtual init and animation hooks; Release destroys the scene's
 * GameObject.
 */
using UnityEngine;

public class SceneBase : MonoBehaviour
{	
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
