using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared state: sound names, pref keys, the player, the running event, the gift and the clan.
/// </summary>
public static class GAMESTATE
{
    public const string SOUND_CLICK = "click";
    public const string SOUND_DAILYTASK_SUCCESS = "dailytask_success";
    public const string MUSIC_MENU1 = "music_menu1";
    public const string MUSIC_MENU2 = "music_menu2";
    public const string MUSIC_CLAN = "music_clan";

    public const string FIRST_PLAY_CLAN = "FirstPlayClan";
    public const string CLAIM_CHEST_BOSS = "ClaimChestBoss";

    public static string user_id = "player";
    public static string name = "Player";
    public static Texture2D avatar = new Texture2D(100, 100);

    // The running event; its prefs are "coin" + nameEvent and "Level" + nameEvent.
    public static string nameEvent = "GalaxyCup";
    public static List<EventUser> EV = new List<EventUser>();
    public static int rank;
    // 0 no prize, 1 prize not claimed, 2 claimed.
    public static int CheckClamGive;
    public static Award awardevent;

    public static Award award;
    public static int IsGift;

    public static Clan.MemberInfo memberInfo = new Clan.MemberInfo();
    public static Clan.ClanInfo clanInfo = new Clan.ClanInfo();
    public static string idLeader = "";
    public static string nameLeader = "";
    public static string rankClan = "";
    // What is still left to earn: daily, weekly, tournament, PvP, world boss.
    public static int[] contributeClanPoint = new int[5];
    public static bool inFirst27Day;
}
