/*
 * Wraps Unity Ads. Start initializes the service, ShowNormalAd shows a plain video only on every
 * fourth request, and ShowRewardedAd picks a result handler by type. Each handler rewards through
 * the parent Environment only when the video finished; skipped or failed videos are just logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour
{
    private Environment environment;

    private const string android_game_id = "YOUR_ANDROID_GAME_ID";
    private const string ios_game_id = "YOUR_IOS_GAME_ID";
    private const string rewarded_video_id = "rewardedVideo";
    private const string normal_video_id = "video";

    private int adsCounter;

    void Start ()
    {
        // GetComponentInParent also searches this object itself.
        environment = GetComponentInParent<Environment>();
        Initialize();
    }
    
    void Initialize ()
    {
        Advertisement.Initialize (android_game_id);
        // Starts the counter at a random value from 0 to 4, so the first ad shown falls on a
        // varying request.
        adsCounter = Random.Range(0, 5);
    }

    public void ShowNormalAd()
    {
        adsCounter++;

        // The counter advances even when no ad is ready. Starting from 2, the first two requests
        // bring it to 3 and then 4, so the second request shows an ad, and every fourth request
        // after that.
        if (Advertisement.IsReady(normal_video_id) && adsCounter%4 == 0)
        {
            Advertisement.Show(normal_video_id);
        }
    }

    public void ShowRewardedAd (int type)
    {
        // When no rewarded video is ready, nothing is shown and no reward is given.
        if (Advertisement.IsReady(rewarded_video_id))
        {
            // The default handler grants gold, and it also covers any type outside 0 to 3.
            ShowOptions options = new ShowOptions { resultCallback = BonusGoldHandleShowResult };

            // Type 0 grants a bonus play, 1 grants gold, 2 calls WeaponAdSuccess and 3 calls
            // TowerAdSuccess.
            switch (type)
            {
                case 0:
                    options = new ShowOptions { resultCallback = BonusPlayHandleShowResult };
                    break;
                case 1:
                    options = new ShowOptions { resultCallback = BonusGoldHandleShowResult };
                    break;
                case 2:
                    options = new ShowOptions { resultCallback = WeaponCountHandleShowResult };
                    break;
                case 3:
                    options = new ShowOptions { resultCallback = AdTowerHandleShowResult };
                    break;
                default:
                    break;
            }

            Advertisement.Show(rewarded_video_id, options);
        }
    }
    
    void BonusPlayHandleShowResult (ShowResult result)
    {
        switch (result)
        {
            // Only a completed view grants the reward; the other three handlers follow the same
            // pattern.
            case ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");
                environment.BonusPlay();
                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                break;
        }
    }

    void BonusGoldHandleShowResult (ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");
                environment.RewardGold();
                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                break;
        }
    }

    void WeaponCountHandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                environment.WeaponAdSuccess();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void AdTowerHandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                environment.TowerAdSuccess();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
