/*
 * Swaps whole scene prefabs, loaded from "Prefabs/Scenes/" plus the SceneType name, behind a fade
 * mask, under either the canvas root or the object root. ChangeScene sets the touch-block flag and
 * isChangingScene, then asks FadeManager to show the mask. When the mask is shown, OnShownMask
 * releases the old scene and resources, instantiates the new one and calls Init and
 * BeforeEnterAnimation. When the mask is hidden, OnHidenMask runs AfterEnterAnimation and lifts
 * the touch block and the change flag. The other mask methods forward to FadeManager.
 */
using UnityEngine;
using System.Text;

public class SceneManager : Singleton<SceneManager> {
	public enum ParentType
	{
		None,
		Canvas,
		Object
	}

    private const string SCENE_PREFAB_PATH = "Prefabs/Scenes/";
    private bool isChangingScene = false;
    [SerializeField] private FadeManager m_FadeManager;
    [SerializeField] private RectTransform m_CanvasRoot;
	[SerializeField] private Transform m_ObjectRoot;
	/// <summary>
	/// This starts as TitleScene to match the scene Init creates, so a request for TitleScene is
	/// ignored until another scene has been entered.
	/// </summary>
	private SceneType m_CurrentSceneType = SceneType.TitleScene;
	private ParentType m_CurrentParentType;

	public enum SceneType
	{
		None = 0,
		TitleScene,
		StoryScene,
		ShopScene,
		StageScene,
		PurchaseScene,
	}

	private SceneBase m_CurrentScene;
	private SceneBase m_PreScene;

	protected override void Init()
	{
		Application.targetFrameRate = 60;
		m_FadeManager.Init();

		StringBuilder sb = new StringBuilder();
		sb.Append(SCENE_PREFAB_PATH);
		sb.Append(SceneType.TitleScene.ToString());
		GameObject scene = Utils.CreateGO(sb.ToString(), m_CanvasRoot);
		m_CurrentScene = scene.GetComponent<SceneBase>();
		m_CurrentScene.Init();
		m_CurrentParentType = ParentType.Canvas;
	}

	public void ChangeScene(SceneType type, ParentType parentType = ParentType.Canvas)
	{
		// A request is ignored while a change is in progress, when it targets the current type, or
		// when it gives ParentType.None.
		if(isChangingScene || type == m_CurrentSceneType || parentType == ParentType.None)
		{
			return;
		}

		m_CurrentScene.BeforeExitAnimation();
		m_CurrentSceneType = type;
		m_CurrentParentType = parentType;
		Singleton<TouchManager>.I.SetOnFlag(TouchManager.TOUCH_FLAG_CHANGE_SCENE);
		isChangingScene = true;
		m_FadeManager.ShowChangeSceneMask(OnShownMask);
	}

	

	private void OnShownMask()
	{
		m_PreScene = m_CurrentScene;
		m_PreScene.AfterExitAnimation();
		m_PreScene.Release();
		Utils.ReleaseResource();
		StringBuilder sb = new StringBuilder();
		sb.Append(SCENE_PREFAB_PATH);
		sb.Append(m_CurrentSceneType.ToString());
		GameObject scene;
		// Any parent type other than Canvas goes under m_ObjectRoot.
		if(m_CurrentParentType == ParentType.Canvas)
		{
			scene = Utils.CreateGO(sb.ToString(), m_CanvasRoot);
		}else
		{
			scene = Utils.CreateGO(sb.ToString(), m_ObjectRoot);
		}
		
		if(!scene)
		{
			Debug.LogError("Secene GameObject null");
			return;
		}
		SceneBase sceneScript = scene.GetComponent<SceneBase>();
		if(!sceneScript)
		{
			Debug.LogError("BaseScene null");
			return;
		}
		m_CurrentScene = sceneScript;
		m_CurrentScene.Init();
		m_CurrentScene.BeforeEnterAnimation();
		Singleton<SoundManager>.I.PlaySE(SE.SceneSwitch);
		m_FadeManager.HideChangeSceneMask(OnHidenMask);
	}

    private void OnHidenMask()
    {
        m_CurrentScene.AfterEnterAnimation();
        Singleton<TouchManager>.I.SetOffFlag(TouchManager.TOUCH_FLAG_CHANGE_SCENE);
        isChangingScene = false;
    }

    public void ShowMessageMask(string message)
    {
        m_FadeManager.ShowMessageMask(message);
    }

	public void PrepareHideMessaageMask()
	{
		m_FadeManager.PrepareHideMessaageMask();
	}

	public void ShowMask(FadeManager.MASK_COLOR_TYPE type)
	{
		m_FadeManager.ShowMask(type);
	}

	public void HideMask()
	{
		m_FadeManager.HideMask();
	}

	/// <summary>
	/// This pair blocks and unblocks touch around a manual mask without setting isChangingScene, so
	/// ChangeScene still accepts calls in between.
	/// </summary>
	public void ShowChangeSceneMask()
	{
		Singleton<TouchManager>.I.SetOnFlag(TouchManager.TOUCH_FLAG_CHANGE_SCENE);
		m_FadeManager.ShowChangeSceneMask();
	}

	public void HideChangeSceneMask()
	{
		m_FadeManager.HideChangeSceneMask();
		Singleton<TouchManager>.I.SetOffFlag(TouchManager.TOUCH_FLAG_CHANGE_SCENE);
	}
}
