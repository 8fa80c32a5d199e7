/*
 * Collects the settings for a new clan and hands them to ClanHomeManager.CreatClan. Start wires
 * the text fields and buttons, builds the list of selectable required levels from the stored
 * player level and sets which arrows show. OnEnable picks a random avatar each time the popup
 * opens. The level and join-fee arrows step an index into reqLevel or reqGol, write the chosen
 * value into a Text, and then re-run a check that hides any arrow that would step past either end.
 * Creat checks gold and crystals, reads those Texts back as numbers and sends them with the name,
 * description and avatar index.
 */
using ABIPlugins;
using Localization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupCreatClan : PopupClan
{
    public InputField clanName;
    public InputField descripttion;
    public Text requirelevel;
    public Text feeJoint;
    public Button btnCreat;
    public Button btnChangeAvatar;
    public int Avatar;
    public Image avatar;
    public Text notiText;
    public GameObject notiOb;

    public List<int> reqLevel = new List<int>();
    /// <summary>
    /// Join fees offered by the fee arrows, indexed by joinFeeValue from 0 to 10; index 0 is no fee
    /// and index 10 is 100,000.
    /// </summary>
    private int[] reqGol = new int[11] { 0, 10000, 20000, 30000, 40000, 50000, 60000, 70000, 80000, 90000, 100000 };

    public Button btnTraiLevel, btnPhaiLevel;

    public Button btnTraiJoinFee, btnPhaiJoinFee;

    /// <summary>
    /// Index into reqLevel for the value shown in requirelevel; it starts at 0, and the arrow
    /// checks keep it between 0 and reqLevel.Count - 1.
    /// </summary>
    public int reqLevelValue;
    public int joinFeeValue;

    public void OnEnable()
    {
        // The int overload of Random.Range excludes its upper bound, so the index is 0 to 19 and
        // listAvatarClan needs at least 20 sprites.
        int randomAvatar = UnityEngine.Random.Range(0, 20);
        Avatar = randomAvatar;
        btnChangeAvatar.image.sprite = ClanHomeManager.Instance.listAvatarClan[randomAvatar];
    }

    void ClickBtnPhaiLevel()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // There is no bounds check here because CheckReqLevel hides this arrow at the last index,
        // which keeps the increment in range.
        reqLevelValue++;
        requirelevel.text = reqLevel[reqLevelValue].ToString();
        CheckReqLevel();
    }

    void ClickBtTraiLevel()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        reqLevelValue--;
        requirelevel.text = reqLevel[reqLevelValue].ToString();
        CheckReqLevel();
    }

    void ClickBtnPhaiJoin()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The fee is shown with N0 group separators, so 30000 appears as "30,000" in an English
        // culture; Creat parses it back with AllowThousands.
        joinFeeValue++;
        feeJoint.text = reqGol[joinFeeValue].ToString("N0");
        CheckJoinGold();
    }

    void ClickBtTraiJoin()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        joinFeeValue--;
        feeJoint.text = reqGol[joinFeeValue].ToString("N0");
        CheckJoinGold();
    }

    /// <summary>
    /// Shows only the arrows that keep reqLevelValue inside reqLevel; with fewer than two entries both
    /// arrows are hidden.
    /// </summary>
    private void CheckReqLevel()
    {
        int length = reqLevel.Count;
        if (length <= 1)
        {
            btnTraiLevel.gameObject.SetActive(false);
            btnPhaiLevel.gameObject.SetActive(false);
            return;
        }
        if (reqLevelValue <= 0)
        {
            btnTraiLevel.gameObject.SetActive(false);
            btnPhaiLevel.gameObject.SetActive(true);
            return;
        }
        if (reqLevelValue >= (length - 1))
        {
            btnTraiLevel.gameObject.SetActive(true);
            btnPhaiLevel.gameObject.SetActive(false);
            return;
        }

        btnTraiLevel.gameObject.SetActive(true);
        btnPhaiLevel.gameObject.SetActive(true);
    }
    private void CheckJoinGold()
    {
        int length = reqGol.Length;
        if (joinFeeValue <= 0)
        {
            btnTraiJoinFee.gameObject.SetActive(false);
            btnPhaiJoinFee.gameObject.SetActive(true);
            return;
        }
        if (joinFeeValue >= (length - 1))
        {
            btnTraiJoinFee.gameObject.SetActive(true);
            btnPhaiJoinFee.gameObject.SetActive(false);
            return;
        }

        btnTraiJoinFee.gameObject.SetActive(true);
        btnPhaiJoinFee.gameObject.SetActive(true);
    }

    public override void Start()
    {
        base.Start();
        feeJoint.text = "0";
        requirelevel.text = "0";
        // Pressing either field shows its input hint through LogNotice, and ending the edit hides
        // the hint again.
        clanName.onEndEdit.AddListener(x =>
        {
            notiOb.SetActive(false);
        });
        clanName.gameObject.AttachEventTrigger(LogNotice, "Fewer than 20 characters and no special characters are allowed ", EventTriggerType.PointerDown);
        descripttion.onEndEdit.AddListener(x =>
        {
            notiOb.SetActive(false);
        });
        descripttion.gameObject.AttachEventTrigger(LogNotice, "< 200 characters", EventTriggerType.PointerDown);
        btnChangeAvatar.onClick.AddListener(ChangeAvatar);
        btnCreat.onClick.AddListener(Creat);
        btnTraiLevel.onClick.AddListener(ClickBtTraiLevel);
        btnPhaiLevel.onClick.AddListener(ClickBtnPhaiLevel);


        btnTraiJoinFee.onClick.AddListener(ClickBtTraiJoin);
        btnPhaiJoinFee.onClick.AddListener(ClickBtnPhaiJoin);

        // Required levels go up in steps of 10 to half the player's level, rounded down to a
        // multiple of 10. For example, level 47 gives 47 / 20 * 10 = 20, so the list is 0, 10, 20.
        // A level below 20 gives only 0, and both level arrows stay hidden.
        int lvplayer = PlayerPrefs.GetInt("Level", 0);
        lvplayer = lvplayer / 20 * 10;
        for (int i = 0; i <= lvplayer; i += 10)
        {
            reqLevel.Add(i);
        }
        CheckReqLevel();

        CheckJoinGold();
    }

    void LogNotice(string notice)
    {
        notiOb.SetActive(true);
        notiText.text = notice;
    }

    void Creat()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Gold and crystals are only checked here, against 50,000 and 5; this method spends
        // neither of them. A shortage shows a dialog whose confirm opens the in-app shop.
        if (GoldInapp.Instance.CheckGold(50000))
        {
            if (GoldInapp.Instance.CheckCrystal(5))
            {

                string name = clanName.text;
                if (String.IsNullOrEmpty(name))
                {
                    SingletonPopup<DialogConfirm>.Instance.Show("You must enter your Clan's name");
                    return;
                }
                string des = descripttion.text;
                // A failed parse leaves 0. The fee text can carry group separators from N0, which
                // AllowThousands with the current culture accepts, so "30,000" becomes 30000.
                int.TryParse(requirelevel.text, out var reLevel);
                int.TryParse(feeJoint.text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out var joinFee);
                ClanHomeManager.Instance.CreatClan(name, des, reLevel, joinFee, Avatar);
            }
            else
            {
                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_not_enough_crystal), () =>
                {
                    SingletonPopup<DialogInapp>.Instance.Show(Tabs.Gold, true);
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

    public void ChangeAvatar(int image) 
    {
        avatar.sprite = ClanHomeManager.Instance.listAvatarClan[image];
        Avatar = image;
    }

    void CheckLevelRequired(InputField _inputField)
    {
        int lvplayer = PlayerPrefs.GetInt("Level", 0);
        int.TryParse(_inputField.text, out int lv);
        if (lv > (lvplayer / 2))
        {
            _inputField.text = (lvplayer / 2).ToString();
        }
    }

    void CheckReqFeeJoin(string _inputField)
    {
        notiOb.SetActive(false);
        int _levelJoin;
        int.TryParse(_inputField, out _levelJoin);
        int _levelJoinfinnal = _levelJoin / 1000;
        _levelJoinfinnal *= 1000;
        feeJoint.text = _levelJoinfinnal.ToString();
    }

    /// <summary>
    /// Opens the avatar chooser at the current index; the ChangeAvatar(int) overload sets both the
    /// shown sprite and Avatar.
    /// </summary>
    void ChangeAvatar()
    {
        ClanHomeManager.Instance.PopupChooseAvatar.gameObject.SetActive(true);
        ClanHomeManager.Instance.PopupChooseAvatar.Show( Avatar);
    }
}
