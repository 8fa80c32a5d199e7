/*
 * On click, plays the shared click sound if a SoundClick object exists, then opens the
 * NewLeaderBoard scene for a logged-in Facebook user or shows NewBotton otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class LeaderboardNew : MonoBehaviour {
	public GameObject NewBotton;

	// Use this for initialization
	void Start () {
		
	}
	void OnMouseUpAsButton(){
        if (GameObject.Find("SoundClick") != null)
        {
            GameObject.Find("SoundClick").GetComponent<SoundFollow>().PlaySound();
        }

        if (FB.IsLoggedIn) {
            Singleton<WaitScene>.Instance.LoadScene("NewLeaderBoard");
        } else {
            NewBotton.SetActive (true);
        }
	}

}
