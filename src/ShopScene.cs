/*
 * Builds the skill shop screen. At start it loads the skill master data, the description list for
 * the current language and the icon atlas, then creates one cell per skill, pairing entries by
 * list position with the player's levels. Selecting a cell highlights it, fills the detail window
 * and sets the level-up and video buttons. Watching a video raises the discount and reprices every
 * cell, while a confirmed level-up spends coins, reloads that skill's level and next cost, and
 * clears any discount. Saving options applies volume and, on a language change, reloads
 * descriptions and relabels texts, cells and the detail window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
/// ショップシーンクラス
/// </summary>
public class ShopScene : SceneBase
{
    #region Define

    /// <summary>
    /// オプションダイアログPATH
    /// </summary>
    private const string OPTION_DIALOG = "Prefabs/Option/OptionDialog";

    /// <summary>
    /// ショップセルのパス
    /// </summary>
    private const string CELL_PATH = "Prefabs/Shop/SkillSanple";

    /// <summary>
    /// スキル情報のAsset
    /// </summary>
    private const string SKILL_INFO_PATH = "Data/SkillInfo";

    /// <summary>
    /// Sprite格納先Path
    /// </summary>
    private const string SPRITE_PATH = "Atlas/Shop/Icon";

    /// <summary>
    /// 説明文ファイルの生成先
    /// </summary>
    private const string DESCRIPTION_ROOT_PREFIX = "Data/{0}";

    /// <summary>
    /// 英語言語ファイル名
    /// </summary>
    private const string LANGUAGE_FILE_NAME_EN = "SkillDescriptionEN";

    /// <summary>
    /// 中国語言語ファイル名
    /// </summary>
    private const string LANGUAGE_FILE_NAME_CN = "SkillDescriptionCN";

    /// <summary>
    /// 日本語言語ファイル名
    /// </summary>
    private const string LANGUAGE_FILE_NAME_JA = "SkillDescriptionJA";

    #endregion // Define

    /// <summary>
    /// スキルセル親オブジェクト
    /// </summary>
    [SerializeField]
    private RectTransform m_SkillListParent;

    /// <summary>
    /// スキル詳細情報ウィンドウ
    /// </summary>
    [SerializeField]
    private ShopSkillDetailWindow m_ShopSkillDetailWindow;

    /// <summary>
    /// スキルレベルアップボタン
    /// </summary>
    [SerializeField]
    private Button m_LevelUpButton;

    /// <summary>
    /// 映像ボタン
    /// </summary>
    [SerializeField]
    private Button m_VideoButton;

    /// <summary>
    /// ありんこグラブスボタン
    /// </summary>
    [SerializeField]
    private Button m_GoToGameButton;

    /// <summary>
    /// 持ってるクリスタル
    /// </summary>
    [SerializeField]
    private Text m_CoinText;

    /// <summary>
    /// 割引なうテキスト
    /// </summary>
    [SerializeField]
    private GameObject m_DiscountText;

    /// <summary>
    /// 現在の言語のスキル説明
    /// </summary>
    private List<SkillDescriptionData> m_CurrentSkillInfoList;

    /// <summary>
    /// マスターの方のスキル
    /// </summary>
    private List<SkillInfo> m_SkillInfoList;

    /// <summary>
    /// ショップで使うスキルの画像だけアトラスにまとめた
    /// </summary>
    private SpriteAtlas m_IconAtlas;

    /// <summary>
    /// 生成したセル
    /// </summary>
    private List<ShopSkillCell> m_ShopSkillCellList;

    /// <summary>
    /// 現在選択中のセル
    /// </summary>
    private ShopSkillCell m_CurrentCell;

    /// <summary>
    /// 割引値
    /// </summary>
    /// <value>割引値</value>
    private int DiscountValue
    {
        // Read from PlayerStatus on every access rather than cached, so checks right after
        // AddDiscount or ResetDiscont see the new value.
        get { return Singleton<PlayerStatus>.I.DiscountValue; }
    }

    /// <summary>
    /// 所持しているクリスタル
    /// </summary>
    /// <value>所持しているクリスタル</value>
    private int Coin
    {
        // Also read live; the coin text is a separate copy and has to be rewritten by hand
        // whenever coins change.
        get { return Singleton<PlayerStatus>.I.Coin; }
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    public override void Init()
    {
        Singleton<SoundManager>.I.PlayBGM(BGM.Normal);

        // Created before the loop because each new cell is added to it, and its first entry is
        // selected after the loop, so at least one skill must load.
        m_ShopSkillCellList = new List<ShopSkillCell>();
        m_CoinText.text = Coin.ToString();

        // Must run before the loop, whose count comes from the description list.
        RefreshCurrentSkillInfoList();

        SkillMasterInfo skillMasterInfo = Resources.Load<SkillMasterInfo>(SKILL_INFO_PATH);

        // Indexed by the same position i as the descriptions and the level dictionary, so this
        // list needs the same order and at least as many entries.
        m_SkillInfoList = skillMasterInfo.MasterSkillInfo;

        // Keyed by skill index; the Dictionary indexer throws if an index has no entry.
        Dictionary<int, int> skillLevelDict = Singleton<PlayerStatus>.I.GetSkillLevelDict();

        m_IconAtlas = Resources.Load<SpriteAtlas>(SPRITE_PATH);

        // Position i is also cast to SkillManager.SKILL_TYPE, so entry i stands for the skill type
        // whose value is i.
        for (int i = 0; i < m_CurrentSkillInfoList.Count; ++i)
        {
            SkillInfo skillInfo = m_SkillInfoList[i];

            // The level is also the index into SkillUpCost, so the cost array needs an entry at
            // every level a player can hold, the maximum included, since it is read for every
            // skill here.
            int level = skillLevelDict[i];

            // つまり、配列[2] = 30ならLv2からLv3に上がるための価格は30クリスタル
            int price = skillInfo.SkillUpCost[level];

            Sprite sprite = m_IconAtlas.GetSprite(skillInfo.SpriteName);

            // Holds the undiscounted price; the discount is applied to this data before the cell
            // is set up, so the cell first shows the discounted figure.
            ShopSkillData shopSkillData = new ShopSkillData((SkillManager.SKILL_TYPE)i, m_CurrentSkillInfoList[i].Name, m_CurrentSkillInfoList[i].Description, price, skillLevelDict[i], sprite);

            // 割引率適用
            shopSkillData.SetDiscount(DiscountValue);

            // Each cell is created under the list parent and given OnTouchedCell as its click
            // handler.
            ShopSkillCell shopSkillCell = Utils.CreateGO(CELL_PATH, m_SkillListParent).GetComponent<ShopSkillCell>();
            shopSkillCell.Setup(shopSkillData, OnTouchedCell);

            // 管理するリストに格納
            m_ShopSkillCellList.Add(shopSkillCell);
        }

        // 最初の１つを押しといてあげる
        OnTouchedCell(m_ShopSkillCellList[0]);
    }

    /// <summary>
    /// 現在の言語のスキル説明
    /// </summary>
    private void RefreshCurrentSkillInfoList()
    {
        // 現在の言語によって、読み込むファイルを分ける
        string fileName;
        PlayerStatus.Language lang = Singleton<PlayerStatus>.I.GetCurrentLanguage();

        // Chinese and Japanese have their own files; every other language falls back to English.
        switch (lang)
        {
            case PlayerStatus.Language.Chinese:
                {
                    fileName = LANGUAGE_FILE_NAME_CN;
                }
                break;

            case PlayerStatus.Language.Japanese:
                {
                    fileName = LANGUAGE_FILE_NAME_JA;
                }
                break;

            default:
                {
                    fileName = LANGUAGE_FILE_NAME_EN;
                }
                break;
        }

        // スキルの説明文を取得
        string descriptionPath = string.Format(DESCRIPTION_ROOT_PREFIX, fileName);
        // For Japanese the path becomes Data/SkillDescriptionJA.
        SkillDescription skillDesctipotion = Resources.Load<SkillDescription>(descriptionPath);

        m_CurrentSkillInfoList = skillDesctipotion.MasterSkillDescription;
    }

    /// <summary>
    /// 情報を非選択に
    /// </summary>
    private void ResetSelectedInfo()
    {
        for (int i = 0; i < m_ShopSkillCellList.Count; ++i)
        {
            m_ShopSkillCellList[i].SetSelected(false);
        }
    }

    /// <summary>
    /// セルをタッチ
    /// </summary>
    public void OnTouchedCell(ShopSkillCell cell)
    {
        // 同じものを押したら無視
        if (m_CurrentCell != null && m_CurrentCell == cell)
        {
            // Reselecting the current cell does nothing, so the detail window is not redrawn.
            return;
        }

        ShopSkillData data = cell.GetData();

        if (data == null)
        {
            // A cell without data is ignored and the previous selection stays.
            return;
        }

        // いったんリセット
        ResetSelectedInfo();

        // 情報を反映する
        cell.SetSelected(true);

        // 現在選択中のものを保持
        m_CurrentCell = cell;

        // スキル情報更新
        m_ShopSkillDetailWindow.Refresh(data);

        // 上限値なら押せない
        m_LevelUpButton.ButtonEnable(data.CurrentLevel < Consts.SKILL_MAX_LEVEL);

        // 割引済みなら未ボタンを表示しない
        m_VideoButton.ButtonEnable(DiscountValue != Consts.SKILL_DISCOUNT_MAX);

        // At the top discount both the video button and this text are turned off.
        m_DiscountText.SetActive(DiscountValue != Consts.SKILL_DISCOUNT_MAX);
    }

    /// <summary>
    /// 移動ボタンが押された
    /// </summary>
    public void OnTouchedGoToGame()
    {
        // The stage scene is opened with ParentType.Object, while the shop's other scene changes
        // use Canvas.
        Singleton<SceneManager>.I.ChangeScene(SceneManager.SceneType.StageScene, SceneManager.ParentType.Object);
    }

    /// <summary>
    /// 映像ボタンが押された
    /// </summary>
    public void OnTouchedWatchVideo()
    {
        // 割引済み
        if (DiscountValue == Consts.SKILL_DISCOUNT_MAX)
        {
            // At the top discount no more videos are offered.
            return;
        }

        // OnWatchedVideo is called back with a success flag.
        Singleton<VideoController>.I.PlayVideo(OnWatchedVideo);
    }

    /// <summary>
    /// 映像を見た後の処理
    /// </summary>
    /// <param name="isSuccess">広告動画見れたか</param>
    public void OnWatchedVideo(bool isSuccess)
    {
        // On failure nothing changes.
        if (isSuccess)
        {
            // 割引率反映
            Singleton<PlayerStatus>.I.AddDiscount();

            Singleton<SoundManager>.I.PlaySE(SE.Title_2);

            // 間引済みなら未ボタンを表示しない
            m_VideoButton.ButtonEnable(DiscountValue != Consts.SKILL_DISCOUNT_MAX);

            // Same test as the video button: both are hidden once the discount reaches its
            // maximum.
            m_DiscountText.SetActive(DiscountValue != Consts.SKILL_DISCOUNT_MAX);

            // 各セルの表示も更新
            for (int i = 0; i < m_ShopSkillCellList.Count; ++i)
            {
                // Each cell updates its own data and price text with the new value; the detail
                // window is then redrawn from the selected cell's data.
                m_ShopSkillCellList[i].SetDiscount(DiscountValue);
            }

            // 更新
            m_ShopSkillDetailWindow.Refresh(m_CurrentCell.GetData());
        }
    }

    /// <summary>
    /// スキルアップボタンが押された
    /// </summary>
    public void OnTouchedSkillUp()
    {
        // 現在のスキル情報を抜き出す
        ShopSkillData data = m_CurrentCell.GetData();

        // 足りないなら買えない
        if (Coin < data.FinialPrice)
        {
            // Coins are compared with the discounted final price; too few shows an OK dialog and
            // stops before any confirmation.
            Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.NO_ENOUGH_COIN));
            return;
        }

        // OnConfirmSkillLevelUp is handed to the dialog, and the purchase is made there.
        Utils.ShowSimpleDialog(SimpleDialog.DialogType.YesNo, Singleton<MessageManager>.I.GetMessage(Message.CONFIRM_SKILL_UP), OnConfirmSkillLevelUp);
    }

    /// <summary>
    /// スキルレベルアップ実行
    /// </summary>
    public void OnConfirmSkillLevelUp()
    {
        // プレイヤーステータス更新
        PlayerStatus playerStatus = Singleton<PlayerStatus>.GetInstance();

        // Uses whichever cell is selected at the moment of confirmation.
        ShopSkillData data = m_CurrentCell.GetData();

        // クリスタルを消費してスキルアップ
        playerStatus.SkillUp(data.SkillType, data.FinialPrice);
        // Rewritten after SkillUp has taken the coins.
        m_CoinText.text = Coin.ToString();

        // スキル情報更新
        Dictionary<int, int> skillLevelDict = playerStatus.GetSkillLevelDict();

        // The level after the upgrade, read back from PlayerStatus.
        int level = skillLevelDict[(int)data.SkillType];

        // つまり、配列[2] = 30ならLv2からLv3に上がるための価格は30クリスタル
        SkillInfo skillInfo = m_SkillInfoList[(int)data.SkillType];
        int price = skillInfo.SkillUpCost[level];

        // This is the same object the cell holds, so the cell and detail window refreshes below
        // show the new level and the undiscounted next price.
        data.RefreshDataAndClearDiscount(level, price);

        // 上限値なら押せない
        m_LevelUpButton.ButtonEnable(level < Consts.SKILL_MAX_LEVEL);

        // ここで現在選択してるセルも更新しないとだめ
        m_CurrentCell.Refresh(data);

        m_ShopSkillDetailWindow.Refresh(data);

        // 割引率リセット
        if (DiscountValue != 0)
        {
            // Any purchase uses up the whole discount: PlayerStatus resets it and every cell drops
            // its discount, not only the one bought.
            playerStatus.ResetDiscont();

            for (int i = 0; i < m_ShopSkillCellList.Count; ++i)
            {
                m_ShopSkillCellList[i].ResetDiscount();
            }
        }

        // 間引済みなら映像ボタン無効
        m_VideoButton.ButtonEnable(DiscountValue != Consts.SKILL_DISCOUNT_MAX);

        // 割引なのテキスト表示
        m_DiscountText.SetActive(DiscountValue != Consts.SKILL_DISCOUNT_MAX);
    }

    /// <summary>
    /// 移動ボタンが押された
    /// </summary>
    public void GotoPurchaseScene()
    {
        Singleton<SceneManager>.I.ChangeScene(SceneManager.SceneType.PurchaseScene, SceneManager.ParentType.Canvas);
    }

    /// <summary>
    /// 設定画面ボタンが押された
    /// </summary>
    public void OnTapOptionBtn()
    {
        // オプションダイアログ呼び出し
        OptionDialog option = Utils.CreateGoAndGetCompnent<OptionDialog>(OPTION_DIALOG);
        // SaveOption receives the chosen language and volumes; CancelOption restores sound.
        option.Setup(SaveOption, CancelOption);
        Singleton<DialogManager>.I.AddDialog(option);
    }

    /// <summary>
    /// オプションセーブ
    /// </summary>
    /// <param name="lag"></param>
    public void SaveOption(PlayerStatus.Language lag, float bgmVolume, float seVolume)
    {
        // Volumes are applied on every save, even when the language is unchanged.
        Singleton<SoundManager>.I.SetVolume(bgmVolume, seVolume);

        // 言語が変わってたら更新する
        if (Singleton<PlayerStatus>.I.GetCurrentLanguage() != lag)
        {
            // 言語情報をセット
            Singleton<PlayerStatus>.I.ResetLanguage(lag);

            // 翻訳対象のテキスト用クラスを持つオブジェクトを列挙
            LocalizeText[] localizeTexts = gameObject.GetComponentsInChildren<LocalizeText>(true);
            // 言語変更処理
            foreach (LocalizeText text in localizeTexts)
            {
                // Inactive children are included, since the search passes true.
                text.RefreshText();
            }

            // フォント変換対象のテキスト用クラスを持つオブジェクトを列挙
            FontChanger[] fontChangers = gameObject.GetComponentsInChildren<FontChanger>();
            // フォント変更処理
            foreach (FontChanger changer in fontChangers)
            {
                // Called without the inactive flag, so font changers on inactive objects are not
                // refreshed here.
                changer.RefreshText();
            }

            // Reloads the description list for the new language before the cells are relabeled.
            RefreshCurrentSkillInfoList();

            for (int i = 0; i < m_CurrentSkillInfoList.Count; ++i)
            {
                // Cells were created in the same order as this list, so position i pairs each cell
                // with its own skill text.
                m_ShopSkillCellList[i].RefreshDescriptionData(m_CurrentSkillInfoList[i].Name, m_CurrentSkillInfoList[i].Description);
            }

            // 詳細ウィンドウも
            {
                ShopSkillData data = m_CurrentCell.GetData();
                // The cell wrote the new name and description into the shared data object, so
                // refreshing from it shows the new language.
                m_ShopSkillDetailWindow.Refresh(data);
            }
        }
    }

    /// <summary>
    /// オプションキャンセル
    /// </summary>
    public void CancelOption()
    {
        // Cancel only affects sound; the language changes only through a save.
        Singleton<SoundManager>.I.ResetVolume();
    }
}
