/*
 * Fills the gift screen from the static results of HandleAward and then grants the Set1 rewards.
 * Start shows the title, up to three Set1 entries looked up by id, and the Set2 and Set3 parts
 * picked by their 1-based IDs, writing their PlayerPrefs keys. Only after that does it call
 * HandleSet1Final and reset GAMESTATE.IsGift.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerGift : MonoBehaviour {
	[SerializeField]
	indexset1[] indexset1 = new indexset1[3];
	[SerializeField]
	 int indexset2;
	[SerializeField]
	int indexset3;



	public Text Tit;
	public Text[] data1;
	public Image[] sprite1;
	public Image khung;
	public Image nhan;
	public Text Ten;
	public Image anh;
	public Text Ten_set3;
	public InforSet2[] _set2=new InforSet2[25];
	public InforSet3[] _set3=new InforSet3[40];
	public InforSet1[] _set1=new InforSet1[15];
	void Start () {
        Singleton<SoundManager>.Instance.PlayMusic(GAMESTATE.MUSIC_MENU1, true);
		Tit.text = HandleAward.Tit;

		//1//
		int count1 = HandleAward.ID_Set1.Count;
		int count2 = HandleAward.ID_Set2;
		int count3 = HandleAward.ID_Set3;
		Debug.Log ("count1:"+count1);
		Debug.Log ("count2:"+count2);

		Debug.Log ("count3:"+count3);

		//2//
		if (count1 > 0) {


				for (int i = 0; i < count1; i++) {
				// Only the first three entries get a slot; later ones are not shown but are still
				// granted by HandleSet1Final.
				if (i <= 2) {
					// Set1 ids start at 1, so id 6 uses _set1[5].
					sprite1[i].sprite = _set1[HandleAward.ID_Set1[i].id-1]._sprite;
					sprite1 [i].SetNativeSize ();
					data1 [i].text = HandleAward.ID_Set1 [i].data.ToString ();
					this.indexset1[i].index = HandleAward.ID_Set1 [i].id;
					this.indexset1[i].data = HandleAward.ID_Set1 [i].data;
				}

				}
			

		}

		// An ID of 0 means no Set2 part; ID 4 uses _set2[3] and stores that entry's index under
		// its nameindex key.
		if (count2 > 0) {
			khung.sprite = _set2 [count2 - 1]._sprite_boder;
			nhan.sprite = _set2 [count2 - 1]._sprite_Ìnor;
			khung.SetNativeSize ();
			nhan.SetNativeSize ();
			Ten.text = _set2 [count2 - 1].name;
			PlayerPrefs.SetInt (_set2 [count2 - 1].nameindex, _set2 [count2 - 1].index);

		}
		// Same lookup for Set3, but the stored value is always 1 instead of an index.
		if (count3 > 0) {
			anh.sprite = _set3 [count3 - 1]._sprite;
			anh.SetNativeSize ();
			Ten_set3.text = _set3 [count3 - 1].name;
			PlayerPrefs.SetInt (_set3 [count3 - 1].nameindex, 1);

		}
		Singleton<HandleAward>.Instance.HandleSet1Final ();
        GAMESTATE.IsGift = 0;
    }
}
