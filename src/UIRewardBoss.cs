/*
 * Shows a boss reward and pays it out from a fixed table of amounts. CheckRewardBoss takes a boss
 * index and a star count. It enables the claim button when that reward is unclaimed and starred,
 * makes one of four reward objects visible, writes its amount and records the reward type in
 * typeRewardBoss. ClickClaimReward later reads indexBossView from OnlyBossTypeManager and remaps
 * it to a table slot. It credits that slot's amount according to the stored type, shows the result
 * through UIRewardAll and writes a PlayerPrefs claim flag. The stored type is the only link
 * between the two methods, so CheckRewardBoss must run for the same boss before the claim.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardBoss : MonoBehaviour {
    public GameObject objReward;
    public GameObject chestNormal;
    public Text txtNormal;
    public GameObject chestEpic;
    public Text txtEpic;
    public GameObject gold;
    public Text txtGold;
    public GameObject crystal;
    public Text txtCrystal;
    public Button btnClaimReward;


    /// <summary>
    /// Set by the last CheckRewardBoss call and read by ClickClaimReward to choose what to credit.
    /// An index that no case matches leaves the previous value in place.
    /// </summary>
    TypeRewardBoss typeRewardBoss;

    /// <summary>
    /// Amount per slot. What a slot means comes only from the case that reads it: slot 0 (1000) is
    /// shown as gold, and slot 1 as a count of normal chests. CheckRewardBoss reads slots 0 to 31,
    /// and slot 29 only through case 1000. ClickClaimReward reads whatever slot the remapped view
    /// gives.
    /// </summary>
    int[] reward = new int[35] {
        1000, 1, 1, 1, 2000, 1, 1,
        1, 3000, 1, 2, 1, 4000, 1, 2, 1,
        5000, 2, 1, 6000, 2, 3, 1, 1, 1,
        1, 1, 1, 1, 3, 1, 1, 1, 1, 1
    };

    /// <summary>
    /// Fills the panel for one boss. PlayerPrefs.GetInt returns 0 for a missing key, so a boss
    /// never claimed counts as unclaimed. The button is enabled only when that flag is 0 and
    /// starBoss is above 0, so a star count of 0 or a stored 1 disables it.
    /// </summary>
    public void CheckRewardBoss(int indexBoss,int starBoss) {
        if (PlayerPrefs.GetInt(GAMESTATE.CLAIM_CHEST_BOSS + indexBoss.ToString()) == 0 && starBoss > 0) {
            btnClaimReward.interactable = true;
        }
        else {
            btnClaimReward.interactable = false;
        }

        // All four reward objects are hidden first so that only the one enabled by the matching
        // case stays visible. An index with no case, such as 29 or 35, shows none of them.
        chestNormal.SetActive(false);
        chestEpic.SetActive(false);
        gold.SetActive(false);
        crystal.SetActive(false);

        // Indices 0 to 17 cycle through gold, normal chest, crystal and epic chest, each reading
        // its own slot. From 18 on, the pattern breaks: 18 is epic, 19 gold, 20 normal, 21
        // crystal, and 22 to 28 and 30 to 34 are epic.
        switch (indexBoss) {
            case 0:
                Debug.Log("vào đây " + indexBoss);
                gold.SetActive(true);
                // Slot 0 holds 1000 and is shown as a plain amount, without the "x" prefix that
                // the chest and crystal counts get.
                txtGold.text = reward[0].ToString();
                typeRewardBoss = TypeRewardBoss.GOLD;
                break;
            case 1:
                Debug.Log("vào đây " + indexBoss);
                chestNormal.SetActive(true);
                txtNormal.text = "x" + reward[1].ToString();
                typeRewardBoss = TypeRewardBoss.NORMAL;
                break;
            case 2:
                Debug.Log("vào đây " + indexBoss);
                crystal.SetActive(true);
                txtCrystal.text = "x" + reward[2].ToString();
                typeRewardBoss = TypeRewardBoss.CRYSTAL;
                break;
            case 3:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[3].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 4:
                Debug.Log("vào đây " + indexBoss);
                gold.SetActive(true);
                txtGold.text = reward[4].ToString();
                typeRewardBoss = TypeRewardBoss.GOLD;
                break;
            case 5:
                Debug.Log("vào đây " + indexBoss);
                chestNormal.SetActive(true);
                txtNormal.text = "x" + reward[5].ToString();
                typeRewardBoss = TypeRewardBoss.NORMAL;
                break;
            case 6:
                Debug.Log("vào đây " + indexBoss);
                crystal.SetActive(true);
                txtCrystal.text = "x" + reward[6].ToString();
                typeRewardBoss = TypeRewardBoss.CRYSTAL;
                break;
            case 7:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[7].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 8:
                Debug.Log("vào đây " + indexBoss);
                gold.SetActive(true);
                txtGold.text = reward[8].ToString();
                typeRewardBoss = TypeRewardBoss.GOLD;
                break;
            case 9:
                Debug.Log("vào đây " + indexBoss);
                chestNormal.SetActive(true);
                txtNormal.text = "x" + reward[9].ToString();
                typeRewardBoss = TypeRewardBoss.NORMAL;
                break;
            case 10:
                Debug.Log("vào đây " + indexBoss);
                crystal.SetActive(true);
                txtCrystal.text = "x" + reward[10].ToString();
                typeRewardBoss = TypeRewardBoss.CRYSTAL;
                break;
            case 11:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[11].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 12:
                Debug.Log("vào đây " + indexBoss);
                gold.SetActive(true);
                txtGold.text = reward[12].ToString();
                typeRewardBoss = TypeRewardBoss.GOLD;
                break;
            case 13:
                Debug.Log("vào đây " + indexBoss);
                chestNormal.SetActive(true);
                txtNormal.text = "x" + reward[13].ToString();
                typeRewardBoss = TypeRewardBoss.NORMAL;
                break;
            case 14:
                Debug.Log("vào đây " + indexBoss);
                crystal.SetActive(true);
                txtCrystal.text = "x" + reward[14].ToString();
                typeRewardBoss = TypeRewardBoss.CRYSTAL;
                break;
            case 15:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[15].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 16:
                Debug.Log("vào đây " + indexBoss);
                gold.SetActive(true);
                txtGold.text = reward[16].ToString();
                typeRewardBoss = TypeRewardBoss.GOLD;
                break;
            case 17:
                Debug.Log("vào đây " + indexBoss);
                chestNormal.SetActive(true);
                txtNormal.text = "x" + reward[17].ToString();
                typeRewardBoss = TypeRewardBoss.NORMAL;
                break;
            case 18:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[18].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 19:
                Debug.Log("vào đây " + indexBoss);
                gold.SetActive(true);
                txtGold.text = "x" + reward[19].ToString();
                typeRewardBoss = TypeRewardBoss.GOLD;
                break;
            case 20:
                Debug.Log("vào đây " + indexBoss);
                chestNormal.SetActive(true);
                txtNormal.text = reward[20].ToString();
                typeRewardBoss = TypeRewardBoss.NORMAL;
                break;
            case 21:
                Debug.Log("vào đây " + indexBoss);
                crystal.SetActive(true);
                txtCrystal.text = "x" + reward[21].ToString();
                typeRewardBoss = TypeRewardBoss.CRYSTAL;
                break;
            case 22:
                Debug.Log("vào đây " + indexBoss +"===="+reward[22]);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[22].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;

            case 23:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[23].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;

            case 24:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[24].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 25:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[25].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 26:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[26].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 27:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[27].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 28:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[28].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;


            // Case 1000 shows slot 29 (3) as crystals. ClickClaimReward grants slot 29 for view 17
            // and marks claim key 1000, which are the same slot and key that this case uses.
            case 1000:
                Debug.Log("vào đây " + indexBoss);
                crystal.SetActive(true);
                txtCrystal.text = "x" + reward[29].ToString();
                typeRewardBoss = TypeRewardBoss.CRYSTAL;
                break;
            case 30:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[30].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 31:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[31].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            // Indices 32 to 34 display slot 31. ClickClaimReward grants reward[32] to reward[34]
            // for those views, and those slots hold the same value, 1.
            case 32:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[31].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 33:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[31].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
            case 34:
                Debug.Log("vào đây " + indexBoss);
                chestEpic.SetActive(true);
                txtEpic.text = "x" + reward[31].ToString();
                typeRewardBoss = TypeRewardBoss.EPIC;
                break;
        }
    }

    /// <summary>
    /// Grants the reward that CheckRewardBoss last prepared: the kind comes from typeRewardBoss,
    /// and the amount comes from the slot derived from OnlyBossTypeManager.instance.indexBossView.
    /// </summary>
    public void ClickClaimReward() {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_DAILYTASK_SUCCESS);
        Debug.Log(reward[OnlyBossTypeManager.instance.indexBossView] + "====================" + OnlyBossTypeManager.instance.indexBossView);
        int type = OnlyBossTypeManager.instance.indexBossView;
        // The grant index is not the view index. Views 18 to 29 use the slot one lower, and view
        // 17 uses slot 29. For example, view 20 grants reward[19] and view 17 grants reward[29],
        // the slots OnlyBossTypeManager.ViewBoss had CheckRewardBoss display for those bosses.
        if (type>17 && type<30) {
            type = type - 1;
        }
        else if (type==17) {
            type = 29;
        }


        // Each branch credits the matching store, then shows UIRewardAll with an id: 1 in the gold
        // branch, 2 for crystal, 24 for normal chest and 25 for epic chest. For example, view 20
        // maps to slot 19, which holds 6000, so with typeRewardBoss GOLD the player is credited
        // 6000 gold.
        switch (typeRewardBoss) {
            case TypeRewardBoss.GOLD: {
                    // Gold and crystals go through GoldInapp with the BossReward source, while
                    // chests go through ItemManager with CollectChest.Boss.
                    Singleton<GoldInapp>.Instance.UpdateGold(reward[type], CollectGold.BossReward);
                    int[] idReward = new int[1] {
                            1
                        };

                    int[] count = new int[1] {
                            reward[type]
                        };
                    UIRewardAll.instance.ShowItem(idReward, count, false);
                    break;
                }
            case TypeRewardBoss.CRYSTAL: {
                    Singleton<GoldInapp>.Instance.UpdateCrystal(reward[type], CollectCrystal.BossReward);
                    int[] idReward = new int[1] {
                            2
                        };

                    int[] count = new int[1] {
                            reward[type]
                        };
                    UIRewardAll.instance.ShowItem(idReward, count, false);
                    break;
                }
            case TypeRewardBoss.NORMAL: {
                    Singleton<ItemManager>.Instance.AddNormalChest(reward[type], CollectChest.Boss);
                    int[] idReward = new int[1] {
                            24
                        };

                    int[] count = new int[1] {
                            reward[type]
                        };
                    UIRewardAll.instance.ShowItem(idReward, count, false);
                    break;
                }
            case TypeRewardBoss.EPIC: {
                    Singleton<ItemManager>.Instance.AddEpicChest(reward[type], CollectChest.Boss);
                    int[] idReward = new int[1] {
                            25
                        };

                    int[] count = new int[1] {
                            reward[type]
                        };
                    UIRewardAll.instance.ShowItem(idReward, count, false);
                    break;
                }
        }
        Debug.Log("typeLOL" + type);
        // Only view 17 can reach 29 here, because views 18 to 29 become 17 to 28 above. Views 0 to
        // 16 and views 30 and up keep their own index as the key.
        if (type == 29) {
            type = 1000;
        }
        // The claim flag uses the remapped index, not indexBossView: the key that ViewBoss has
        // CheckRewardBoss read for the view, so view 17 marks key 1000.
        PlayerPrefs.SetInt(GAMESTATE.CLAIM_CHEST_BOSS + type.ToString(), 1);
        // Hides the panel once the reward is granted. The claim button state is recomputed only on
        // the next CheckRewardBoss call.
        objReward.SetActive(false);
    }
}
