/*
 * Spawns and removes the front-most row of buildings as the view scrolls. Init loads the building
 * atlas and creates the list, and Setup takes the stage's building data and clears any existing
 * buildings. Each MovePosition call moves the layer, keeps buildings appearing beyond the right
 * camera edge and drops the oldest one once it has left. New buildings get a random sprite from
 * the current data and follow the stored blur flag.
 */
using UnityEngine;
using UnityEngine.U2D;
using System.Collections.Generic;

public class StageFrontBg : StageBgBase
{
    #region 定数
    const string STAGE_BUILDING_PREFAB_PATH = "Prefabs/Stage/BG/Building";
    const string STAGE_BUILDING_ATLAS_PATH = "Atlas/BG/Building/Building";
    const string STAGE_BUILDING_SPRITE_PRFIX = "building_{0}_{1}";
    #endregion

    #region フィールド
    /// <summary>m_StageFrontBuildingList 表示中だったり、プールで保持している建物.</summary>
    List<StageFrontBuilding> m_StageFrontBuildingList;

    /// <summary>m_CachedTransform Transformのキャッシュ.</summary>
    Transform m_CachedTransform;

    /// <summary>m_BuildingAtlas 建物用Atlas.</summary>
    SpriteAtlas m_BuildingAtlas;

    /// <summary>m_CurrentBuildingData 現在の建物のデータ.</summary>
    List<BuildingData> m_CurrentBuildingData;

    /// <summary>m_DefaultPos デフォルト座標.</summary>
    private Vector3 m_DefaultPos;

    /// <summary>m_EnableBlur blurフラグ.</summary>
    private bool m_EnableBlur;

    /// <summary>m_NeedBuild 建物を建てるかどうか.</summary>
    private bool m_NeedBuild = true;

    /// <summary>最初は建物の幅が保持していないので生成時のcameraまでの距離.</summary>
    private const float DEFAULT_START_X = 5.12f;
    #endregion

    #region Setup
    /// <summary>
    /// Must run before Setup, Reset or MovePosition, since they all use the list created here; the
    /// starting position is kept for Reset.
    /// </summary>
    public void Init()
    {
        m_BuildingAtlas = Resources.Load<SpriteAtlas>(STAGE_BUILDING_ATLAS_PATH);

        m_StageFrontBuildingList = new List<StageFrontBuilding>();
        m_CachedTransform = GetComponent<Transform>();
        m_DefaultPos = m_CachedTransform.position;
    }

    public void Setup(List<BuildingData> buildingDatList)
    {
        // 渡された設定をセットする
        m_CurrentBuildingData = buildingDatList;

        // 建物リストを全て消し、プールに入れる
        ClearBuildingList();
    }
    #endregion

    #region Mover
    /// <summary>
    /// The list is ordered oldest first, so only its last entry is checked for spacing and only its
    /// first for removal; at most one building is removed per call.
    /// </summary>
    public void MovePosition(float distance, float cameraLeftX, float cameraRightX)
    {
        base.MovePosition(distance);

        if (!m_NeedBuild)
        {
            return;
        }

        // 何も残っていなかったら建てる
        if (m_StageFrontBuildingList.Count <= 0)
        {
            Build(cameraRightX);
        }

        // もし一つでも建物が残っていたら、無くならないように建てる
        if (m_StageFrontBuildingList.Count > 0)
        {
            var lastBuilding = m_StageFrontBuildingList[m_StageFrontBuildingList.Count - 1];

            if (lastBuilding != null)
            {
                if (lastBuilding.NeedBuild(cameraRightX))
                {
                    Build(cameraRightX);
                }
            }

            var firstBuilding = m_StageFrontBuildingList[0];


            if (firstBuilding != null)
            {
                if (firstBuilding.CheckDestroy(cameraLeftX, cameraRightX))
                {
                    m_StageFrontBuildingList.Remove(firstBuilding);
                    Destroy(firstBuilding.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Example: with the camera's right edge at x = 10 and a random gap of 1.2, the building is
    /// placed at world x 11.2, converted into this layer's local space, with y and z fixed at -0.1
    /// and -10.
    /// </summary>
    private void Build(float cameraRightX)
    {
        // カメラ右端からのランダムな間隔
        float randomSpace = UnityEngine.Random.Range(0.3f, 2f);

        // 建物を作る場所はカメラ右端 + ランダムな間隔
        var createSpace = cameraRightX + randomSpace;

        // 建物を作る場所を計算。z座標に関しては何も考えずに設定した
        var instantiatePos = transform.InverseTransformPoint(new Vector3(createSpace, 0f, 0f));

        // 建物を作成する
        var buildingObj = Utils.CreateGoWithLocalPosAndGetCompnent<StageFrontBuilding>(STAGE_BUILDING_PREFAB_PATH, m_CachedTransform, new Vector3(instantiatePos.x, -0.1f, -10f));

        // 建物データをランダムに選ぶ
        int randomBuildingIdx = UnityEngine.Random.Range(0, m_CurrentBuildingData.Count);

        // スプライト名を取得
        var fullPriteName = m_CurrentBuildingData[randomBuildingIdx].spriteName;

        // The integer Random.Range excludes its upper bound, so the index chosen above stays
        // inside the building data list.
        var sprite = m_BuildingAtlas.GetSprite(fullPriteName);

        // 建物をセットアップする
        buildingObj.Setup(sprite);

        // Buildings made while blur is on start blurred, matching the ones EnableBlur has already
        // switched.
        if (m_EnableBlur)
        {
            buildingObj.EnableBlur(m_EnableBlur);
        }

        // リストに追加
        m_StageFrontBuildingList.Add(buildingObj);
    }
    #endregion

    /// <summary>
    /// The flag is kept for buildings made later, and existing buildings are switched at once.
    /// </summary>
    public void EnableBlur(bool flag)
    {
        m_EnableBlur = flag;

        for (int i = 0; i < m_StageFrontBuildingList.Count; i++)
        {
            m_StageFrontBuildingList[i].EnableBlur(flag);
        }
    }

    public void Reset()
    {
        ClearBuildingList();
        m_CachedTransform.position = m_DefaultPos;

        m_EnableBlur = false;
    }

    /// <summary>
    /// Walks from the end so that removing items does not shift the ones still to visit; each
    /// building's GameObject is destroyed.
    /// </summary>
    private void ClearBuildingList()
    {
        // 建物を全て消し、プールに入れる
        if (m_StageFrontBuildingList.Count > 0)
        {
            for (int i = (m_StageFrontBuildingList.Count - 1); i >= 0; i--)
            {
                var obj = m_StageFrontBuildingList[i];

                m_StageFrontBuildingList.Remove(obj);
                GameObject.Destroy(obj.gameObject);
            }
        }
    }
}
