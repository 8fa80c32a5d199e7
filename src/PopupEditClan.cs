/*
 * Shows the current clan's settings and sends the edited ones to ClanHomeManager.EditClan. Start
 * wires the description hint, the avatar and edit buttons and the arrows. OnEnable runs each time
 * the popup opens: it rebuilds the required-level list from the player level, loads the name,
 * description, level, fee and avatar from GAMESTATE.clanInfo, and sets arrow visibility. The
 * arrows step indexes into reqLevel and reqGol and write the values to Text fields, which Edit
 * parses back before sending. The name is a Text here, so it is shown but cannot be typed.
 */
using ABIPlugins;
using Localization;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopupEditClan : PopupClan
{
    public Text clanName;
    public InputField descripttion;
    public Text requirelevel;
    public Text feeJoint;
    public Button btnEdit;
    public Button btnChangeAvatar;
    public int Avatar;
    public Image avatar;
    public Text notiText;
    public GameObject notiOb;

    public List<int> reqLevel = new List<int>();
    /// <summary>
    /// Fee choices for the arrows, from 0 to 100,000 in steps of 10,000; joinFeeValue indexes into
    /// it.
    /// </summary>
    private int[] reqGol = new int[11] { 0, 10000, 20000, 30000, 40000, 50000, 60000, 70000, 80000, 90000, 100000 };
    public Button btnTraiLevel, btnPhaiLevel;

    public Button btnTraiJoinFee, btnPhaiJoinFee;

    public int reqLevelValue;
    public int joinFeeValue;

    public override void Start()
    {
        base.Start();

        descripttion.onEndEdit.AddListener(x =>
        {
            notiOb.SetActive(false);
        });

        descripttion.gameObject.AttachEventTrigger(LogNotice, "< 200 characters", EventTriggerType.PointerDown);

        btnChangeAvatar.onClick.AddListener(ChangeAvatar);
        btnEdit.onClick.AddListener(Edit);
        btnTraiLevel.onClick.AddListener(ClickBtTraiLevel);
        btnPhaiLevel.onClick.AddListener(ClickBtnPhaiLevel);


        btnTraiJoinFee.onClick.AddListener(ClickBtTraiJoin);
        btnPhaiJoinFee.onClick.AddListener(ClickBtnPhaiJoin);
    }


    void ClickBtnPhaiLevel()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        reqLevelValue++;
        // CheckReqLevel hides this button at the last index, so the increment stays in range.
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
        joinFeeValue++;
        // The fee is formatted with N0 group separators, which Edit parses back with
        // AllowThousands.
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
    /// Keeps reqLevelValue inside reqLevel by showing only the valid arrows; both are hidden when
    /// the list has fewer than two entries.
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

    void LogNotice(string notice)
    {
        notiOb.SetActive(true);
        notiText.text = notice;
    }

    private void OnEnable()
    {
        int lvplayer = PlayerPrefs.GetInt("Level", 0);
        lvplayer = lvplayer / 20 * 10;
        // The list is cleared first because OnEnable runs on every opening and would otherwise add
        // the same levels again. For example, level 45 gives 45 / 20 * 10 = 20, so the list is 0,
        // 10, 20.
        reqLevel.Clear();
        for (int i = 0; i <= lvplayer; i += 10)
        {
            reqLevel.Add(i);
        }
        clanName.text = GAMESTATE.clanInfo.name;
        descripttion.text = GAMESTATE.clanInfo.description;
        requirelevel.text = GAMESTATE.clanInfo.reqLevel.ToString();
        // The stored fee is written with plain ToString; the AllowThousands parse in Edit accepts
        // both this form and the N0 form.
        feeJoint.text = GAMESTATE.clanInfo.joinFee.ToString();

        // The indexes are derived from the stored values on the assumption that the level is a
        // multiple of 10 and the fee a multiple of 10,000. Example: a fee of 30,000 gives index 3.
        // A stored level above the player's list stands just past its end, so left steps to its top.
        reqLevelValue = System.Math.Min(GAMESTATE.clanInfo.reqLevel / 10, reqLevel.Count);
        joinFeeValue = GAMESTATE.clanInfo.joinFee / 10000;

        // Sets both the shown sprite and Avatar, so Edit sends the stored avatar unless another
        // one is chosen.
        ChangeAvatar(GAMESTATE.clanInfo.avatar);

        CheckReqLevel();
        CheckJoinGold();
    }

    void ChangeAvatar()
    {
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        ClanHomeManager.Instance.PopupChooseAvatar.gameObject.SetActive(true);
        ClanHomeManager.Instance.PopupChooseAvatar.Show(Avatar);
    }
    void Edit()
    {
        // Unlike creation, editing checks no gold or crystal balance here.
        SoundManager.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        string name = clanName.text;
        if (string.IsNullOrEmpty(name))
        {
            SingletonPopup<DialogConfirm>.Instance.Show("You must enter your Clan's name");
            return;
        }
        string des = descripttion.text;
        // A failed parse leaves 0; a fee with group separators such as "30,000" parses to 30000.
        int.TryParse(requirelevel.text, out var reLevel);
        int.TryParse(feeJoint.text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out var joinFee);
        ClanHomeManager.Instance.EditClan(name, des, reLevel, joinFee, Avatar);
    }

    public void ChangeAvatar(int image)
    {
        avatar.sprite = ClanHomeManager.Instance.listAvatarClan[image];
        Avatar = image;
    }
    void CheckReqFeeJoin(string _inputField)
    {
        int _levelJoin;
        int.TryParse(_inputField, out _levelJoin);
        int _levelJoinfinnal = _levelJoin / 1000;
        _levelJoinfinnal *= 1000;
        feeJoint.text = _levelJoinfinnal.ToString();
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
}
