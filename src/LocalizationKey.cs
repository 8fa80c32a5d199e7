/// <summary>
/// The localization keys called through a constant; each value is the key itself.
/// </summary>
public static class LocalizationKey
{
    /// <summary>
    /// GetLocalizedValue returns the key itself when it is missing, so each value must match a key
    /// in Resources/Localization or the raw key text is shown.
    /// </summary>
    public const string msg_payment_fail = "msg_payment_fail";
    public const string msg_not_enough_gold = "msg_not_enough_gold";
    public const string msg_not_enough_crystal = "msg_not_enough_crystal";
    public const string txt_upto_gold = "txt_upto_gold";
    public const string msg_drop = "msg_drop";
    public const string btn_quick_play = "btn_quick_play";
    public const string btn_create_room = "btn_create_room";
    /// <summary>
    /// string.Format runs only when args are passed, so any {0} in a key's text shows unfilled
    /// unless the caller supplies a value.
    /// </summary>
    public const string msg_pass_x_lv_campaign_first = "msg_pass_x_lv_campaign_first";
    public const string text_noti_play_pvp1_first = "text_noti_play_pvp1_first";
    public const string txt_cp_at_least_x = "txt_cp_at_least_x";
    public const string msg_recommend_cp = "msg_recommend_cp";
}
