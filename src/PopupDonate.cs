/*
 * Lets a member pick a gold amount and a crystal amount with arrow buttons and donate both to the
 * clan. currentIndexGold and currentIndexCrystal index into listDonateGold and listDonateCrystal.
 * Each arrow step updates the shown amounts and the clan-gold preview, and then CheckList hides
 * any arrow that would step past an end. BtnDonate checks both balances, reports the combined
 * value to ClanHomeManager.DonateClan, and then deducts the gold and the crystals.
 */
using ABIPlugins;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class PopupDonate : PopupClan
{
    private int lengthListDonateGold;
    private int lengthListDonateCrystal;
    private int[] listDonateGold = new int[10] { 10000, 20000,30000,40000,50000,60000,70000,80000,90000,100000 };
    private int[] listDonateCrystal = new int[11] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
    private int currentIndexGold;
    /// <summary>
    /// The crystal choice starts at index 1, which is 1 crystal, while gold starts at index 0,
    /// which is 10,000.
    /// </summary>
    private int currentIndexCrystal = 1;

    public Button leftBtnGold;
    public Button rightBtnGold;
    public Text valueDonateGold;

    public Button leftBtnCrystal;
    public Button rightBtnCrystal;
    public Text valueDonateCrystal;

    public Text valueClanGold;
    public Button Donate;

    private void OnEnable()
    {
        // The lengths are cached here because CheckList compares both indexes against them.
        lengthListDonateGold = listDonateGold.Length;
        lengthListDonateCrystal = listDonateCrystal.Length;
        CheckList();
    }
    private void Start()
    {
        leftBtnGold.onClick.AddListener(LeftBtnGold);
        rightBtnGold.onClick.AddListener(RightBtnGold);
        leftBtnCrystal.onClick.AddListener(LeftBtnCrystal);
        rightBtnCrystal.onClick.AddListener(RightBtnCrystal);
        Donate.onClick.AddListener(BtnDonate);
    }

    void LeftBtnGold()
    {
        currentIndexGold -= 1;
        valueDonateGold.text = listDonateGold[currentIndexGold].ToString("N0");
        // The preview is the donation value in units of 10,000: gold / 10000 plus 2 per crystal.
        // For example, 30,000 gold and 2 crystals give 3 + 4 = 7, which matches the 70,000 that
        // BtnDonate sends.
        valueClanGold.text = (listDonateGold[currentIndexGold] / 10000 + listDonateCrystal[currentIndexCrystal] * 2).ToString();
        CheckList();
    }

    void RightBtnGold()
    {
        currentIndexGold += 1;
        valueDonateGold.text = listDonateGold[currentIndexGold].ToString("N0");
        valueClanGold.text = (listDonateGold[currentIndexGold] / 10000 + listDonateCrystal[currentIndexCrystal] * 2).ToString();
        CheckList();
    }

    void LeftBtnCrystal()
    {
        currentIndexCrystal -= 1;
        valueDonateCrystal.text = listDonateCrystal[currentIndexCrystal].ToString();
        valueClanGold.text = (listDonateGold[currentIndexGold] / 10000 + listDonateCrystal[currentIndexCrystal] * 2).ToString();
        CheckList();
    }

    void RightBtnCrystal()
    {
        currentIndexCrystal += 1;
        valueDonateCrystal.text = listDonateCrystal[currentIndexCrystal].ToString();
        valueClanGold.text = (listDonateGold[currentIndexGold] / 10000 + listDonateCrystal[currentIndexCrystal] * 2).ToString();
        CheckList();
    }


    /// <summary>
    /// Sets arrow visibility for both selectors. The left arrow hides at index 0 and the right
    /// arrow hides at the last index, which keeps the unchecked index steps in range.
    /// </summary>
    private void CheckList()
    {
        if (currentIndexGold == 0)
        {
            leftBtnGold.gameObject.SetActive(false);
            rightBtnGold.gameObject.SetActive(true);
        }
        else if (currentIndexGold >= (lengthListDonateGold - 1))
        {
            leftBtnGold.gameObject.SetActive(true);
            rightBtnGold.gameObject.SetActive(false);
        }
        else
        {
            leftBtnGold.gameObject.SetActive(true);
            rightBtnGold.gameObject.SetActive(true);
        }
        Debug.Log($"crr{currentIndexCrystal}  lenght{lengthListDonateCrystal}");
        if (currentIndexCrystal == 0)
        {
            leftBtnCrystal.gameObject.SetActive(false);
            rightBtnCrystal.gameObject.SetActive(true);
        }
        else if (currentIndexCrystal >= (lengthListDonateCrystal - 1))
        {
            leftBtnCrystal.gameObject.SetActive(true);
            rightBtnCrystal.gameObject.SetActive(false);
        }
        else
        {
            leftBtnCrystal.gameObject.SetActive(true);
            rightBtnCrystal.gameObject.SetActive(true);
        }
    }

    public void BtnDonate()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Gold is checked first, so a player short of both gold and crystals sees only the gold
        // dialog. A crystal shortage opens the Crystal tab instead.
        if (GoldInapp.Instance.CheckGold(listDonateGold[currentIndexGold]))
        {
            if (GoldInapp.Instance.CheckCrystal(listDonateCrystal[currentIndexCrystal]))
            {
                // The clan is credited before the player's balances are reduced, and each crystal
                // counts as 20,000. For example, 30,000 gold and 2 crystals credit 30,000 + 2 *
                // 20,000 = 70,000.
                ClanHomeManager.Instance.DonateClan(listDonateGold[currentIndexGold] + listDonateCrystal[currentIndexCrystal] * 20000);
                GoldInapp.Instance.UpdateGold(-listDonateGold[currentIndexGold], SpendGold.DonateClan);
                GoldInapp.Instance.UpdateCrystal(-listDonateCrystal[currentIndexCrystal], SpendCrystal.DonateClan);
                
            }
            else
            {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), () =>
                {
                    SingletonPopup<DialogInapp>.Instance.Show(Tabs.Crystal, false);
                });
            }
        }
        else
        {
            SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_gold), () =>
            {
                SingletonPopup<DialogInapp>.Instance.Show(Tabs.Gold, true);
            });
        }
    }
}
