// Stand-in for the game's rewarded-video ads through the Google AdMob SDK, which is not to be had here: the video
// "plays" to its end at once and the queued rewards run.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdmobManager : Singleton<AdmobManager>
{
    List<IEnumerator> actions = new List<IEnumerator>();

    public void AddAction(IEnumerator action)
    {
        actions.Add(action);
    }

    public void ShowVideo()
    {
        Debug.Log("AdmobManager: rewarded video played to its end");
        List<IEnumerator> rewards = actions;
        actions = new List<IEnumerator>();
        foreach (IEnumerator reward in rewards)
        {
            StartCoroutine(reward);
        }
    }
}
