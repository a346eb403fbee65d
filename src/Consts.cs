/*
 * Compile-time constants: save keys for settings and progress, skill and discount limits, and the
 * timing, spacing and height ranges CoinManager uses to lay out coin formations. Being const, each
 * value is copied into the code that uses it.
 */
using UnityEngine;

public class Consts
{
    public const string LANGUAGE = "language";

    // BGM音量セーブキー
    public const string BGM_VOLUME = "bgmVolume";

    // SE音量セーブキー
    public const string SE_VOLUME = "seVolume";

    public const string COIN = "coin";

    public const string SKILL_DISCOUNT = "skillDiscount";

    public const string SKIP_STORY = "skipStory";

    public const string SKIP_TUTORAL = "skipTutorial";

    // 通常割引き値
    public const int PRE_DISCOUNT_VALUE = 10;

    // 割引き要素
    public const int PRE_COUNT_PERSENT = 100;

    // スキルMaxレベル
    public const int SKILL_MAX_LEVEL = 10;

    // スキルの割引きMaxレベル
    public const int SKILL_DISCOUNT_MAX = 30;

    /// <summary>
    /// ゲームオーバーからのビデオ広告の見れる回数
    /// </summary>
    public const int GAME_OVER_WATCH_VIDEO_LIMIT = 3;
    /// <summary>
    /// パーセント系Float
    /// </summary>
    public const float PRESENT_FLOAT = 100f;

    /// <summary>
    /// アタック一回の持続時間
    /// </summary>
    public const float DEFAULT_ATK_COOL_TIME = 0.3f;

    /// <summary>
    /// 生成位置制限
    /// </summary>
    public const float ITEM_Y_POS_MIN = 1.2f;
    public const float ITEM_Y_POS_MAX = 8.5f;

    /// <summary>
    /// 配置タイプ数
    /// </summary>
    public const int DISPLAY_TYPE_COUNT = 4;

    #region コイン系

    /// <summary>
    /// 生成時間インターバル
    /// </summary>
    public const float GEN_COIN_INTERVAL = 5f;

    /// <summary>
    /// コインのZ座標
    /// </summary>
    public const float COIN_Z_ORDER = -20f;

    /// <summary>
    // 列と行数
    /// </summary>
    public const int COIN_LINE_COUNT = 3;
    /// <summary>
    /// Horizontal uses these as 3 rows of 5 coins, Vertical as 5 rows of 3, and RightUp as 3
    /// diagonal lines of 5.
    /// </summary>
    public const int COIN_PRE_LINE_COUNT = 5;

    /// <summary>
    // コインの大きさ
    /// </summary>
    public const float COIN_SIZE = 0.9f;

    public const float COIN_MIN_Y = 1.6f;
    public const float COIN_MAX_Y = 4.5f;

    public const float COIN_CIRCLE_RADIUS = 1.1f;

    // 円を形成する半径の生成回数
    public const int COIN_CIRCLE_LINE_COUNT = 2;

    /// <summary>
    // 1円あたり生成する個数
    /// </summary>
    public const int COIN_CIRCLE_PRE_ANG = 10;

    /// <summary>
    // 生成位置オフセット
    /// </summary>
    public const float COIN_X_ADJUST = 2f;

    /// <summary>
    // 座標計算用
    /// </summary>
    public const float CIRCLE_ANG = 360f;

    public const float HALF_CIRCLE_ANG = 180f;

    public const float COIN_Y_POS_MAX_NORMAL = 7f;

    /// <summary>
    /// The lower cap for Vertical and RightUp, whose five-coin height adds 3.6 above the base.
    /// </summary>
    public const float COIN_Y_POS_MAX_TALLER = 5f;

    /// <summary>
    /// The circle's outer ring reaches 2.2 below its center, so its lowest coin sits at 1.3 or
    /// higher.
    /// </summary>
    public const float COIN_Y_POS_MIN_CIRCLE = 3.5f;

    #endregion

    #region 秘密基地用

    #region スキルリストサイズ

    /// <summary>
    /// スクロールビューのCount基礎サイズ
    /// </summary>
    public const int SKILL_LIST_BASE_HEIGHT = 180;

    /// <summary>
    /// スクロールビューのDescription付サイズ
    /// </summary>
    public const int SKILL_LIST_EXTENSION_HEIGHT = 50;

    #endregion

    #endregion
}
