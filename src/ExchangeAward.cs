using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item of the event exchange: gives gold for event coins.
/// </summary>
public class ExchangeAward : MonoBehaviour
{
    public int price;
    public int gold;
    public int currentAcoin;
    public Text txtPrice;
    public Text txtGold;
    public Button btnExchange;

    void Awake()
    {
        txtPrice.text = price.ToString();
        txtGold.text = gold.ToString();
        btnExchange.onClick.AddListener(OnExchange);
    }

    /// <summary>Greys the item out when the coins fall short of its price.</summary>
    public void review()
    {
        btnExchange.interactable = currentAcoin >= price;
    }

    void OnExchange()
    {
        Manager.Instance.UpdateEventCoin(-price);
        Singleton<GoldInapp>.Instance.UpdateGold(gold, CollectGold.Event);
        Manager.Instance.reload(Manager.Instance.Acoin);
    }
}
