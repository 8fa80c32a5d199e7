using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward popup: shows what was given, one item a line. It sets instance and hides itself in Awake, so
/// that it is found while hidden.
/// </summary>
public class UIRewardAll : MonoBehaviour {
    public static UIRewardAll instance;
    public Text txtReward;

    void Awake() {
        instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ids: 1 gold, 2 crystal, 24 normal chest, 25 epic chest; counts in the same order. The callers
    /// always pass false as the last argument.
    /// </summary>
    public void ShowItem(int[] ids, int[] counts, bool isDouble) {
        string text = "";
        for (int i = 0; i < ids.Length; i++) {
            if (i > 0) {
                text += "\n";
            }
            text += ItemName(ids[i]) + " x" + counts[i].ToString("n0");
        }
        txtReward.text = text;
        gameObject.SetActive(true);
    }

    public void ShowGold(int gold, bool isDouble) {
        ShowItem(new int[1] { 1 }, new int[1] { gold }, isDouble);
    }

    string ItemName(int id) {
        switch (id) {
            case 1:
                return "Gold";
            case 2:
                return "Crystal";
            case 24:
                return "Normal chest";
            case 25:
                return "Epic chest";
        }
        return "Item " + id;
    }
}
