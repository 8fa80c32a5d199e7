/*
 * Fills the profile popup's avatar, name, PvP points and both ranks from the caller's values, then
 * opens it through the popup base's Show.
 */
using AbiClientLib.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Another player's profile: name, avatar, PvP points and ranks.
/// </summary>
public class UIFriendLeaderboard : ABIPlugins.SingletonPopup<UIFriendLeaderboard>
{
    public Image avatar;
    public Text txtName;
    public Text txtPvpPoint;
    public Text txtRankGlobal;
    public Text txtRankCountry;

    public void Show(User user, Sprite avatarSprite, bool isFriend, int rankGlobal, int rankCountry)
    {
        avatar.sprite = avatarSprite;
        txtName.text = user.n;
        // "N0" adds group separators and no decimals, so 12500 shows as 12,500 under an English
        // culture.
        txtPvpPoint.text = user.pvpPoint.ToString("N0");
        txtRankGlobal.text = rankGlobal.ToString();
        txtRankCountry.text = rankCountry.ToString();
        Show();
    }
}
