/*
 * Lets the player pick a clan avatar for the create or edit popup. Show highlights the current
 * avatar and rebinds each button to ActionChooseAvatar with its index. ActionChooseAvatar moves
 * the highlight and stores the pick in idAvatar. Select hands idAvatar to whichever of the two
 * popups is active and goes back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopupChooseAvatar : PopupClan
{
	public PopupCreatClan creatClan;
	public PopupEditClan editClan;
	public List<Button> btnChooserAvatar = new List<Button> ();
	public List<GameObject> isChoose = new List<GameObject> ();
	private int idAvatar;
	public void Show (int currentAvatar)
	{
		this.idAvatar = currentAvatar;
		int length = isChoose.Count;
		Debug.Log ("Show popup avatar " + length);
		for (int i = 0; i < length; i++) {
			if (i == currentAvatar) {
				isChoose [i].SetActive (true);
			} else {
				isChoose [i].SetActive (false);
			}
		}
		// Bound by isChoose.Count, so btnChooserAvatar needs at least as many entries.
		for (int i = 0; i < length; i++) {
			// A fresh local per iteration gives each lambda its own index; capturing i would hand
			// every button the loop's final value.
			int avatar = i;
			// Clearing first keeps repeated Show calls from stacking handlers.
			btnChooserAvatar [i].onClick.RemoveAllListeners ();
			btnChooserAvatar [i].onClick.AddListener (delegate() {
				ActionChooseAvatar (avatar);
			});
		}
		base.Show ();
	}

	public void ActionChooseAvatar (int avatar)
	{
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        this.idAvatar = avatar;
		Debug.Log (avatar);

		int length = isChoose.Count;
		for (int i = 0; i < length; i++) {
			if (i == avatar) {
				isChoose [i].SetActive (true);
			} else {
				isChoose [i].SetActive (false);
			}
		}
	}

	public void Select ()
	{
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // If both popups were active, both would get the avatar and BackAction would run twice.
        if (creatClan.gameObject.activeInHierarchy) {
			creatClan.ChangeAvatar (this.idAvatar);
			Singleton<ClanHomeManager>.Instance.BackAction ();
		}
		if (editClan.gameObject.activeInHierarchy) {
			editClan.ChangeAvatar (this.idAvatar);
			Singleton<ClanHomeManager>.Instance.BackAction ();
		}
	}
}
