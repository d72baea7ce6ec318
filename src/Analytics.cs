/*
 * Holds the analytics event names as public static strings, so the rest of the program can log ad
 * views, match starts and results, purchases, sign-ins and upgrades under one shared name for each
 * action. The fields are mutable statics rather than constants, so any code can reassign one while
 * the game runs.
 */
using UnityEngine;
public class Analytics
{
	public static string watchRewardVideoAds = "Event_WatchRewardVideoAds";

	public static string watchVideoAdsSuccess = "Event_WatchVideoAdsSuccess";

	public static string matchWithAiPlayer = "Event_MatchWithAiPlayer";

	public static string matchWithNetworkPlayer = "Event_MatchWithNetworkPlayer";

	public static string matchAiSuccess = "Event_MatchAISuccess";

	public static string matchNetworkSuccess = "Event_MatchNetworkSuccess";

	public static string matchMiddleQuit = "Event_MatchMiddleQuit";

	public static string playSingleMode = "Event_PlaySingleMode";

	public static string playSingleSuccess = "Event_PlaySingleModeSuccess";

	public static string singleMiddleQuit = "Event_SingleMiddle_Quit";

	public static string continueSigninNum = "Event_ContinueSignInNum";

	public static string buySpecialOfferNum = "Event_BuySpecialOfferNum";

	public static string blingGoogleAccount = "Event_BlingGoogleAccount";

	public static string littleSpendLuckDraw = "Event_LittleSpendLuckDraw";

	public static string useProp = "Event_UseProp";

	public static string buyProp = "Event_BuyProp";

	public static string shopBuyCostMoney = "Event_Buy_Shop";

	public static string buyPackageWeapon = "Event_Buy_PackageWeapon";

	public static string buyPackageScope = "Event_Buy_PackageScope";

	public static string buyPackageBullet = "Event_Buy_PackageBullet";

	public static string settlementWeaponUpgrade = "Event_SettlementWeaponUpgrade";

	/// <summary>
	/// Every member is static, so no instance is needed to read a name; this constructor only
	/// allows one to be created.
	/// </summary>
	public Analytics()
	{
		
	}
}
