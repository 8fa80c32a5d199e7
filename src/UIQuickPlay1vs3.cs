/*
 * Runs a popup that starts a four-player 1-vs-3 quick match paid with gold or crystals, and shows
 * a help panel in place of the bet buttons. Start wires the close button and the title once; Show
 * wires each bet button to a handler with a fixed amount, then opens the popup. Each handler plays
 * a click sound, checks the connection, the campaign level stored in PlayerPrefs and the combat
 * power, then checks the balance. On success the popup hides, and its hide callback either asks
 * the server for a balanced match or builds a game config directly, then passes it to
 * PvPGameFlowHandler.QuickPlay. If the balance is too low, the popup hides and a dialog offers the
 * in-app purchase screen.
 */
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Localization;

public class UIQuickPlay1vs3 : SingletonPopup<UIQuickPlay1vs3>
{
	/// <summary>
	/// groupButton and groupHelp are swapped together by ClickHelpPvPCrazy and OnClickHelpOK, so
	/// one is active while the other is hidden.
	/// </summary>
	public GameObject				groupButton;
	public GameObject				groupHelp;

	public Button					btnHelpOK;
	public Button					btnHelp;
	public Button					btnClose;

	public Button					btnGold20000;
	public Button					btnCrystal2;
	public Button					btnCrystal7;
	public Text						txtTitle;

	private void Start ()
	{
		// Close is wired here instead of in Show, so Show's RemoveAllListeners calls never touch
		// it and it keeps one handler for the popup's life.
		btnClose.onClick.AddListener(()=> { ClickClose();} );

		txtTitle.text = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.btn_quick_play);
	}

	public void Show()
	{
		// Listeners are cleared before they are added, so each Show leaves one handler per button.
		btnGold20000.onClick.RemoveAllListeners();
		btnCrystal2.onClick.RemoveAllListeners();
		btnCrystal7.onClick.RemoveAllListeners();
		btnHelp.onClick.RemoveAllListeners();
		btnHelpOK.onClick.RemoveAllListeners();
		// The lambdas capture literal values, so each button's bet is fixed here: 20000 gold, or 2
		// or 7 crystals.
		btnGold20000.onClick.AddListener(()=> { ClickGoldQuickPlay(20000, 10);} );
		btnCrystal2.onClick.AddListener(()=> { ClickOnlineCrystal(2);} );
		btnCrystal7.onClick.AddListener(()=> { ClickOnlineCrystal(7);} );
		btnHelp.onClick.AddListener(()=> { ClickHelpPvPCrazy();} );
		btnHelpOK.onClick.AddListener(()=> { OnClickHelpOK();} );
		Show (null, true, null);
	}

	private void ClickClose()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		Hide ();
	}

	/// <summary>
	/// The checks run in order, and the first failed check returns with the popup still open: no
	/// connection (no dialog), a stored Level below 9, a PvP1Played flag still at its default 0,
	/// then combat power below 70000. Gold is checked only after all of these pass.
	/// </summary>
	private void ClickGoldQuickPlay(int gold, int index)
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (!RoomManager.CheckConnection())
		{
			return;
		}
		if (PlayerPrefs.GetInt("Level") < 9)
		{
			SingletonPopup<DialogConfirm>.Instance.Show ( TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 8),null, null, string.Empty);
			return;
		}

		if(PlayerPrefs.GetInt("PvP1Played",0) == 0)
		{
			SingletonPopup<DialogConfirm>.Instance.Show(TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.text_noti_play_pvp1_first), null, null, string.Empty);
			return;
		}

		if (ItemManager.combatPower < 70000)
		{
			string localizeText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 70000);
			SingletonPopup<DialogConfirm>.Instance.Show (string.Format(localizeText, 70000), null, null, string.Empty);
			return;
		}

		bool isEnoughGold = Singleton<GoldInapp>.Instance.CheckGold(gold);

		if (isEnoughGold)
		{
			// This is reset before hiding, so it is already 0 when the match starts in the hide
			// callback.
			GameManager.difficultLevelCampaign = 0;
			Hide(()=> {
				// The request is sent only after the hide completes, and its callback receives a
				// returned index, a message and an action link.
				Singleton<AbiClientLib.RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs3.Request(ItemManager.combatPower, 3, gold, BetType.Gold, 4, string.Empty, delegate(int returnIndex, string msg, string actionLink) {

					// A non-empty message takes priority: it goes to the 1vs1 message handler and
					// no match is started.
					if(!string.IsNullOrEmpty(msg))
					{
						UIQuickPlay1vs1.HandlerMessage(msg, actionLink);
						return;
					}

					int cPRange = (int)RoomManager.CalcCPRange();
					Singleton<AnalysticManager>.Instance.PlayModePVP4(cPRange);

					// When the index is not -1 it is used on its own, so returnIndex 5 gives a
					// config with data {5}; with -1 the data comes from splitting the player's CP
					// range.
					if(returnIndex != -1)
					{
						PvPGameConfig pvpConfig = UIQuickPlay1vs1.CreateGameConfig(4, gold, BetType.Gold, new int[]{returnIndex}, string.Empty);
						TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(pvpConfig);
					}
					else
					{
						int[] data = RoomManager.CalcDevideCPRange(false, cPRange);
						PvPGameConfig pvpConfig = UIQuickPlay1vs1.CreateGameConfig(4, gold, BetType.Gold, data, string.Empty);
						TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(pvpConfig);

						// PlayModePVP4 above fires in both branches, but PlayMode fires only in
						// this fallback branch.
						Singleton<AnalysticManager>.Instance.PlayMode(ModePlay.PvP4);
					}
				});
			});
		}
		else
		{
			// The popup hides first, then the confirm dialog appears, and confirming opens the
			// purchase dialog with argument 0.
			Hide(()=> {
			SingletonPopup<DialogConfirm>.Instance.Show (TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_not_enough_gold"), ()=> {
				SingletonPopup<DialogInapp>.Instance.Show (0, true);
				}, null, string.Empty);
			});
		}
	}

	/// <summary>
	/// Unlike the gold path, this path has no PvP1Played check, and the combat-power check comes
	/// after the balance check and depends on the amount: 7 needs at least 200000, and any other
	/// amount needs 70000.
	/// </summary>
	private void ClickOnlineCrystal(int crystal)
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		if (!RoomManager.CheckConnection())
		{
			return;
		}
		if (PlayerPrefs.GetInt("Level") < 9)
		{
			SingletonPopup<DialogConfirm>.Instance.Show ( TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.msg_pass_x_lv_campaign_first, 8),null, null, string.Empty);
			return;
		}
			
		bool isEnoughCrystal = Singleton<GoldInapp>.Instance.CheckCrystal(crystal);

		if (isEnoughCrystal)
		{
			if (crystal == 7)
			{
				if (ItemManager.combatPower < 200000)
				{
					string local = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 200000);
					SingletonPopup<DialogConfirm>.Instance.Show (string.Format(local, 200000), null, null, string.Empty);
					return;
				}
				// These two changes happen before hiding and only for the 7-crystal bet, and this
				// method never reverts them.
				ItemManager.isPvpFullSkill = true;
				ItemManager.DisableSkinSuperLeague();
			}
			else
			{
				if (ItemManager.combatPower < 70000)
				{
					string localizeText = TSingleton<LocalizationManager>.Instance.GetLocalizedValue(LocalizationKey.txt_cp_at_least_x, 70000);
					SingletonPopup<DialogConfirm>.Instance.Show (string.Format(localizeText, 70000), null, null, string.Empty);
					return;
				}
			}
			GameManager.difficultLevelCampaign = 0;
			Hide(()=> {
				// The 7-crystal bet skips the server request and builds the config directly with a
				// fixed one-element data array, so no analytics call is made for it.
				if (crystal == 7)
				{		
					PvPGameConfig pvpConfig = UIQuickPlay1vs1.CreateGameConfig(4, crystal, BetType.Crystal, new int[]{10000}, string.Empty);
					TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(pvpConfig);
				}
				else
				{
					Singleton<AbiClientLib.RequestMananger>.Instance.PvPBalanceTrafficBehaviour1Vs3.Request(ItemManager.combatPower, 3, crystal, BetType.Crystal, 4, string.Empty, delegate(int returnIndex, string msg, string actionLink) {

						if(!string.IsNullOrEmpty(msg))
						{
							UIQuickPlay1vs1.HandlerMessage(msg, actionLink);
							return;
						}

						int cPRange = (int)RoomManager.CalcCPRange();
						Singleton<AnalysticManager>.Instance.PlayModePVP4(cPRange);

						if(returnIndex != -1)
						{
							PvPGameConfig pvpConfig = UIQuickPlay1vs1.CreateGameConfig(4, crystal, BetType.Crystal, new int[]{returnIndex}, string.Empty);
							TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(pvpConfig);
						}
						else
						{
							// Unlike the gold path, this fallback branch makes no PlayMode
							// analytics call.
							int[] data = RoomManager.CalcDevideCPRange(false, cPRange);
							PvPGameConfig pvpConfig = UIQuickPlay1vs1.CreateGameConfig(4, crystal, BetType.Crystal, data, string.Empty);
							TSingleton<PvPGameFlowHandler>.Instance.QuickPlay(pvpConfig);
						}
					});
				}
			});
		}
		else
		{
			Hide(()=> {
			SingletonPopup<DialogConfirm>.Instance.Show (TSingleton<LocalizationManager>.Instance.GetLocalizedValue("msg_not_enough_crystal"), ()=> {
				// This repeats the gold path's shortfall flow, except the purchase dialog opens
				// with argument 3.
				SingletonPopup<DialogInapp>.Instance.Show (3, true);
				}, null, string.Empty);
			});
		}
	}

	private void ClickHelpPvPCrazy()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		// The bet buttons stay hidden while help is shown, and OnClickHelpOK restores them.
		groupHelp.SetActive(true);
		groupButton.SetActive(false);
	}

	public void OnClickHelpOK()
	{
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
		groupHelp.SetActive(false);
		groupButton.SetActive(true);
	}
}
