/*
 * Turns an award, given as three JSON strings plus a title, into state that the gift screen reads
 * and later grants. Handle parses Set1, Set2 and Set3 in that order. Set1 fills the static ID_Set1
 * list with (category, amount) pairs and at once writes level, VIP, drone and event-coin values to
 * PlayerPrefs. Set2 and Set3 only leave an ID in static fields. The item and currency grants for
 * Set1 wait until HandleSet1Final, which reuses the static set1 from the last Handle call, so
 * Handle must run first.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// One Set1 reward as the gift screen shows it: id is the category code 1 to 20 that HandleSet1
/// assigns, and data is the amount copied from the matching Set1 field.
/// </summary>
public class Infor1
{
	public int id;
	public int data;

}

public class HandleAward : Singleton<HandleAward> {

	/// <summary>
	/// Data values of the last parsed Set2 and Set3; ManagerGift.Start reads each as a 1-based
	/// index into its arrays and shows nothing when the value is 0 or less.
	/// </summary>
	public static int ID_Set2;
	public static int ID_Set3;
	/// <summary>
	/// Static; Handle empties it, so it holds only the entries of the award handled last.
	/// </summary>
	public	static List<Infor1> ID_Set1 = new List<Infor1>();
	/// <summary>
	/// Parsed Set1 of the last award; HandleSet1Final grants from it, so until Handle has run it
	/// holds no parsed award.
	/// </summary>
	public static Set1 set1;
	public static string Tit;


	public void OK_Start(){
		Debug.Log("++===1"+ GAMESTATE.award.Set1);
		Handle (GAMESTATE.award);
	}
 	public void Handle(Award _Award){
		
		set1 = JsonUtility.FromJson<Set1>(_Award.Set1);
		// Clearing before HandleSet1 keeps entries of an earlier award out of the list.
		ID_Set1.Clear ();
		Debug.Log("++===2"+ set1);
		HandleSet1 (set1);
		Set2 _set2 = JsonUtility.FromJson<Set2>(_Award.Set2);
		Debug.Log("++===3"+ _set2);
		HandleSet2 (_set2);
		Set3 _set3 =  JsonUtility.FromJson<Set3>(_Award.Set3);
		Debug.Log("++===4"+ _set3);
		HandleSet3 (_set3);
		Tit = _Award.Tit;
	}


	/// <summary>
	/// Appends one Infor1 per non-zero field in a fixed order with ids 1 to 20, so the gift
	/// screen's first three slots show the first three non-zero fields in that order. For example,
	/// coin = 500 and Bomb = 2 with all else zero give (1, 500) then (6, 2). Nothing here grants
	/// these items; that waits for HandleSet1Final.
	/// </summary>
	public void HandleSet1(Set1 _Set1){

		if (_Set1.coin != 0) {

			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 1;
			_Infor1.data = _Set1.coin;
			ID_Set1.Add (_Infor1);

		}
			
		if(_Set1.B!=0){

			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 2;
			_Infor1.data = _Set1.B;
			ID_Set1.Add (_Infor1);
		}

		if(_Set1.DanB!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 3;
			_Infor1.data = _Set1.DanB;
			ID_Set1.Add (_Infor1);
		}												
		if(_Set1.DanP!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 4;
			_Infor1.data = _Set1.DanP;
			ID_Set1.Add (_Infor1);
		}			
		if(_Set1.Heart!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 5;
			_Infor1.data = _Set1.Heart;
			ID_Set1.Add (_Infor1);
		}																								
		if(_Set1.Bomb!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 6;
			_Infor1.data = _Set1.Bomb;
			ID_Set1.Add (_Infor1);
		}

		if(_Set1.Shield!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 7;
			_Infor1.data = _Set1.Shield;
			ID_Set1.Add (_Infor1);
		}

		if(_Set1.SungDo!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 8;
			_Infor1.data = _Set1.SungDo;
			ID_Set1.Add (_Infor1);
		}	
		if(_Set1.SungXanh!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 9;
			_Infor1.data = _Set1.SungXanh;
			ID_Set1.Add (_Infor1);
		}	
		if(_Set1.SungVang!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 10;
			_Infor1.data = _Set1.SungVang;
			ID_Set1.Add (_Infor1);
		}	
		if(_Set1.SungDuoi!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 11;
			_Infor1.data = _Set1.SungDuoi;
			ID_Set1.Add (_Infor1);
		}
		if(_Set1.SungLaser!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 12;
			_Infor1.data = _Set1.SungLaser;
			ID_Set1.Add (_Infor1);
		}		
		if(_Set1.SungLan!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 13;
			_Infor1.data = _Set1.SungLan;
			ID_Set1.Add (_Infor1);
		}			
			
		if(_Set1.SungXuyen!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 14;
			_Infor1.data = _Set1.SungXuyen;
			ID_Set1.Add (_Infor1);
		}	
		if(_Set1.SungHaiTac!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 15;
			_Infor1.data = _Set1.SungHaiTac;
			ID_Set1.Add (_Infor1);
		}	
		if(_Set1.SungHuyDiet!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 16;
			_Infor1.data = _Set1.SungHuyDiet;
			ID_Set1.Add (_Infor1);
		}	
		if(_Set1.Sung10!=0){
			Infor1 _Infor1 = new Infor1 ();
			_Infor1.id = 17;
			_Infor1.data = _Set1.Sung10;
			ID_Set1.Add (_Infor1);
		}	
			
		if(_Set1.pice!=0){
			Infor1 _Infor1 = new Infor1();
			_Infor1.id = 18;
			_Infor1.data = _Set1.pice;
			ID_Set1.Add(_Infor1);
		}

		if(_Set1.normalChest!=0){
			Infor1 _Infor1 = new Infor1();
			_Infor1.id = 19;
			_Infor1.data = _Set1.normalChest;
			ID_Set1.Add(_Infor1);
		}

		if(_Set1.epicChest!=0){
			Infor1 _Infor1 = new Infor1();
			_Infor1.id = 20;
			_Infor1.data = _Set1.epicChest;
			ID_Set1.Add(_Infor1);
		}

		// Unlocks progress up to the given level: level = 3 writes Level and LevelBossSee as 3 and
		// PassCampaign1 to PassCampaign3 as 1, while higher PassCampaign keys keep their values.
		if (_Set1.level != 0) {
			int level = _Set1.level;
			PlayerPrefs.SetInt ("Level", level);
            PlayerPrefs.SetInt("LevelBossSee", level);
            for (int i = 1; i <= level; i++) {
				PlayerPrefs.SetInt ("PassCampaign"+i, 1);
			}
		}
		// Only a non-zero VipPoint triggers the write, and then Vip is stored as given even when
		// it is zero.
		if(_Set1.VipPoint!=0){
			PlayerPrefs.SetInt ("Vip", _Set1.Vip);
			PlayerPrefs.SetInt ("PointVip", _Set1.VipPoint);	
		}

		// Each non-zero Drone field sets its MiniShip flag to 1; a zero field leaves an existing
		// flag as it was.
		if (_Set1.Drone1 != 0)
			PlayerPrefs.SetInt ("MiniShip1", 1);
		if (_Set1.Drone2 != 0)
			PlayerPrefs.SetInt ("MiniShip2", 1);
		if (_Set1.Drone3 != 0)
			PlayerPrefs.SetInt ("MiniShip3", 1);
		if (_Set1.Drone4 != 0)
			PlayerPrefs.SetInt ("MiniShip4", 1);
		if (_Set1.Drone5 != 0)
			PlayerPrefs.SetInt ("MiniShip5", 1);
		if (_Set1.Drone6 != 0)
			PlayerPrefs.SetInt ("MiniShip6", 1);
		if (_Set1.Drone7 != 0)
			PlayerPrefs.SetInt ("MiniShip7", 1);

		// Adds to the stored event-coin balance of the current event, starting from 0 when none is
		// stored; for example, 120 stored and eventCoin = 30 leave 150.
		if (_Set1.eventCoin != 0) {
			PlayerPrefs.SetInt ("coin" + GAMESTATE.nameEvent, PlayerPrefs.GetInt ("coin" + GAMESTATE.nameEvent,0) + _Set1.eventCoin);
		}
	}

	/// <summary>
	/// Records Set2's Data in ID_Set2, the value ManagerGift.Start uses to pick the Set2 border,
	/// sprite and name.
	/// </summary>
	public void HandleSet2(Set2 _Set2){
		int _ID_Set2 = _Set2.Data;
		ID_Set2 = _ID_Set2;

		switch (_ID_Set2) {
		case 1:

			break;
		case 2:

			break;
		case 3:

			break;
		case 4:

			break;
		case 5:

			break;
		case 6:

			break;

		case 7:

			break;

		case 8:

			break;
		case 9:

			break;
		case 10:

			break;
		case 11:

			break;
		case 12:

			break;
		case 13:

			break;	
		case 14:

			break;
		case 15:

			break;				
		case 16:

			break;			
		case 17:

			break;
		case 18:

			break;
		case 19:

			break;	
		case 20:

			break;
		case 21:

			break;
		case 22:

			break;
		case 23:

			break;
		case 24:

			break;
		case 25:

			break;

		
		case 0:
			
			break;
		default:
			
			break;
		}
		
	

	}
	/// <summary>
	/// Records Set3's Data in ID_Set3, which ManagerGift.Start uses to pick the Set3 sprite, name
	/// and PlayerPrefs key.
	/// </summary>
	public void HandleSet3(Set3 _Set3){
				
		
		int _ID_Set3 = _Set3.Data;
		ID_Set3 = _ID_Set3;
		switch (_ID_Set3) {
		case 1:

			break;
		case 2:

			break;
		case 3:

			break;
		case 4:

			break;
		case 5:

			break;
		case 6:

			break;

		case 7:

			break;

		case 8:

			break;
		case 9:

			break;
		case 10:

			break;
		case 11:

			break;
		case 12:

			break;
		case 13:

			break;	
		case 14:

			break;
		case 15:

			break;				
		case 16:

			break;			
		case 0:
			
			break;
		default:
			
			break;
		}
		
	}


	/// <summary>
	/// Grants the parsed Set1 rewards. Coin and DanB go through GoldInapp with CollectGold.GilfCode
	/// and CollectCrystal.GiftCode. B, DanP, Heart, Bomb and Shield raise the ItemManager counts
	/// before their Update calls. Each non-zero weapon field unlocks space ship prefs 1 to 10, and
	/// pieces and chests go to ItemManager. Calling it twice for one award grants twice, since set1
	/// is not cleared.
	/// </summary>
	public void HandleSet1Final(){
		if (set1.coin != 0) {
			Singleton<GoldInapp>.Instance.UpdateGold(set1.coin,CollectGold.GilfCode);
		}
		if (set1.B != 0) {
			ItemManager.numPower += set1.B;
			Singleton<ItemManager>.Instance.UpdateNumPower(false);
		}	
		if (set1.DanB != 0) {
			Singleton<GoldInapp>.Instance.UpdateCrystal (set1.DanB,CollectCrystal.GiftCode);
		}														
		if (set1.DanP != 0) {
			ItemManager.numSuper = ItemManager.numSuper + set1.DanP;
			Singleton<ItemManager>.Instance.UpdateNumSuper (false);
		}																			
		if (set1.Heart != 0) {
			ItemManager.numLife = ItemManager.numLife + set1.Heart;
			Singleton<ItemManager>.Instance.UpdateNumLife (false);
		}																														
		if (set1.Bomb != 0) {
			ItemManager.numBoom = ItemManager.numBoom + set1.Bomb;
			Singleton<ItemManager>.Instance.UpdateNumBoom (false);
		}																
		if (set1.Shield != 0) {
			ItemManager.numShield = ItemManager.numShield + set1.Shield;
			Singleton<ItemManager>.Instance.UpdateNumShield (false);
		}		
		if (set1.SungDo != 0) {
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(1),1);
		}	
		if (set1.SungXanh != 0) {	
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(2),1);
		}	
		if (set1.SungVang != 0) {
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(3),1);
		}	
		if (set1.SungDuoi != 0) {	
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(4),1);
		}		
		if (set1.SungLaser != 0) {		
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(5),1);
		}
		if (set1.SungLan != 0) {		
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(6),1);
		}		
		if (set1.SungXuyen != 0) {		
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(7),1);
		}		
		if (set1.SungHaiTac != 0) {
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(8),1);
		}
		if (set1.SungHuyDiet != 0) {
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(9),1);
		}
		if (set1.Sung10 != 0) {
			PlayerPrefs.SetInt(UpgradeWP.GetSpaceShipPrefs(10),1);
		}
		if(set1.pice != 0){
			Singleton<ItemManager>.Instance.AddPiece(set1.pice);
		}
		if(set1.normalChest != 0){
			Singleton<ItemManager>.Instance.AddNormalChest(set1.normalChest);
		}
		if(set1.epicChest != 0){
			Singleton<ItemManager>.Instance.AddEpicChest(set1.epicChest);
		}
	}
}
