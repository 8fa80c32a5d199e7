using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end-of-level gold count, shown doubled once the double-gold video has played.
/// </summary>
public class GoldDoubleView : Singleton<GoldDoubleView> {
    public Text txtGold;

    public void RunDouble() {
        txtGold.text = (GameManager.goldMake * 2).ToString("n0");
    }
}
