/// <summary>
/// Enumerates message identifiers with implicit values counting from zero in declaration order, so
/// inserting an entry shifts every later value; the names span purchase, ad, network, button, shop
/// and tutorial texts.
/// </summary>
public enum Message
{
    SHARE_MESSAGE,
    CANT_GET_PURCHASE_ITEM,
    NO_ENOUGH_COIN,
    CONFIRM_SKILL_UP,
    CHECK_NETWORK,
    NOW_LOADING,
    ADS_NOT_BE_SUPPORTED,
    ADS_GET_ERROR,
    GAME_OVER_MESSAGE,

    ADS_INITIALIZE_FAILD,
    COPIED_CLIPBOARD,
    CONNECTING,
    THANK_PURCHASE,
    PURCHASE_FAILED,

    OTHER_SHARE_MESSAGE,

    SKILL_SHOP,
    SKILL_UP,
    VIDEO,

    GO,
    BACK,
    CANCEL,
    YES,
    NO,
    RETRY,

    TWITTER,
    LINE,
    OTHER,
    COPY,

    GETCOIN,

    SHARE,
    COIN_SHOP,
    TAP_TO_CONTINUE,
    SKIP,
    RESTORE,
    CONFIRM_PURCHASE_TITLE,
    PURCHASE_CONFIRM,
    PURCHASE_CONFIRM_END,
    OPTION,
    DISCOUNT,
    TUTORIAL_1,
    TUTORIAL_2
}
