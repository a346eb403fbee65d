/*
 * Singleton that instantiates effect prefabs by type under a given parent. The plain and
 * world-position variants keep the object in a list so DestroyPartical can remove it later. The
 * lifetime variants attach OneShotEffect with a per-type lifetime and do not track the object.
 * CreatePartical maps each type to a prefab name, local offset and rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageParticalManager : Singleton<StageParticalManager>
{
    const string EFFECT_PREFIX = "Prefabs/Effect/{0}";
    const string EFFECT_BOMD = "Bomb";
    const string EFFECT_FIRE = "Fire";    

    const float ROCKET_ROTATION = 60f;
    const float BOMB_LIFE_TIME = 2f;

    public enum ParticalType
    {
        None,
        Bomb,
        Rocket,
        Missile,
    }

    #region フィールド
    /// <summary>m_ParticalGOList パーティクルオブジェクト.</summary>
    private List<GameObject> m_ParticalGOList;
    #endregion

    /// <summary>
    /// The tracking list is created here, so the Add methods that record objects depend on this
    /// having run.
    /// </summary>
    protected override void Init()
    {
        m_ParticalGOList = new List<GameObject>();
    }

    #region パーティクル生成
    public GameObject AddParticalWithWorldPosition(ParticalType type, Transform parent, Vector3 position)
    {
        var particalObj = CreatePartical(type, parent);
        // The world position is set after parenting and replaces the local offset from
        // CreatePartical.
        particalObj.transform.position = position;

        m_ParticalGOList.Add(particalObj);

        return particalObj;
    }

    public GameObject AddParticalWithWorldPositionAndLifeTime(ParticalType type, Transform parent, Vector3 position)
    {
        var particalObj = CreatePartical(type, parent);
        particalObj.transform.position = position;

        // Not added to the tracking list, so DestroyPartical ignores this object.
        var oneShotEffect = particalObj.AddComponent<OneShotEffect>();
        oneShotEffect.SetLifeTime(GetLifeTime(type));

        return particalObj;
    }

    public GameObject AddPartical(ParticalType type, Transform parent)
    {
        var particalObj = CreatePartical(type, parent);
        m_ParticalGOList.Add(particalObj);

        return particalObj;
    }

    public GameObject AddParticalWithLifeTime(ParticalType type, Transform parent)
    {
        var particalObj = CreatePartical(type, parent);

        var oneShotEffect = particalObj.AddComponent<OneShotEffect>();
        oneShotEffect.SetLifeTime(GetLifeTime(type));

        return particalObj;
    }
    #endregion

    #region 破棄
    /// <summary>
    /// Only objects created by the tracking methods are destroyed; anything else is ignored.
    /// </summary>
    public void DestroyPartical(GameObject targetGO)
    {
        if (m_ParticalGOList == null || m_ParticalGOList.Count <= 0)
        {
            return;
        }

        if (m_ParticalGOList.Contains(targetGO))
        {
            m_ParticalGOList.Remove(targetGO);
            Destroy(targetGO);
        }
    }
    #endregion

    #region プライベートメソッド
    private GameObject CreatePartical(ParticalType type, Transform parent)
    {
        string effectName = string.Empty;
        float rotation = 0f;

        Vector3 localpos = Vector3.zero;

        switch (type)
        {
            case ParticalType.Bomb:
                effectName = EFFECT_BOMD;
                break;

            case ParticalType.Missile:
                effectName = EFFECT_FIRE;
                break;

            // Rocket reuses the fire effect, shifted 0.2 left of the parent and tilted 60 degrees
            // around z.
            case ParticalType.Rocket:

                localpos = new Vector3(-0.2f, 0f, 0f);
                effectName = EFFECT_FIRE;
                rotation = ROCKET_ROTATION;
                break;
        }

        // Particalの生成
        var path = string.Format(EFFECT_PREFIX, effectName);
        var particalObj = Utils.CreateGO(path, parent, localpos);
        // This sets the world rotation, so the parent's own rotation does not add to it.
        particalObj.transform.rotation = Quaternion.Euler(0f, 0f, rotation);
        return particalObj;
    }

    /// <summary>
    /// Only Bomb has a lifetime, 2 seconds; every other type gets 0.
    /// </summary>
    private float GetLifeTime(ParticalType type)
    {
        float lifeTime = 0f;

        switch(type)
        {
            case ParticalType.Bomb:
                lifeTime = BOMB_LIFE_TIME;
                break;
        }

        return lifeTime;
    }
    #endregion
}
