using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clan shop: items bought with the member's clan gold.
/// </summary>
public class PopupShop : PopupClan
{
    public static PopupShop Instance;

    public List<ExchangeIteClan> items;

    /// <summary>
    /// The pref flag that ExchangeIteClan.Check reads for packs 3 to 20; packs 1 and 2 are chests.
    /// </summary>
    private static readonly string[] owned =
    {
        "Skin12", "Skin21", "Skin31", "Skin41", "Skin51", "Skin61", "Skin71", "Skin81", "Skin13", "Skin22",
        "Skin42", "Skin52", "Skin72", "Skin82", "CardSnowEnemy", "CardSnowBullet", "CardSheildTime", "CardBombDamage"
    };

    private void Awake()
    {
        Instance = this;
    }

    public override void Show()
    {
        Refresh();
        base.Show();
    }

    public void Purchase(int idpack, int price)
    {
        // A greyed-out item covers its button, as the overlay does in the scene.
        if (items.Exists(item => item.idpack == idpack && item.inActice.activeSelf))
        {
            return;
        }
        DungRequestBehaviour.mBuyShopClan.Request(price, success =>
        {
            GAMESTATE.memberInfo.gold -= price;
            if (idpack == 1)
            {
                Singleton<ItemManager>.Instance.AddNormalChest(1);
            }
            else if (idpack == 2)
            {
                Singleton<ItemManager>.Instance.AddEpicChest(1);
            }
            else
            {
                PlayerPrefs.SetInt(owned[idpack - 3], 1);
            }
            ClanHomeManager.Instance.myClanGold.text = GAMESTATE.memberInfo.gold.ToString("N0");
            Refresh();
        }, error => ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(error));
    }

    private void Refresh()
    {
        foreach (var item in items)
        {
            item.Check();
        }
    }
}
