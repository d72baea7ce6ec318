/*
 * Maps each window type to its prefab name under the UIInterface/ folder, and GetUIPrefabPath
 * joins the two. Most names equal the type's name, but UIType.LuckDraw gives
 * "UIInterface/LuckDrawPlane".
 */
using System.Collections.Generic;
using UnityEngine;

public class UIResourceDefines {

    public static string UIRelativePath = "UIInterface/";

    public static Dictionary<UIType, string> windowPrefabPathDic = new Dictionary<UIType, string>()
    {
        {UIType.GameLobby,"GameLobby"},
        {UIType.GamingPlane,"GamingPlane"},
        {UIType.Settlement,"Settlement"},
        {UIType.SingeGameLevel,"SingeGameLevel"},
        {UIType.Package,"Package"},
        {UIType.SingleLevelChoose,"SingleLevelChoose"},
        {UIType.ShopPlane,"ShopPlane"},
        {UIType.GiftPlane,"GiftPlane"},
        {UIType.FaceBookLogin,"FaceBookLogin"},
        {UIType.CommonSecondLevelMenu,"CommonSecondLevelMenu"},
        {UIType.Set,"Set"},
        {UIType.AutoMatch,"AutoMatch" },
        {UIType.ClassicLevelChoose,"ClassicLevelChoose"},
        {UIType.FriendPlane,"FriendPlane"},
        {UIType.EmailPlane,"EmailPlane"},
        {UIType.LuckDraw,"LuckDrawPlane"},
        {UIType.RecieveRewardPlane,"RecieveRewardPlane"},
        {UIType.FreeReward,"FreeReward"},
        {UIType.SelfInfo,"SelfInfo"},
        {UIType.Offline,"Offline"},
        {UIType.LeaderBoard,"LeaderBoard"},
        {UIType.GlobalLoadingTips,"GlobalLoadingTips"},
        {UIType.SignIn,"SignIn"},
        {UIType.GiftBox,"GiftBox"},
        {UIType.RatePlane,"RatePlane"},
        {UIType.LeagueMatch,"LeagueMatch"}
    };

    public static string GetUIPrefabPath(UIType uiType)
    {
        // A type missing from the dictionary, such as UnKnown, throws KeyNotFoundException.
        return UIRelativePath + windowPrefabPathDic[uiType];
    }

}
