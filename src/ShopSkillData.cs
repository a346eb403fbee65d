using UnityEngine;

/// <summary>
/// One skill as the shop shows it: name, description, level, icon and price with discount.
/// </summary>
public class ShopSkillData
{
    private SkillManager.SKILL_TYPE m_SkillType;

    /// <summary>
    /// Price of the next level before discount.
    /// </summary>
    private int m_Price;

    /// <summary>
    /// 割引率(%)
    /// </summary>
    private int m_Discount;

    public SkillManager.SKILL_TYPE SkillType
    {
        get { return m_SkillType; }
    }

    public string Name { get; set; }

    public string Description { get; set; }

    public int CurrentLevel { get; private set; }

    public Sprite Sprite { get; private set; }

    /// <summary>
    /// Price after discount, rounded down; e.g. 25 at 30% gives 17.
    /// </summary>
    public int FinialPrice
    {
        get { return m_Price * (Consts.PRE_COUNT_PERSENT - m_Discount) / Consts.PRE_COUNT_PERSENT; }
    }

    public ShopSkillData(SkillManager.SKILL_TYPE type, string name, string description, int price, int level, Sprite sprite)
    {
        m_SkillType = type;
        Name = name;
        Description = description;
        m_Price = price;
        CurrentLevel = level;
        Sprite = sprite;
    }

    public void SetDiscount(int percent)
    {
        m_Discount = percent;
    }

    public void ResetDiscount()
    {
        m_Discount = 0;
    }

    public bool IsDiscounted()
    {
        return m_Discount > 0;
    }

    /// <summary>
    /// After a level up: the new level and next price, without discount.
    /// </summary>
    public void RefreshDataAndClearDiscount(int level, int price)
    {
        CurrentLevel = level;
        m_Price = price;
        ResetDiscount();
    }
}
