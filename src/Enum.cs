/*
 * Declares the shared enumerations that name the game's UI panels, ad platforms and results,
 * sounds and music, shop goods, targets, game modes and states, rewards and languages, plus one
 * listener interface. Enums without explicit numbers count up from 0 in declaration order. Those
 * that start at 1 have a default value of 0 that matches none of their members.
 */
using System;

/// <summary>
/// Numbered 0 to 27 with no gaps, and UnKnown takes the default value 0. Any code that converts
/// these numbers to ints or back depends on each member keeping its value.
/// </summary>
public enum UIType
{
    UnKnown = 0,
    GameLobby = 1,
    Settlement = 2,
    SingeGameLevel = 3,
    Package = 4,
    SingleLevelChoose = 5,
    ShopPlane = 6,
    GiftPlane = 7,
    FaceBookLogin = 8,
    CommonSecondLevelMenu = 9,
    Set = 10,
    AutoMatch = 11,
    GamingPlane = 12,
    ClassicLevelChoose = 13,
    FriendPlane = 14,
    EmailPlane = 15,
    LuckDraw = 16,
    RecieveRewardPlane = 17,
    FreeReward = 18,
    SelfInfo = 19,
    Offline = 20,
    LeaderBoard = 21,
    GlobalLoadingTips = 22,
    SignIn = 23,
    GiftBox = 24,
    RatePlane = 25,
    LeagueMatch = 26,
    FantasyCoinCard = 27
}

public enum ADSPlatform
{
    Unity=0,
    Admob=1
}
/// <summary>
/// Members have no explicit values, so each member's number is its position. Sound_Button is 0 and
/// Sound_Points_1 is 7. Inserting or removing a member shifts every later number.
/// </summary>
public enum SoundType
{
    Sound_Button,
    Sound_AK47Shoot,
    Sound_Breath,
    Sound_HeratBeat,
    Sound_ToggleOn,
    Sound_MissShoot,
    Sound_LoadWeapon,
    Sound_Points_1,
    Sound_Points_2,
    Sound_Points_3,
    Sound_Points_4,
    Sound_Points_5,
    Sound_Points_6,
    Sound_Points_7,
    Sound_Points_8,
    Sound_Points_9,
    Sound_Points_10,
    Sound_Points_11,
    Sound_Points_12,
    Sound_Points_13,
    Sound_Points_14,
    Sound_Points_15,
    Sound_Points_1_NoPoints,
    Sound_Points_2_NoPoints,
    Sound_Points_3_NoPoints,
    Sound_Points_4_NoPoints,
    Sound_Points_5_NoPoints,
    Sound_Points_6_NoPoints,
    Sound_Points_7_NoPoints,
    Sound_Points_8_NoPoints,
    Sound_Points_9_NoPoints,
    Sound_Points_10_NoPoints,
    Sound_Points_11_NoPoints,
    Sound_Points_12_NoPoints,
    Sound_Lose,
    Sound_Win,
    SoundResult_Lose_Human,
    SoundResult_Win_Human,
    Sound_BuyItem,
    Sound_Coin,
    Sound_Buy_Failed,
    Sound_Use_Bullet,
    Sound_Use_Scope,
    Sound_Use_Weapon,
    Sound_Search,
    Sound_SearchDown,
    Sound_MedalTake,
    Sound_PVPStart,
    Sound_Set1,
    Sound_Set2,
    Sound_Set3,
    Sound_SettleRoundScore,
    Sound_LuckDraw,
    Sound_LuckDrawResult,
    Sound_GetCoin,
    Sound_Hit_Iron1,
    Sound_Hit_Iron2,
    Sound_Hit_Wood1,
    Sound_Hit_Wood2,
    Sound_Hit_Plate,
    Sound_Hit_Ballon,
    Sound_WrongAction,
    Sound_HitRing_AGround1,
    Sound_HitRing_AGround3,
    Sound_HitRing_BGround1,
    Sound_HitRing_BGround3
}
/// <summary>
/// Numbered implicitly from 0, so Music_LOBBY is 0 and Music_SnowIce is 5.
/// </summary>
public enum MusicType
{
    Music_LOBBY,
    Music_forest,
    Music_nightcit,
    Music_survival,
    Music_Water,
    Music_SnowIce
} 

public enum GoodsType
{
    Null,
    Coin,
    Diamond,
    Owned
}
/// <summary>
/// Only Circle is given a value. The others count on from it, so Human is 2 and Ballon_FollowDown
/// is 6, and the value 0 names no member.
/// </summary>
public enum HitTagetModelType
{
    Circle = 1,
    Human,
    Ballon,
    Saucer,
    Saucer_Circle,
    Ballon_FollowDown
}
public enum TargetHittedType
{
    Iron,
    Wood
}
/// <summary>
/// Values run 1 to 6, so the value 0 names no direction.
/// </summary>
public enum LineDirection
{
    UP = 1,
    Down = 2,
    Left = 3,
    Right = 4,
    Last = 5,
    First = 6
}
public enum StartDirection
{
    UP = 1,
    Down = 2
}
public enum RequestType
{
    AskForDiamonds = 1,
    AskForCoins = 2,
    AskForEnergy = 3,
    SentDiamonds = 4,
    SentEnergy = 5,
    SentCoins = 6
} 
public enum PackageItemType
{
    Null,
    Weapon,
    Bullet,
    SniperScope,
    Equip,
    Prop
}
/// <summary>
/// Coin through Prop_Enlarge are numbered 1 to 5, with Unknown at 0 as the default.
/// </summary>
public enum ShopBeSoldType
{
    Unknown,
    Coin,
    Diamond,
    Prop_Stamina,
    Prop_NoWind,
    Prop_Enlarge
}
public enum AssetType
{
    Null,
    Coin,
    Diamond,
    Money
}
public enum FaceShowType
{
    Angry=1,
    Embarrass,
    LadyKiller,
    Laugh,
    Sad,
    Smile
}
public enum AddAttribute
{
    Null,
    Force,
    ReboundTime,
    WindResistance,
    Enlarge,
    WinRewardAdd,
    LoseRewardAdd
}
/// <summary>
/// Unknown is 0, so an unset mode field reads as Unknown.
/// </summary>
public enum GameMode
{
    Unknown,
    Single,
    NetWorkFight,
    LeagueMatchFight
}
/// <summary>
/// The trailing comma after Shooting is allowed and adds no member.
/// </summary>
public enum PlayerState
{
    Unknown,
    Prepare,
    Loading,
    LoadComplete,
    Shooting,
}
public enum GameState
{
    UnKnown,
    Start,
    Gaming,
    End,
    BattleRound
}
public enum SingleLevelRecordType
{
    Null,
    Gold,
    Silver,
    Bronze,
}

public enum SettlementMode
{
    Win=1,
    Lose,
    Draw
}
/// <summary>
/// First is 1, so each member's value equals its rank and Twelfth is 12.
/// </summary>
public enum EnglishRank
{
    First = 1,
    Second,
    Third,
    Forth,
    Fifth,
    Sixth,
    Seventh,
    Eighth,
    Ninth,
    Tenth,
    Eleventh,
    Twelfth
}

public enum LeaderBoardType
{
    UnKnown,
    Global,
    SelfCountry,
}

public enum AdsEnum
{
    Nothing,
    RewardVideo,
    Interstitial,
}

/// <summary>
/// Numbered from 1, so NotDownLoad is 1 and Wrong is 5.
/// </summary>
public enum AdsState
{
    NotDownLoad = 1,
    Finished,
    Skipped,
    Failed,
    Wrong
}
/// <summary>
/// Implementers put their subscriptions in RegisterEvent and undo them in UnRegisterEvent. The
/// interface itself holds no state.
/// </summary>
public interface EventListener
{
    void RegisterEvent();
    void UnRegisterEvent();
}

public enum GiftType
{
    Energy = 1,
    Coin = 2,
    Diamond = 3
}
    /// <summary>
    /// Numbered from 1, so the value 0 names no language.
    /// </summary>
    public enum GameLanguage
{
    English = 1,
    Chinese = 2,
    arabic = 3,
}

public enum TypeGradient
{
    Horizontal = 0,
    Vertical = 1
}

public enum LuckDrawType
{
    DailyLuckDraw = 1,
    LowerSpentLuckDraw = 2
}

/// <summary>
/// Coin through Prop_Enlarge carry the same numbers, 1 to 5, as the same-named ShopBeSoldType
/// members. A cast between the two enums therefore keeps the name.
/// </summary>
public enum LuckDrawRewrdType
{
    Null=0,
    Coin = 1,
    Diamond = 2,
    Prop_Stamina = 3,
    Prop_NoWind = 4,
    Prop_Enlarge = 5
}
