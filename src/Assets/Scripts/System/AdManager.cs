/*
 * Shows rewarded Unity Ads videos and runs a caller's callback only when one is fully watched.
 * ShowAd starts a coroutine that waits for the placement to be ready, mutes game sound and shows
 * the ad. The listener's finish handler then unmutes sound and invokes the stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour, IUnityAdsListener
{
    private const string androidID = "YOUR_ANDROID_GAME_ID";
    private const string appleStoreID = "YOUR_APPLE_GAME_ID";

    private const string rewardedVideoPlacement = "rewardedVideo";

    public bool isTestMode = true;

    public static AdManager Instance;
    private void Start()
    {
        // Keeps one registered instance: an earlier one stops listening to Unity Ads and its
        // component is destroyed.
        if (Instance != null)
        {
            Advertisement.RemoveListener(Instance);
            Destroy(Instance);
        }
        Instance = this;
        
        Advertisement.AddListener(Instance);
        Advertisement.Initialize(androidID, isTestMode);
    }

    private System.Action finishAct;
    public void ShowAd(System.Action finishAct = null)
    {
        StartCoroutine(ShowAdCo());
        this.finishAct = finishAct;
    }
    IEnumerator ShowAdCo()
    {
        while (!Advertisement.IsReady(rewardedVideoPlacement))
        { 
            yield return null;
        }
        Sound.Instance.SetAdMute(true);
        Advertisement.Show(rewardedVideoPlacement);
    }

    public void OnUnityAdsReady(string placementId) 
    {

    }
    public void OnUnityAdsDidError(string message)
    {

    }
    public void OnUnityAdsDidStart(string placementId)
    {
        
    }
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        Sound.Instance.SetAdMute(false);
        // Sound is unmuted for every result. After a skip or a failure, finishAct stays stored
        // until the next ShowAd replaces it.
        if (showResult == ShowResult.Finished)
        {
            if (finishAct == null)
                return;
            finishAct();
            finishAct = null;
        }
    }
}
