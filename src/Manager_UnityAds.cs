/*
 * Shows Unity Ads rewarded videos and turns a finished view into a reward through Manager_Billing.
 * Start initialises the SDK and fills one placement id per ADRewardType, except on the OneStore
 * market, where nothing is initialised and no video is ever reported as available. ShowVideo
 * records the pending reward in RewardType. HandleShowResult_Reward reads it back when the video
 * closes, then clears it to -1.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class Manager_UnityAds : MonoBehaviour {

	public string gameId;

	private string zoneId_Cash;
	private string zoneId_Coin;
	private string zoneId_CoinLeague;

	private string zoneId_LeaguePoint;
	private string zoneId_LeaguePointReturn;

	private string zoneId_Items;
	private string zoneId_DoubleReward;

	private string zoneId_WeaponTime;
	
	private string zoneId_Box;

	private string zoneId_LevelUp;

	/// <summary>
	/// Start overwrites this with false before it initialises the SDK.
	/// </summary>
	public bool enableTestMode = true;

	public SInt RewardType;
	
	private static Manager_UnityAds s_Instance = null;
	public static Manager_UnityAds instance {
		get {
			if(s_Instance == null) s_Instance = FindObjectOfType(typeof(Manager_UnityAds)) as Manager_UnityAds;
			return s_Instance;
		}
	}
	
	// Use this for initialization
	void Start () {

		if(AManager.instance.marketType == MarketType.OneStore) {
			return;
		}

		gameId = "YOUR_UNITY_ADS_GAME_ID";
		
		zoneId_Cash = "rewardedVideoZone";
		zoneId_Coin = "coin";
		zoneId_CoinLeague = "coinLeague";

		zoneId_LeaguePoint = "leaguePoint";
		zoneId_LeaguePointReturn = "leaguePointReturn";

		zoneId_Items = "items";
		zoneId_DoubleReward = "doubleReward";

		zoneId_WeaponTime = "weaponTime";
		
		zoneId_Box = "box";
		
		zoneId_LevelUp = "defaultZone";
		
		enableTestMode = false;
		
		if (Advertisement.isSupported) {
			Advertisement.Initialize(gameId, enableTestMode);
		}
	}

	/// <summary>
	/// Returns false on OneStore, before the SDK is initialised, or while the placement for the
	/// given type is not ready.
	/// </summary>
	public bool IsThereAvailableVideo(ADRewardType TmpADRewardType) {

		bool available = false;

		if(AManager.instance.marketType == MarketType.OneStore) {
		} else {
			if(Advertisement.isInitialized) {
				if(Advertisement.IsReady(GetZoneID(TmpADRewardType))) {
					available = true;
				}
			}
		}

		return available;
	}

	public void ShowVideo(int TmpRewardType)
	{
		RewardType.set(TmpRewardType);

		AManager.instance.BlockExit++;

		string zoneId = GetZoneID((ADRewardType)TmpRewardType);

		var options = new ShowOptions();
		options.resultCallback = HandleShowResult_Reward;

		Advertisement.Show(zoneId, options);
	}

	/// <summary>
	/// A type without a case here yields an empty placement id.
	/// </summary>
	public string GetZoneID(ADRewardType TmpADRewardType) {

		string zoneID = string.Empty;

		switch(TmpADRewardType) {
		case ADRewardType.Cash:
			zoneID = zoneId_Cash;
			break;
		case ADRewardType.Coin:
			zoneID = zoneId_Coin;
			break;
		case ADRewardType.CoinLeague:
			zoneID = zoneId_CoinLeague;
			break;
		case ADRewardType.LeaguePoint:
			zoneID = zoneId_LeaguePoint;
			break;
		case ADRewardType.LeaguePointReturn:
			zoneID = zoneId_LeaguePointReturn;
			break;
		case ADRewardType.Items:
			zoneID = zoneId_Items;
			break;
		case ADRewardType.DoubleReward:
			zoneID = zoneId_DoubleReward;
			break;
		case ADRewardType.WeaponTime:
			zoneID = zoneId_WeaponTime;
			break;
		case ADRewardType.Box:
			zoneID = zoneId_Box;
			break;
		case ADRewardType.LevelUp:
			zoneID = zoneId_LevelUp;
			break;
		}

		return zoneID;
	}

	void HandleShowResult_Reward(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			
			// A negative RewardType means no reward is pending.
			if(RewardType.get() >= 0) {
				Manager_Billing.Instance.OnADSuccess(ADType.Video, "unityad", (ADRewardType)RewardType.get());
			}

			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}

		// Cleared after every result, so a further callback without a new ShowVideo grants
		// nothing.
		RewardType.set(-1);
	}
}
