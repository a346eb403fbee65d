/*
 * Static helpers that load prefabs from Resources, instantiate them, then parent and place them,
 * optionally returning a component from the result. The CreateGO overloads build on each other:
 * the path-only version loads and instantiates, the Transform versions then parent and position,
 * and the RectTransform version also stretches the object to its parent. The dialog helpers build
 * a SimpleDialog from one prefab path and hand it to DialogManager.I. The class also wraps random
 * numbers, an offline check, a line-break marker and asset unloading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Utils : MonoBehaviour
{
    const string BASE_DIALOG_PREFAB_PATH = "Prefabs/Dialog/SimpleDialog";
    const int RANDOM_MIN = 0;
    const int RANDOM_MAX = 100;

    /// <summary>
    /// ランダムで値を返す
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static int GetRandom(int min = RANDOM_MIN, int max = RANDOM_MAX)
    {
        // With int arguments Random.Range excludes max, so the defaults give 0 through 99.
        return Random.Range(min, max);
    }

    /// <summary>
    /// GameObject生成
    /// </summary>
    /// <param name="PrefabPath"></param>
    /// <returns></returns>
    public static GameObject CreateGO(string PrefabPath)
    {
        var prefab = Resources.Load(PrefabPath);
        // A missing resource returns null so that every caller can stop early, and the cast below
        // also yields null if the asset is not a GameObject.
        if (!prefab)
        {
            return null;
        }
        return Instantiate(Resources.Load(PrefabPath)) as GameObject;
    }

    /// <summary>
    /// GameObject生成
    /// 座標を調整しない
    /// </summary>
    /// <param name="PrefabPath"></param>
    /// <returns></returns>
    public static GameObject CreateGOWithOutRectAdjust(string PrefabPath, RectTransform transform, Vector3 localPos = default(Vector3))
    {
        var instance = CreateGO(PrefabPath);
        if (instance == null)
        {
            return null;
        }

        instance.transform.SetParent(transform);
        instance.transform.localPosition = localPos;
        // SetParent keeps world position by default, so the local position and scale are
        // reassigned afterwards to place the object relative to the new parent.
        instance.transform.localScale = Vector3.one;

        return instance;
    }

    /// <summary>
    /// GameObject生成
    /// </summary>
    /// <param name="PrefabPath"></param>
    /// <param name="transform"></param>
    /// <param name="localPos"></param>
    /// <returns></returns>
    public static GameObject CreateGO(string PrefabPath, RectTransform transform, Vector3 localPos = default(Vector3))
    {
        var instance = CreateGOWithOutRectAdjust(PrefabPath, transform, localPos);
        if (instance == null)
        {
            return null;
        }

        var rectTransform = instance.GetComponent<RectTransform>();
        // 表示が変なるので座標を修正
        // 親に合わせる
        rectTransform.offsetMin = Vector2.zero;
        // Zeroing both offsets puts the edges on the anchors, so with anchors stretched from 0 to
        // 1 the object fills its parent; this overrides the localPos set earlier.
        rectTransform.offsetMax = Vector2.zero;

        return instance;
    }

    /// <summary>
    /// GameObject生成
    /// </summary>
    /// <param name="PrefabPath"></param>
    /// <returns></returns>
    public static GameObject CreateGO(string PrefabPath, Transform transform, Vector3 localPos = default(Vector3))
    {
        // A RectTransform argument selects the stretching overload above, because overload
        // resolution prefers the more derived parameter type, so cast to Transform to keep
        // localPos.
        var instance = CreateGO(PrefabPath);
        if (instance == null)
        {
            return null;
        }

        instance.transform.SetParent(transform);
        instance.transform.localPosition = localPos;
        instance.transform.localScale = Vector3.one;

        return instance;
    }

    /// <summary>
    /// GameObject生成
    /// ワールド空間に作成
    /// </summary>
    /// <param name="PrefabPath"></param>
    /// <param name="transform"></param>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public static GameObject CreateGOWithWorldPos(string PrefabPath, Transform transform, Vector3 worldPos = default(Vector3))
    {
        var instance = CreateGO(PrefabPath);
        if (instance == null)
        {
            return null;
        }

        instance.transform.SetParent(transform);
        // World position is set after parenting, so the object lands at worldPos whatever the
        // parent's transform is, while scale one is still relative to the parent.
        instance.transform.position = worldPos;
        instance.transform.localScale = Vector3.one;

        return instance;
    }

    /// <summary>
    /// GameObjectを生成して帰ってきたGameObjectからコンポーネント取る
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T CreateGoAndGetCompnent<T>(string path)
    {
        GameObject obj = Utils.CreateGO(path);
        // The path must name an existing GameObject prefab, because a null result is used here
        // without a check; the object stays unparented at the scene root.
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// GameObjectを生成して帰ってきたGameObjectからコンポーネント取る
    /// 位置を合わせたい場合は、この関数を使用
    /// （localPositionセット）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T CreateGoWithLocalPosAndGetCompnent<T>(string path, Transform transform, Vector3 pos = default(Vector3))
    {
        GameObject obj = Utils.CreateGO(path, transform, pos);
        // The parameter is typed Transform, so this always calls the non-stretching overload, even
        // when a RectTransform is passed.
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// GameObjectを生成して帰ってきたGameObjectからコンポーネント取る
    /// ワールド座標を合わせたい場合は、この関数を使用
    /// （positionセット）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T CreateGoWithWorldPosAndGetCompnent<T>(string path, Transform transform, Vector3 pos = default(Vector3))
    {
        GameObject obj = Utils.CreateGOWithWorldPos(path, transform, pos);
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// シンプルダイアログ表示
    /// </summary>
    public static void ShowSimpleDialog(SimpleDialog.DialogType type, string title, string body, System.Action yesCallback = null, System.Action noCallback = null)
    {
        var dialog = Utils.CreateGoAndGetCompnent<SimpleDialog>(BASE_DIALOG_PREFAB_PATH);
        // The dialog is configured before it is handed to DialogManager.I, and it is instantiated
        // at the scene root.
        dialog.Setup(type, title, body, yesCallback, noCallback);

        DialogManager.I.AddDialog(dialog);
    }

    /// <summary>
    /// シンプルダイアログ表示
    /// タイトルなし
    /// </summary>
    public static void ShowSimpleDialog(SimpleDialog.DialogType type, string body, System.Action yesCallback = null, System.Action noCallback = null)
    {
        var dialog = Utils.CreateGoAndGetCompnent<SimpleDialog>(BASE_DIALOG_PREFAB_PATH);
        // Uses the same prefab as the titled version and differs only in the setup call.
        dialog.SetupWithoutTitle(type, body, yesCallback, noCallback);

        DialogManager.I.AddDialog(dialog);
    }

    // タイトルで一度だけ実行(メニュー以下で実行禁止！)
    public static void ReleaseResource()
    {
        Resources.UnloadUnusedAssets();
        // UnloadUnusedAssets returns an AsyncOperation that is not awaited, so this collection may
        // run before unloading finishes.
        System.GC.Collect();
    }

    /// <summary>
    /// オフライン判定
    /// </summary>
    /// <returns></returns>
    public static bool IsOffLine()
    {
        // Only NotReachable counts as offline, so carrier or local-network reachability reports
        // online even without real internet access.
        return Application.internetReachability == NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 改行文字列置き換え
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static string ReplaceLineCode(string message)
    {
        // For example, "A@@B" becomes "A\nB"; every occurrence is replaced, and a null message
        // throws.
        return message.Replace("@@", "\n");
    }

    /// <summary>
    /// 強制的に表示
    /// </summary>
    /// <param name="body"></param>
    public static void ForceShowSimpleDialog(string body)
    {
        var dialog = Utils.CreateGoAndGetCompnent<SimpleDialog>(BASE_DIALOG_PREFAB_PATH);
        dialog.SetupWithoutTitle(SimpleDialog.DialogType.Ok, body, null, null);

        // Always an OK-type dialog with no callbacks, passed to ForceShow instead of AddDialog.
        DialogManager.I.ForceShow(dialog);
    }
}
