/*
 * Two static classes map readable names to fixed numeric message identifiers, held as compile-time
 * short constants. Code elsewhere can compare a numeric identifier against these names, or write
 * one out, instead of using bare numbers. Each class is its own namespace for names, so one name
 * can appear in both with different numbers. Nothing here holds state or needs calls in any order.
 */
using System;
namespace HabboEvents
{
	/// <summary>
	/// The names here mostly describe requests and actions. Since these are const, C# copies each
	/// value into every assembly that uses it at compile time, so a changed number only takes
	/// effect in code rebuilt against the new value. Being constants, they can serve as case
	/// labels. For example, a switch over a short identifier with case Events.Chat matches 3027. No
	/// two constants in this class share a value, so such a switch has no duplicate labels.
	/// </summary>
	public class Events
	{
		/// <summary>
		/// Every value in both classes lies between 115 and 4000, well inside the short range of
		/// -32768 to 32767, so none needs a cast or risks overflow.
		/// </summary>
		public const short CheckVersion = 4000;
		public const short InitCrypto = 2416;
		public const short InitRc4 = 1504;
		public const short AuthenticateSso = 3083;
		/// <summary>
		/// Composers.UserObject is 3512, not 541. Code must qualify the name with the right class
		/// to get the right number.
		/// </summary>
		public const short UserObject = 541;
		public const short Purse = 1569;
		public const short HotelView = 2484;
		public const short Subscription = 646;
		public const short MessengerInit = 3000;
		public const short Achievements = 2135;
		public const short Profile = 3615;
		public const short MessengerChat = 127;
		public const short BadgesInventory = 115;
		public const short GetWardrobe = 3154;
		public const short ChangeFigure = 1440;
		public const short CatalogueInit = 1691;
		public const short RecyclerPrizesInit = 632;
		public const short MarketplaceConfiguration = 2756;
		public const short GiftWrappingConfiguration = 3181;
		public const short ProductBundleConfiguration = 503;
		public const short CataloguePage = 596;
		public const short CatalogueVipBuyPage = 3153;
		public const short EcotronStatus = 3697;
		public const short ProductPurchase = 474;
		public const short GameCenterInit = 2382;
		public const short GroupInfo = 3405;
		public const short GroupMembers = 1916;
		public const short ModToolUserInfo = 287;
		/// <summary>
		/// 2401 is also the value of Composers.MarketplaceConfiguration. The number alone does not
		/// tell which constant is meant; the class used to compare it decides.
		/// </summary>
		public const short ModToolRoomInfo = 2401;
		public const short ModToolSendCaution = 2876;
		public const short ModToolRoomChatlog = 2344;
		public const short NavigatorOwnRooms = 1002;
		public const short NavigatorFrontpage = 1694;
		public const short NavigatorRooms = 1050;
		public const short NavigatorSearchByTag = 2598;
		public const short NavigatorSearch = 1290;
		public const short NavigatorPopularTags = 668;
		public const short NavigatorHighestScored = 2317;
		public const short StartSnowstormGame = 267;
		public const short ChatSnowstorm = 3286;
		public const short InactiveStreams = 435;
		public const short BeginEnterRoom = 393;
		public const short ModelDataRoom = 1760;
		public const short AddUserToRoom = 1067;
		public const short VoteRoom = 2783;
		public const short Chat = 3027;
		public const short Shout = 1189;
		public const short Whisper = 2019;
		public const short ShowSpeechBubble = 2130;
		public const short HideSpeechBubble = 456;
		public const short Inventory = 3802;
		public const short Walk = 3514;
		public const short ChangeItemObject = 1481;
		public const short PlaceItem = 3877;
		public const short RoomSettings = 288;
		public const short SetRoomSettings = 2715;
		public const short DoAction = 3038;
		public const short UserBadges = 1672;
		public const short UserTags = 731;
		public const short SetHomeRoom = 1062;
		public const short CheckRoomCreate = 577;
		public const short CreateRoom = 3913;
		public const short RoomInteractFurni = 3117;
	}
	/// <summary>
	/// The names here mostly describe replies and state updates. This is a separate set of
	/// identifiers from Events, and the same const inlining rule applies. Within this class no two
	/// constants share a value.
	/// </summary>
	public class Composers
	{
		public const short UnlockAchievement = 3950;
		public const short RsaSecretToken = 3511;
		public const short PublicKey = 2325;
		public const short AuthenticationOk = 3401;
		public const short ModerationTools = 2051;
		public const short Fuserights = 3289;
		public const short BadgePointLimits = 1103;
		public const short PrivateRoomCategories = 300;
		public const short CivilizationProcess = 1592;
		public const short HomeRoom = 1824;
		/// <summary>
		/// This is the same name as Events.UserObject but a different number. A using static for
		/// both classes would make the bare name ambiguous.
		/// </summary>
		public const short UserObject = 3512;
		public const short HotelViewParts = 2329;
		public const short HotelViewContainer = 1455;
		public const short CreditsBalance = 221;
		public const short ActivitypointsBalance = 3817;
		public const short Subscription = 3022;
		public const short Messenger = 3410;
		public const short AchievementList = 2672;
		/// <summary>
		/// Events.Profile is 3615. As with UserObject, a shared name never implies a shared number.
		/// </summary>
		public const short Profile = 3382;
		public const short Badges = 1269;
		public const short Wardrobe = 1483;
		public const short RoomUpdateUser = 2522;
		public const short Stream = 3189;
		public const short CatalogTabs = 2746;
		public const short MarketplaceConfiguration = 2401;
		public const short GiftWrapping = 1278;
		public const short Bundle = 3847;
		public const short CatalogPage = 2676;
		public const short VipDeals = 3277;
		public const short Ecotron = 346;
		public const short UpdateInventory = 1482;
		public const short PurchaseDone = 495;
		public const short InventoryNewItems = 753;
		public const short GameCenterGames = 1120;
		public const short GameCenterAchievements = 2330;
		public const short GameCenterPlayNowButton = 3839;
		public const short GroupInfo = 1681;
		public const short UserInformation = 721;
		public const short RoomInformation = 3335;
		public const short RoomChatlogs = 2454;
		public const short PopularTags = 3553;
		public const short NavigatorRoomData = 3435;
		public const short Publics = 1929;
		public const short RoomInit = 2034;
		public const short RoomInitData = 322;
		public const short RoomDecoration = 1899;
		public const short RoomUserLevel = 3926;
		public const short RoomOwnership = 3157;
		public const short RoomScore = 1272;
		public const short RoomHeightmap = 2774;
		public const short RoomRelativeHeightmap = 1250;
		public const short RoomGroupBadge = 391;
		public const short RoomUserObject = 2640;
		public const short RoomUserState = 656;
		public const short RoomExtras = 1810;
		public const short RoomInformationActive = 1585;
		public const short FloorItems = 3667;
		public const short SpeechBubble = 583;
		public const short Inventory = 1731;
		public const short ItemUpdate = 2204;
		public const short PlaceItem = 3463;
		public const short GetSettings = 2577;
		public const short Action = 779;
		public const short Idle = 2575;
		public const short WearingBadges = 1046;
		public const short UserTags = 3599;
		public const short CanCreateRoom = 398;
		public const short RoomCreationDone = 521;
		public const short RoomSettings = 1225;
		public const short Alert = 425;
		public const short MessageOfTheDay = 2873;
		/// <summary>
		/// New constants must keep the short type and should avoid any value already used in this
		/// class, so that a switch over these identifiers stays free of duplicate labels.
		/// </summary>
		public const short IlluminaAlert = 3422;
	}
}
