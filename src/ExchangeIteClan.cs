/*
 * A shop row for one pack, identified by idpack. It shows the price and greys itself out with the
 * inActice overlay when the player cannot afford the pack or already owns it. Clicking buy hands
 * the pack to the shop popup. Start formats the price, wires the button and runs Check once. Check
 * first sets the overlay from the gold comparison, then for packs 3 to 20 may force it on from a
 * saved PlayerPrefs flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeIteClan : MonoBehaviour {
	/// <summary>
	/// Overlay object; active means the pack is unavailable.
	/// </summary>
	public GameObject inActice;
	public Text txtPrice;
	public Button btnBuy;
	public int price;
	public int idpack;
	void Start () {
		// "N0" adds group separators with no decimals, e.g. 12500 shows as "12,500" under an
		// English culture.
		txtPrice.text = price.ToString("N0");
		btnBuy.onClick.AddListener (ExchangeItem);
		this.Check ();
	}

	public void Check()//Check item bi disable
	{
		if (price > GAMESTATE.memberInfo.gold)
			inActice.SetActive (true);
		else
			inActice.SetActive (false);
		
		// The switch can only turn the overlay on, so an owned item stays blocked even when
		// affordable; packs 1, 2 and unlisted ids rely on the gold test alone.
		switch (idpack) {
		case 1:
			break;
		case 2:
			break;
		case 3:
			// GetInt returns the default 0 for a missing key, so an item never flagged counts as
			// not owned.
			if (PlayerPrefs.GetInt ("Skin12", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt ("Skin21", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 5:
			if (PlayerPrefs.GetInt ("Skin31", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 6:
			if (PlayerPrefs.GetInt ("Skin41", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 7:
			if (PlayerPrefs.GetInt ("Skin51", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 8:
			if (PlayerPrefs.GetInt ("Skin61", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 9:
			if (PlayerPrefs.GetInt ("Skin71", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 10:
			if (PlayerPrefs.GetInt ("Skin81", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;

		case 11:
			if (PlayerPrefs.GetInt ("Skin13", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 12:
			if (PlayerPrefs.GetInt ("Skin22", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 13:
			if (PlayerPrefs.GetInt ("Skin42", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 14:
			if (PlayerPrefs.GetInt ("Skin52", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 15:
			if (PlayerPrefs.GetInt ("Skin72", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 16:
			if (PlayerPrefs.GetInt ("Skin82", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 17:
			if (PlayerPrefs.GetInt ("CardSnowEnemy", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 18:
			if (PlayerPrefs.GetInt ("CardSnowBullet", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 19:
			if (PlayerPrefs.GetInt ("CardSheildTime", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		case 20:
			if (PlayerPrefs.GetInt ("CardBombDamage", 0) != 0)
			{
				inActice.SetActive (true);
			}
			break;
		default:
			break;
		}
	}

	private void ExchangeItem()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // Payment is handled by PopupShop with this pack id and price; this row deducts nothing
        // itself.
        PopupShop.Instance.Purchase (idpack, price);
	}
}
