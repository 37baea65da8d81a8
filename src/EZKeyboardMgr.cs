using UnityEngine;
using System;

/// <summary>
/// Selects which kind of data is being encrypted. Append new members at the end so existing values
/// keep their numbers.
/// </summary>
public enum EncrytType
{
    GameData = 0,
    LevelSheet,
    ListLocalFriends,
}
public enum TestModeType
{
    Normal = 0,
    CheckHideArea,
}
/// <summary>
/// Picks whom an enemy aims at. Rnd comes first, so a zero or default value means a random target.
/// </summary>
public enum TargetOrderOfEnemy
{
    Rnd = 0,
    Player,
    MyTeam,
    MyTeamLeader,
    MyTeamSoldier,
    SaveObject,
}
public enum EnemyType
{
    Soldier = 0,
    Boss,
}
/// <summary>
/// Helicopter is set apart at 100, so ground weapons can be added after Gatling0 without shifting
/// it.
/// </summary>
public enum EnemyWeaponType
{
    Colt = 0,
    Lamington,
    MP40,
    AK47,
    M24SWS,
    Bazooka0,
    Gatling0,
    Helicopter = 100,
}
public enum EnemyCategory
{
    Normal = 0,
    Boss,
    Researcher,
    Bomber,
    MiddleBoss,
}
/// <summary>
/// WeaponPart is currently the only member, so every value that is in range maps to it.
/// </summary>
public enum PieceCategory
{
    WeaponPart = 0,
}
public enum WeaponUpgradeState
{
    CanNotUpgrade = 0,
    CanUpgrade,
    TimeProgress,
    AlreadyUpgraded,
}
public enum ToolType
{
    EnterReward = 0,
    Coupon,
}
public enum HowToGetPowerType
{
    CharacterPurchase = 0,
    WeaponPurchase,
    WeaponUpgrade,
    ArmorPurchase,
    ArmorFix,
    RunePurchase,
    RuneCompose,
    WeaponPartPurchase,
    WeaponPartCompose,
    ConsumableItems,
}
/// <summary>
/// The bullet direction decides which side takes damage. Reordering members changes the integers
/// that any stored value maps to.
/// </summary>
public enum BulletType
{
    AIToPlayerOrPlayerToAI = 0,
    AIToAI,
    AIToSaveObject,
    HelicopterToPlayer,
    PlayerToPlayer,
    PlayerToAI,
}
public enum MuzzleType
{
    Enemy = 0,
    Player,
    Helicopter,
    ZoomCamera,
}
/// <summary>
/// Reward kinds are grouped in blocks: currencies from 0, Exp at 10, items at 100, weapon parts at
/// 200 and runes at 300. A new kind should go into its own block.
/// </summary>
public enum BoxRewardType
{
    Gold = 0,
    Cash,
    Coin,
    CoinLeague,
    Exp = 10,
    Item = 100,
    WeaponParts = 200,
    Runes = 300,
}
public enum UI_DemandSpecFrom
{
    StageInfo = 0,
    ReadyToPlay,
}
public enum MyTeamCategory
{
    TeamLeader = 0,
    Soldier,
    SaveObject,
}
/// <summary>
/// Ambience numbers group by map in the hundreds, for example 200 to 202 for the mission maps. Off
/// is zero, so an unset value plays nothing.
/// </summary>
public enum AmbienceType
{
    Off = 0,
    Training = 100,
    Harlem = 200,
    Airport = 201,
    Mine = 202,
}
public enum BGMType
{
    Off = 0,
    MainUI = 1,
    InPlay_Mission = 2,
    InPlay_Boss = 3,
}
/// <summary>
/// Each number is assigned by hand. A new effect goes after CanNot as 33 so that earlier numbers do
/// not move.
/// </summary>
public enum AudioEffectInMain
{
    None = 0,
    Click_BtnOn = 1,
    Click_BtnOff = 2,
    TextTyping = 3,
    Gold = 4,
    Cash = 5,
    Coin = 6,
    CoinLeague = 7,
    EquipMain = 8,
    UnequipMain = 9,
    PartsRemove = 10,
    PartsProgress = 11,
    Show_Item0 = 12,
    Show_Item1 = 13,
    Show_RuneSlots = 14,
    UpgradeMain = 15,
    Stamp = 16,
    SpecialStageType = 17,
    BossProfile = 18,
    StageClearFire = 19,
    StageClearCasing = 20,
    GetReward = 21,
    Achievement = 22,
    ScrollList_Stage = 23,
    PurchaseBox_Appear = 24,
    PurchaseBox_Unlock_0 = 25,
    PurchaseBox_Unlock_1 = 26,
    PurchaseBox_Open = 27,
    FindPlayer = 28,
    LeaguePoint = 29,
    LevelUp = 30,
    ADVideo = 31,
    CanNot = 32,
}
public enum PlayType
{
    Mission = 0,
    Training,
    RankEpisode,
    League,
    NewWeapon,
    Zombie,
}
public enum VoiceType
{
    Appear = 0,
    Fire,
    Move,
    Reload,
    Search,
}
public enum VoiceTypeMyTeam
{
    Appear = 0,
    Fire,
    Reload,
    Sniper,
}
public enum DialogueCharacter
{
    Off = 0,
    TeamLeader,
}
/// <summary>
/// The gaps are deliberate. Team profiles sit below 100 and boss profiles at 100 and above,
/// matching the range of PlayGoalType.
/// </summary>
public enum ProfileType
{
    TeamCharacter = 0,
    TeamSniper = 2,
    MiddileBoss = 100,
    Boss = 101,
}
/// <summary>
/// SaveObject jumps to 7 and the members after it count up from there, so WithSniper is 8, Barrel 9
/// and RunAway 10. Inserting a member before SaveObject does not move them, but inserting one after
/// it does.
/// </summary>
public enum PlayGoalType
{
    KillAll = 0,
    Researcher,
    Bomber,
    BombObject,
    SaveTeamLeader,
    SaveObject = 7,
    WithSniper,
    Barrel,
    RunAway,
    MiddileBoss = 100,
    Boss = 200,
}
public enum TrainingMap
{
    TrainingMap = 0,
    MissionMap,
}
public enum LineRendererTargetType
{
    None = 0,
    GameObject,
    TrainingTarget,
}
public enum PoolingType
{
    Play = 0,
    Main,
}
/// <summary>
/// Pool lists are banded by hundreds: AI projectiles, effects, AIs and players. Effects count up
/// from 100, so EffectsSlow is 102.
/// </summary>
public enum PoolingListType
{
    AIBullets = 0,
    AIMuzzles,
    AICasings,
    EffectsFast = 100,
    EffectsMiddle,
    EffectsSlow,
    AIs = 200,
    Players= 300,
}

public enum TargetTrainingState
{
    Appear = 0,
    Wait,
    Damaged,
    Hide,
    Die,
}
public enum TargetTrainingType
{
    DontMove = 0,
    Move,
}
public enum TargetTrainingWallSize
{
    Short = 0,
    Middle,
    Long,
}
/// <summary>
/// Tutorial steps have explicit numbers. Append new steps after PlayLeague as 21 and do not
/// renumber existing ones.
/// </summary>
public enum TutorialType
{
    Off = 0,
    AttackInTraining = 1,
    GoToMission = 2,
    Sensitivity = 3,
    Hide = 4,
    UpgradeWeapon = 5,
    PurchaseItems = 6,
    BossProfile = 7,
    MyTeam = 8,
    GetWeaponPart = 9,
    EquipWeaponPart = 10,
    Training = 11,
    PlayTraining = 12,
    UpgradeArmor = 13,
    GetRune = 14,
    EquipRune = 15,
    Item0 = 16,
    Item1 = 17,
    Item2 = 18,
    GoToLeague = 19,
    PlayLeague = 20,
}
/// <summary>
/// Stage indices at which tutorials or features start. Several limits share the value 9, so
/// changing one does not change the others.
/// </summary>
public static class CVTutorial
{
    public const int StageIndex_UpgradeWeapon = 1;
    public const int StageIndex_PurchaseItems = 2;
    public const int StageIndex_BossProfile = 3;
    public const int StageIndex_Rating = 4;
    public const int StageIndex_UpgradeArmor = 5;
    public const int StageIndex_GetRune = 9;
    public const int LimitStageIndex_Armor = 5;
    public const int LimitStageIndex_NewWeapon = 9;
    public const int LimitStageIndex_Training = 10;
    public const int LimitStageIndex_League = 9;
}
/// <summary>
/// New-icon groups start at multiples of 100. Members in a group count up, so WeaponPart2 is 102
/// and BoxADVideo is 201.
/// </summary>
public enum NewIconType
{
    PostBox = 0,
    Achievement,
    Rune,
    WeaponPart0 = 100,
    WeaponPart1,
    WeaponPart2,
    Box0 = 200,
    Box1,
    BoxADVideo,
    RecommandItem = 300,
    FreeCharacter = 400,
}
public enum CloseUpType
{
    Enemy = 0,
    Helicopter,
}
public enum RandomMoveCoordinates
{
    None = 0,
    XY,
    XZ,
    YZ,
    XYZ,
}
/// <summary>
/// Languages are numbered in declaration order from English at 0. Add new languages at the end so
/// that stored choices keep meaning the same language.
/// </summary>
public enum Language
{
    English = 0,
    Korean,
    Spanish,
    Portuguese,
    Indonesian,
    Vietnamese,
    ChineseTraditional,
    ChineseSimplified,
    French,
    Italian,
    Russian,
    German,
    Arabic,
    Polish,
    Japanese,
    Thai,
}
public enum TextType
{
    NoneCase = 0,
    UpperCase,
    LowerCase,
}
public enum LeaderboardType
{
    League = 0,
    LeagueLocal,
    RankEpisode,
    StarCount,
}
public enum LeaderboardTime
{
    Past = 0,
    Now,
}
public struct NotificationWeaponUpgradeSet
{
    public int WeaponType;
    public string strMessage;
}
public struct NotificationGeneralSet
{
    public NotificationGeneralType notificationgeneralType;
    public string strMessage;
}
public enum NotificationGeneralType
{
    DailyQuest = 0,
    Achievement,
}
public struct SpecialAnimSet
{
    public string AnimName;
    public float AnimSpeed;
}
public struct RankInterval
{
    public string userID;
    public int Interval;
}
/// <summary>
/// A snapshot of one stage's goal and limits. summaryEnemyCount is a value held inside this struct.
/// </summary>
public struct SummeryStage
{
    public int Episode;
    public int Stage;

    public PlayGoalType goalType;
    public float PlayTime;
    public int EnemyCount;
    public int MinShotCount;
    public float MinPlayTime;
    public int MyTeamSniperType;
    public SummaryEnemyCount summaryEnemyCount;
}
public enum EnemyMovingPattern
{
    WalkAndRun = 0,
    OnlyWalk,
    OnlyRun,
}
public enum EnemySpawnPosition
{
    OnGround = 0,
    OnRooftop,
}
public enum RunAwayType
{
    Off = 0,
    CanKill,
    CanNotKill,
}
public enum SceneType
{
    CI = 0,
    Title,
    MainMenu,
    Play,
    LoadingDefault,
    LoadingWithTips,
    MovieIntro,
    League,
    TestLogin,
}
/// <summary>
/// Quest kinds are banded: 0 is clear, 100s are accuracy or health, 200s are limits and 300s are
/// consumable use.
/// </summary>
public enum StageQuestType
{
    Clear = 0,
    ShotHead = 100,
    HitRate,
    HealthRate,
    LimitTime = 200,
    LimitBullet,
    UseConsumableItems_Bazooka = 300,
    UseConsumableItems_Heal,
    UseConsumableItems_Slow,
}
public enum MapType
{
    Harlem = 0,
    Airport,
    Mine,
    Training,
}
public enum OtherPlayerType
{
    Team = 0,
    Enemy,
}

public enum ThunderEaseType
{
    linear = 0,
    easeInQuad,
    easeInCubic,
    easeInQuart,
    easeInQuint,
    easeInBack,
    easeOutQuart,
    easeInExpo,
    easeInCirc,
    easeOutBack,
    easeOutCirc,
    easeOutCubic,
}
public enum PlayerAbilityType
{
    Damage = 0,
    DamageRate,
    CriticalRate,
    CriticalDamageRate,
    FireDelayTime,
    ReloadTime,
    BulletCount,
    Rebound,
    Stability,
    Zoom,
    Health,
    HealthRate,
    AvoidRate,
    GoldRate,
}
public enum GameState
{
    Ready = 0,
    Play,
    Pause,
    End,
}
public enum OperatingSystem
{
    Android = 0,
    IOS,
}
public enum MarketType
{
    Google = 0,
    Apple,
    OneStore,
    Amazon,
    Tstore,
    Olleh,
}
public enum ObstacleMaterial
{
    Concrete = 0,
    Ground,
    Metal,
    Wood,
}
/// <summary>
/// Records which agent or condition ended the game. The members roughly follow PlayGoalType but are
/// numbered without gaps, so the two enums cannot be cast to each other.
/// </summary>
public enum AgentFinishGame
{
    Player = 0,
    Timer,
    Spawner,
    PlayerBullet,
    Researcher,
    Bomber,
    BombObject,
    MyTeamLeader,
    SaveObject,
    WithSniper,
    Barrel,
    RunAway,
}
public enum PlayerState
{
    Idle = 0,
    ReadyToAttack = 1,
}
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);
/// <summary>
/// Bundle categories are banded by hundreds. All is zero, so a default value covers every category.
/// </summary>
public enum AssetBundleCategory
{
    All = 0,
    AssetBundleList = 1,
    Scene = 2,
    Audio = 3,
    Prefab = 4,
    DefaultAsset = 10,
    PlayerCharacter = 100,
    PlayerWeapon = 101,
    PlayerArmor = 102,
    PlayerBullet = 103,
    AIWeapons = 150,
    Enemies = 200,
    AIAnimations = 201,
    Boss = 250,
    Map = 300,
    Sheet = 400,
    Textures = 500,
}
public enum AssetBundlePlatform
{
    Editor = 0,
    Android,
    IOS,
}
public enum AssetBundleServer
{
    Amazon_CloudFront = 0,
    Amazon_S3,
    Test_Cafe24,
}
public enum BackGroundLayer
{
    None = 0,
    Main,
    Loading,
}
public enum BuildType
{
    Test = 0,
    Release,
}
/// <summary>
/// Number of cash items that can be bought in-app.
/// </summary>
public static class CVInApp
{
    public const int CountInAppItemPurchaseCash = 6;
}
public static class CV_Encryption
{
    public const string SecretKey = "REPLACE_WITH_SECRET_KEY";
}
public enum FadeInOutStatus
{
    In = 0,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision,
}
/// <summary>
/// A struct, so copies are independent. EndTime and Code are strings that may be null when left at
/// their defaults.
/// </summary>
public struct Gift
{
    public GiftType Type;
    public int Count;
    public int GiftFrom;
    public string EndTime;
    public string Code;
}
/// <summary>
/// Refunds start at 500 and mirror the base currencies in order, so Refund_Gold is 500 and
/// Refund_Cash is 501. Monthly and consumable refunds start at 600.
/// </summary>
public enum GiftType
{
    Gold = 0,
    Cash = 1,
    Coin = 2,
    CoinLeague = 3,
    LeaguePoint = 4,
    Exp = 5,
    ExpRankClass = 6,
    Item0 = 30,
    Item1 = 31,
    Item2 = 32,
    Box0 = 40,
    Box1 = 41,
    FreeCharacter = 50,
    LoadFromDBDefault = 100,
    LoadFromDBCS = 101,
    Refund_Gold = 500,
    Refund_Cash = 501,
    Refund_Coin = 502,
    Refund_CoinLeague = 503,
    Refund_LeaguePoint = 504,
    Refund_Item0 = 505,
    Refund_Item1 = 506,
    Refund_Item2 = 507,
    Refund_MonthVIP0 = 600,
    Refund_MonthVIP1 = 601,
    Refund_ConsumableItems = 602,
}
public enum MainSceneType
{
    Lobby = 0,
    SinglePlay,
    MultiPlay,
}
public enum OSType
{
    Android = 0,
    IOS,
}
public enum PartOfBody
{
    Head = 0,
    Arm_L,
    Arm_R,
    Hand_L,
    Hand_R,
    Thigh_L,
    Thigh_R,
    Leg_L,
    Leg_R,
    Body,
    Ass,
    None,
}
public enum PlayerPosition
{
    Roof = 0,
    Ground,
}
public enum PopupCategory
{
    Lobby = 0,
    General,
}
/// <summary>
/// Popup ids are banded: lobby panels below 100, play and league panels from 100, general panels
/// from 200, wallet panels from 300, and misc from 400. Values 8 and 201 are unused.
/// </summary>
public enum PopupType
{
    Characters = 0,
    Weapons = 1,
    Runes = 2,
    RuneInfo = 3,
    Armors = 4,
    PurchaseBox = 5,
    WeaponUpgrade = 6,
    Bullets = 7,
    ComposeWeaponPart = 9,
    ComposeRune = 10,
    WeaponUpgradeSpecial = 11,
    ReadyToPlay = 101,
    Achievement = 102,
    StageMap = 140,
    StageInfo = 141,
    BossInfo = 142,
    RankEpisode = 143,
    LeagueLobby = 150,
    LeagueInfo = 151,
    LeagueReady = 152,
    LeagueStageMap = 153,
    LeagueResult = 154,
    Setting = 200,
    PostBox = 202,
    MyInfo = 203,
    Friends = 204,
    DailyGift = 205,
    DailyQuest = 206,
    ConsumableItems = 207,
    Wallet = 300,
    WalletRecommand = 301,
    WalletGold = 302,
    WalletCash = 303,
    WalletCoin = 304,
    WalletFreeCash = 305,
    WalletLeaguePoint = 306,
    Tip = 400,
    Language = 401,
    UserInfo = 402,
    Flags = 403,
    Cheat = 1000,
}
public enum PublisherType
{
    Thunder = 0,
    FenvaNia,
    FHL,
    MELVIFEN,
}
public enum RecordType
{
    None = 0,
    Mission,
    League,
}
public enum RecordTypeInLeague
{
    None = 0,
    Targeting,
    FireFirst,
    FireRetry,
}
public enum SpawnerType
{
    Sheet = 0,
    Infinite,
}
public enum SpecialShotEffectType
{
    Off = 0,
    HeadShot,
    DoubleKill,
    TrippleKille,
    MultiKill,
}
public enum TrainingType
{
    TrainingCenter = 0,
    Mission,
}
public enum AnimationBackLight
{
    Win = 0,
    Lose,
}
public enum AnimationExp
{
    Default = 0,
    League,
}
public enum AnimationLeagueResult
{
    Win = 0,
    Lose,
}
public enum AnimationLineLight
{
    Win = 0,
    Lose,
}
public enum AnimationMissionResult
{
    Win = 0,
    Lose,
}
/// <summary>
/// Frame of the post-box reward icon, in the order LIC_PostBox lists the gift types.
/// </summary>
public enum eASSET
{
    GOLD = 0,
    CASH,
    COIN,
    COIN_LEAGUE,
    LEAGUE_POINT,
    ITEM0,
    ITEM1,
    ITEM2,
    BOX0,
    BOX1,
    EXP,
    EXP_RANKCLASS,
    FREE_CHARACTER,
}
/// <summary>
/// The banner starts at -1 and counts up, so NORMAL is the first one shown.
/// </summary>
public enum eBANNER_TYPE
{
    NORMAL = 0,
    REWARD_VOD,
    MAX_COUNT,
}
/// <summary>
/// Difficulty states 0 to 4 (very easy to very hard) as UI_DemandSpec shows them: None is a
/// higher class, GT a higher level, EQ the same level, EA a lower level, BF a lower class.
/// </summary>
public enum eBossStateByWeapon
{
    None = 0,
    GT_WeaponLimit,
    EQ_WeaponLimit,
    EA_WeaponLimit,
    BF_WeaponLimit,
}
public enum eBossStateByArmor
{
    None = 0,
    GT_ArmorLimit,
    EQ_ArmorLimit,
    EA_ArmorLimit,
    BF_ArmorLimit,
}
/// <summary>
/// Sender of a gift, stored in its 'F' field. Gifts from the server's login list are sent as 0.
/// </summary>
public enum eGIFT_FRON
{
    CENTER = 0,
    MONTHVIP0,
    MONTHVIP1,
}
/// <summary>
/// ArrowTag frame of a team soldier. Frames 0 to 3 are enemies and 4 the researcher and bomber;
/// 4 and 5 are the shown ones.
/// </summary>
public enum eIndex_PoolingObject
{
    TeamSoldier = 5,
}
public enum eLEADER_BOARD_TYPE
{
    EPISODE = 0,
    CUMULATIVE,
    WEAPONPART,
    TIER,
}
/// <summary>
/// Item grades below CLASS_5 have their own sprite frame.
/// </summary>
public enum ENUM_CLASS
{
    CLASS_5 = 5,
}
/// <summary>
/// TextureSize of RenderingEffect.SetImageRankClass: 0 is 256, 1 is 128 and 2 is 64 pixels.
/// </summary>
public enum ENUM_RANK_CLASS_DISPLAY_TYPE
{
    RANK_CLASS_DISPLAY_TYPE_NORMAL = 0,
    RANK_CLASS_DISPLAY_TYPE_RADIO,
    RANK_CLASS_DISPLAY_TYPE_SMALL,
}
/// <summary>
/// A player weapon type, 0 to CV.MaxCountOfWeapons - 1.
/// </summary>
public enum EquipWeapon
{
}
public enum eRANK_ARROW
{
    ARROW_UP = 0,
    ARROW_DOWN,
}
public enum eRANK_BG
{
    NORMAL = 0,
    MINE,
}
/// <summary>
/// CVLeaderBoard gives an interval of 100 to a ranker missing from the previous download.
/// </summary>
public enum eRANK_INTERVAL
{
    NEWBE = 100,
}
public enum eRANK_MEDAL
{
    GOLD = 0,
    SILVER,
    BRONZE,
}
public enum eRANK_UI_ICON
{
    ICON_FRAME = 0,
    ICON_WEAPONPART,
    ICON_DIAMOND,
}
public enum IMAGENUMBER_INSLOT
{
    QUEST_NOTYET = 0,
    QUEST_CLEAR,
}
/// <summary>
/// Slot background frames. An upgradeable slot falls back to frame 0 when it is unselected.
/// </summary>
public enum IMAGENUMBER_WEAPONUPGRADE_SLOT
{
    UPGRADEABLE = 0,
    LOCKED,
    DOWNING,
    TIMEPROGRESS,
}
/// <summary>
/// Player weapon type 0, the sniper rifle, uses its own magazine size.
/// </summary>
public enum PlayerWeaponRate
{
    Realistic = 0,
}
/// <summary>
/// In-app product index shared by Manager_PlugIn and Manager_Billing. The OneStore codes count up
/// in this order, and the prices run from 0 to 18.
/// </summary>
public enum ProductType
{
    Cash_0 = 0,
    Cash_1,
    Cash_2,
    Cash_3,
    Cash_4,
    Cash_5,
    ConsumarbleItems,
    MonthVip_0,
    MonthVip_1,
    ItemSet_0,
    ItemSet_1,
    ItemSet_2,
    ItemSet_3,
    ItemSet_4,
    ItemSet_5,
    ItemSet_6,
    ItemSet_7,
    ItemSet_8,
    ItemSet_9,
    End,
}
/// <summary>
/// Rank classes count from 0; rank 74 is grade 7, star 1.
/// </summary>
public enum RankClassType
{
    Degree_7_Star_1 = 74,
}
/// <summary>
/// An unequipped rune has type, class and slot -1. The rune types are named after their
/// RuneName_ localization keys; Size is their count.
/// </summary>
public enum RuneType
{
    None = -1,
    Bullet,
    Skull,
    Reload,
    Heart,
    Lucky,
    GoldBonus,
    Size,
}
public enum RuneSlotType
{
    None = -1,
}
public enum SkillClassType
{
    None = -1,
}
public enum ShopItemType
{
    Coin_Normal = 0,
    Ticket,
    Coin_High,
    Diamond,
}
/// <summary>
/// GameData.GetStageState: 0 is a stage not reached yet, 1 the next stage to play, 2 a cleared one.
/// </summary>
public enum StageState_
{
    Playing = 1,
    Clear = 2,
}
/// <summary>
/// Steps of the GoToLeague tutorial at which Popup_LeagueReady is reached, first directly from the
/// league map and then once more through the map's second pass.
/// </summary>
public enum Tutorial_GoToLeague
{
    WaitOtherPlayer1stTime = 3,
    GoToLeagueOnceMore = 4,
}
public enum VideoAdCompnayCount
{
    UNITY = 0,
    AdColony,
    AppLovin,
    End,
}
/// <summary>
/// Currency of a price: Gold is gold and Ruby is cash.
/// </summary>
public enum WalletType
{
    Gold = 0,
    Ruby,
}
/// <summary>
/// Weapon part pieces, in the order of NewIconType.WeaponPart0 to WeaponPart2.
/// </summary>
public enum WeaponPartsType
{
    Head = 0,
    Body,
    Hand,
}
