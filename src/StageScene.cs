/// <summary>
/// ステージシーンクラス
/// </summary>
public class StageScene : SceneBase
{
}
