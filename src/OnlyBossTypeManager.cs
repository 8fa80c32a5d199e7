using UnityEngine;

/// <summary>
/// The boss list: viewing a boss shows its reward panel on uiRewardBoss, with the stars saved for it in
/// "StarBoss" + view.
/// </summary>
public class OnlyBossTypeManager : MonoBehaviour {
    public static OnlyBossTypeManager instance;
    public int indexBossView;
    public UIRewardBoss uiRewardBoss;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// The reward key is the view, except view 17 (key 1000) and views 18 to 29 (view - 1), as
    /// UIRewardBoss.ClickClaimReward maps them back.
    /// </summary>
    public void ViewBoss(int view) {
        indexBossView = view;
        int key = view;
        if (view == 17) {
            key = 1000;
        }
        else if (view > 17 && view < 30) {
            key = view - 1;
        }
        uiRewardBoss.objReward.SetActive(true);
        uiRewardBoss.CheckRewardBoss(key, PlayerPrefs.GetInt("StarBoss" + view));
    }
}
