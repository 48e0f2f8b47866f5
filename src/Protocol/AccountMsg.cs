namespace Protocol
{
	/// <summary>
	/// Values run from 0 to 16 in steps of one, so a file type can index an array of ECCFT_MAX
	/// entries.
	/// </summary>
	public enum ENMCLIENTCDNFILETYPE
	{
		/// <summary>
		/// COMMODITY_INFO, GOODS,
		/// </summary>
		ECCFT_COMMODITY = 0,
		
		/// <summary>
		/// VEHICLE_INFO, VEHICLE,
		/// </summary>
		ECCFT_VEHICLE = 1,
		
		/// <summary>
		/// DEVICE_ADAPTION_LIST, DEVICE_ADAPTION_LIST,
		/// </summary>
		ECCFT_DEVICE_ADAPTION_LIST = 2,
		
		/// <summary>
		/// LOCALIZATION_INFO, BASE_CFG,
		/// </summary>
		ECCFT_LOCALIZATION = 3,
		
		/// <summary>
		/// RACER_LEVEL_INFO, RACER_UPGRADE_CFG,
		/// </summary>
		ECCFT_RACER_LEVEL = 4,
		
		/// <summary>
		/// REDPOINT_CFG, REDPOINT_CONFIG,
		/// </summary>
		ECCFT_REDPOINT_CFG = 5,
		
		/// <summary>
		/// RCAR_LEVEL_INFO, RCAR_UPGRADE_CFG,
		/// </summary>
		ECCFT_RCAR_LEVEL = 6,
		
		/// <summary>
		/// WEAPON_LEVEL_INFO, WEAPON_UPGRADE_CFG,
		/// </summary>
		ECCFT_WEAPON_LEVEL = 7,
		
		/// <summary>
		/// WEAPON_INFO, WEAPON_CONFIG,
		/// </summary>
		ECCFT_WEAPON_LIST = 8,
		
		/// <summary>
		/// WEAPON_NPC_INFO, WEAPON_NPC_CONFIG,
		/// </summary>
		ECCFT_WEAPON_NPC = 9,
		
		/// <summary>
		/// MapEvent, MapEvent,
		/// </summary>
		ECCFT_MapEvent = 10,
		
		/// <summary>
		/// BossInfo, BossInfo,
		/// </summary>
		ECCFT_BossInfo = 11,
		
		/// <summary>
		/// MECHA_INFO, MECHA_INFO_CONFIG,
		/// </summary>
		ECCFT_MECHA_INFO = 12,
		
		/// <summary>
		/// PICK_ITEM, PICK_ITEM_CONFIG,
		/// </summary>
		ECCFT_PICK_ITEM = 13,
		
		/// <summary>
		/// STATION_FORMATION, StationFormation_CONFIG,
		/// </summary>
		ECCFT_STATION_FORMATION = 14,
		
		/// <summary>
		/// STATION_BASE_FORMATION, StationBaseFormation_CONFIG,
		/// </summary>
		ECCFT_STATION_BASE_FORMATION = 15,
		
		/// <summary>
		/// TALKS, Talks,
		/// </summary>
		ECCFT_TALKS = 16,
		
		/// <summary>
		/// Equals the number of file types above (0 to 16). A new type must take 17, and this must
		/// be raised to 18. Otherwise loops and arrays sized by it will miss the new type.
		/// </summary>
		ECCFT_MAX = 17
	}

	/// <summary>
	/// Each number is the id both ends use for a message, so existing values must not change or be
	/// reused.
	/// </summary>
	public enum CSMSGIDS
	{
		/// <summary>
		/// 请求客户端hello
		/// </summary>
		CS_MSG_REQ_HELLO = 1,
		
		/// <summary>
		/// 响应客户端client回hello
		/// </summary>
		CS_MSG_RES_HELLO = 2,
		
		/// <summary>
		/// 请求客户端登陆
		/// </summary>
		CS_MSG_REQ_LOGIN = 3,
		
		/// <summary>
		/// 响应客户端登陆
		/// </summary>
		CS_MSG_RES_LOGIN = 4,
		
		/// <summary>
		/// 通知客户端服务器被踢下线
		/// </summary>
		CS_MSG_NTY_SVR_KICK_OFF = 5,
		
		/// <summary>
		/// 客户端返回server proxy消息报错log
		/// </summary>
		CS_MSG_REQ_DEBUG_MSG = 7,
		
		/// <summary>
		/// 服务器返回客户端debug消息（如果服务器配置该消息需要返回）
		/// </summary>
		CS_MSG_RES_DEBUG_MSG = 8,
		
		/// <summary>
		/// 请求登出
		/// </summary>
		CS_MSG_REQ_LOGOUT = 9,
		
		/// <summary>
		/// 响应登出
		/// </summary>
		CS_MSG_RES_LOGOUT = 10,
		
		/// <summary>
		/// 请求补充轮胎
		/// </summary>
		CS_MSG_REQ_REFILL_TIRE = 11,
		
		/// <summary>
		/// 回应补充轮胎
		/// </summary>
		CS_MSG_RES_REFILL_TIRE = 12,
		
		/// <summary>
		/// 请求获取邮件
		/// </summary>
		CS_MSG_REQ_GET_MAIL = 13,
		
		/// <summary>
		/// 回应获取邮件
		/// </summary>
		CS_MSG_RES_GET_MAIL = 14,
		
		/// <summary>
		/// 请求删除邮件
		/// </summary>
		CS_MSG_REQ_DELETE_MAIL = 15,
		
		/// <summary>
		/// 回应删除邮件
		/// </summary>
		CS_MSG_RES_DELETE_MAIL = 16,
		
		/// <summary>
		/// 通知刷新token
		/// </summary>
		CS_MSG_NTY_REFRESH_TOKEN = 17,
		
		/// <summary>
		/// 请求切换语言版本
		/// </summary>
		CS_MSG_REQ_SWITCH_LANGUAGE = 19,
		
		/// <summary>
		/// 响应切换语言版本
		/// </summary>
		CS_MSG_RES_SWITCH_LANGUAGE = 20,
		
		/// <summary>
		/// 请求获取游戏开始/结束前浮层广告
		/// </summary>
		CS_MSG_REQ_GET_FLOATING_LAYER_AD = 21,
		
		/// <summary>
		/// 响应获取游戏开始/结束前浮层广告
		/// </summary>
		CS_MSG_RES_GET_FLOATING_LAYER_AD = 22,
		
		/// <summary>
		/// 广播消息消息
		/// </summary>
		CS_MSG_NTY_SYSTEM_BROADCAST = 23,
		
		/// <summary>
		/// 通知客户端触发更新奖杯
		/// </summary>
		CS_MSG_NTY_TRIGGER_UPDATE_TROPHY = 25,
		
		/// <summary>
		/// 请求发送玩家喇叭
		/// </summary>
		CS_MSG_REQ_SEND_MSG_TO_STRANGER = 27,
		
		/// <summary>
		/// 回复发送玩家喇叭
		/// </summary>
		CS_MSG_RES_SEND_MSG_TO_STRANGER = 28,
		
		/// <summary>
		/// 成就更新回复
		/// </summary>
		CS_MSG_NTY_ACHIEVEMENT_UPDATED = 29,
		
		/// <summary>
		/// 发起平台提醒请求
		/// </summary>
		CS_MSG_REQ_SEND_OPEN_PLAT_TIPS = 31,
		
		/// <summary>
		/// 平台提醒请求回复
		/// </summary>
		CS_MSG_RES_SEND_OPEN_PLAT_TIPS = 32,
		
		/// <summary>
		/// 玩家升级回复
		/// </summary>
		CS_MSG_NTY_LEVEL_UP = 33,
		
		/// <summary>
		/// 玩家任务更新回复
		/// </summary>
		CS_MSG_NTY_TASK_UPDATED = 35,
		
		/// <summary>
		/// 批量删除玩家邮件请求
		/// </summary>
		CS_MSG_REQ_DELETE_MAIL_BATCH = 37,
		
		/// <summary>
		/// 批量删除玩家邮件回复
		/// </summary>
		CS_MSG_RES_DELETE_MAIL_BATCH = 38,
		
		/// <summary>
		/// 邮件更新回复
		/// </summary>
		CS_MSG_NTY_MAIL_UPDATED = 39,
		
		/// <summary>
		/// 请求获取新手奖励
		/// </summary>
		CS_MSG_REQ_GET_ROOKIE_AWARD = 41,
		
		/// <summary>
		/// 响应获取新手奖励
		/// </summary>
		CS_MSG_RES_GET_ROOKIE_AWARD = 42,
		
		/// <summary>
		/// 请求升级车手技能
		/// </summary>
		CS_MSG_REQ_UPGRADE_RACER_SKILL = 43,
		
		/// <summary>
		/// 响应升级车手技能
		/// </summary>
		CS_MSG_RES_UPGRADE_RACER_SKILL = 44,
		
		/// <summary>
		/// 请求获取福袋信息
		/// </summary>
		CS_MSG_REQ_GET_LOTTERY_INFO = 45,
		
		/// <summary>
		/// 响应获取福袋信息
		/// </summary>
		CS_MSG_RES_GET_LOTTERY_INFO = 46,
		
		/// <summary>
		/// 请求抽福袋
		/// </summary>
		CS_MSG_REQ_DRAW_LOTTERY = 47,
		
		/// <summary>
		/// 响应抽福袋
		/// </summary>
		CS_MSG_RES_DRAW_LOTTERY = 48,
		
		/// <summary>
		/// 请求获取轮回商城物品
		/// </summary>
		CS_MSG_REQ_GET_RANDOM_ITEM = 49,
		
		/// <summary>
		/// 响应获取轮回商城物品
		/// </summary>
		CS_MSG_RES_GET_RANDOM_ITEM = 50,
		
		/// <summary>
		/// 通知获取消息分片长度
		/// </summary>
		CS_MSG_NTY_MSG_SEGMENT = 51,
		
		/// <summary>
		/// 通知获取vip信息
		/// </summary>
		CS_MSG_NTY_GET_VIP_CFG_INFO = 53,
		
		/// <summary>
		/// 通知消息解包失败
		/// </summary>
		CS_MSG_NTY_MSG_UNPACK_FAILED = 55,
		
		/// <summary>
		/// 客户端上报用于反外挂的数据
		/// </summary>
		CS_MSG_REQ_MSG_REPORT_ANTI_DATA = 57,
		
		/// <summary>
		/// 服务器响应客户端上报用于反外挂的数据
		/// </summary>
		CS_MSG_RES_MSG_REPORT_ANTI_DATA = 58,
		
		/// <summary>
		/// 获取缓存的广告信息
		/// </summary>
		CS_MSG_REQ_GET_ADS = 59,
		
		/// <summary>
		/// 获取缓存的广告信息
		/// </summary>
		CS_MSG_RES_GET_ADS = 60,
		
		/// <summary>
		/// 物品过期通知
		/// </summary>
		CS_MSG_NTY_ITEM_OVERDUE = 61,
		
		/// <summary>
		/// 请求获取游戏模式信息
		/// </summary>
		CS_MSG_REQ_GET_GAMEMODE_INFO = 63,
		
		/// <summary>
		/// 响应获取游戏模式信息
		/// </summary>
		CS_MSG_RES_GET_GAMEMODE_INFO = 64,
		
		/// <summary>
		/// 请求超出上限的消息压缩发送
		/// </summary>
		CS_MSG_REQ_SEND_ZIPPED_MSG = 65,
		
		/// <summary>
		/// 响应超出上限的消息压缩接收
		/// </summary>
		CS_MSG_NTY_RECV_ZIPPED_MSG = 67,
		
		/// <summary>
		/// gameplay界面左上角活动图标信息接口
		/// </summary>
		CS_MSG_REQ_ICON_INFO = 69,
		
		/// <summary>
		/// gameplay界面左上角活动图标信息接口
		/// </summary>
		CS_MSG_RES_ICON_INFO = 70,
		
		/// <summary>
		/// 请求资源回充
		/// </summary>
		CS_MSG_REQ_RECHARGE_ENERGY = 71,
		
		/// <summary>
		/// 相应资源回充
		/// </summary>
		CS_MSG_RES_RECHARGE_ENERGY = 72,
		
		/// <summary>
		/// 请求玩家基本信息
		/// </summary>
		CS_MSG_PLAYERINFO_REQ_PLAYERINFO = 101,
		
		/// <summary>
		/// 响应玩家基本信息
		/// </summary>
		CS_MSG_PLAYERINFO_RES_PLAYERINFO = 102,
		
		/// <summary>
		/// 请求玩家资源信息
		/// </summary>
		CS_MSG_PLAYERINFO_REQ_GETBLANCE = 103,
		
		/// <summary>
		/// 响应玩家资源信息
		/// </summary>
		CS_MSG_PLAYERINFO_RES_GETBLANCE = 104,
		
		/// <summary>
		/// 请求设置隐私项
		/// </summary>
		CS_MSG_PLAYERINFO_REQ_SET_PRIVACY_FLAG = 105,
		
		/// <summary>
		/// 响应设置隐私项
		/// </summary>
		CS_MSG_PLAYERINFO_RES_SET_PRIVACY_FLAG = 106,
		
		/// <summary>
		/// 请求设置游戏选项
		/// </summary>
		CS_MSG_PLAYERINFO_REQ_SET_OPTION_FLAG = 107,
		
		/// <summary>
		/// 响应设置游戏选项
		/// </summary>
		CS_MSG_PLAYERINFO_RES_SET_OPTION_FLAG = 108,
		
		/// <summary>
		/// 请求获取玩家可见信息
		/// </summary>
		CS_MSG_PLAYERINFO_REQ_GET_VISIBLE_INFO = 109,
		
		/// <summary>
		/// 响应获取玩家可见信息
		/// </summary>
		CS_MSG_PLAYERINFO_RES_GET_VISIBLE_INFO = 110,
		
		/// <summary>
		/// 请求获取玩家成就信息
		/// </summary>
		CS_MSG_PLAYERINFO_REQ_GET_ACHIEVEMENT_INFO = 111,
		
		/// <summary>
		/// 响应获取玩家成就信息
		/// </summary>
		CS_MSG_PLAYERINFO_RES_GET_ACHIEVEMENT_INFO = 112,
		
		/// <summary>
		/// 请求获取车手技能信息
		/// </summary>
		CS_MSG_RACERINFO_REQ_GET_DFSKILL_INFO = 113,
		
		/// <summary>
		/// 响应获取车手技能信息
		/// </summary>
		CS_MSG_RACERINFO_RES_GET_DFSKILL_INFO = 114,
		
		/// <summary>
		/// 请求绑定openid
		/// </summary>
		CS_MSG_PLAYER_REQ_BIND_OPENID = 121,
		
		/// <summary>
		/// 响应绑定openid
		/// </summary>
		CS_MSG_PLAYER_RES_BIND_OPENID = 122,
		
		/// <summary>
		/// 请求开始游戏
		/// </summary>
		CS_MSG_GAME_REQ_START_GAME = 201,
		
		/// <summary>
		/// 响应开始游戏
		/// </summary>
		CS_MSG_GAME_RES_START_GAME = 202,
		
		/// <summary>
		/// 请求结束游戏
		/// </summary>
		CS_MSG_GAME_REQ_END_GAME = 203,
		
		/// <summary>
		/// 响应结束游戏
		/// </summary>
		CS_MSG_GAME_RES_END_GAME = 204,
		
		/// <summary>
		/// 请求购买激情氮气
		/// </summary>
		CS_MSG_GAME_REQ_BUY_EMERGENCY_GAS = 205,
		
		/// <summary>
		/// 响应购买激情氮气
		/// </summary>
		CS_MSG_GAME_RES_BUY_EMERGENCY_GAS = 206,
		
		/// <summary>
		/// 请求使用激情氮气
		/// </summary>
		CS_MSG_GAME_REQ_USE_EMERGENCY_GAS = 207,
		
		/// <summary>
		/// 响应使用激情氮气
		/// </summary>
		CS_MSG_GAME_RES_USE_EMERGENCY_GAS = 208,
		
		/// <summary>
		/// 请求获取主线软妹币赛信息
		/// </summary>
		CS_MSG_GAME_REQ_GET_MATCH_INFO = 209,
		
		/// <summary>
		/// 响应获取主线软妹币赛信息
		/// </summary>
		CS_MSG_GAME_RES_GET_MATCH_INFO = 210,
		
		/// <summary>
		/// 请求加入软妹币赛
		/// </summary>
		CS_MSG_GAME_REQ_JOIN_MATCH = 211,
		
		/// <summary>
		/// 响应加入软妹币赛
		/// </summary>
		CS_MSG_GAME_RES_JOIN_MATCH = 212,
		
		/// <summary>
		/// 请求领取软妹币赛奖励
		/// </summary>
		CS_MSG_GAME_REQ_GET_MATCH_AWARD = 213,
		
		/// <summary>
		/// 响应领取软妹币赛奖励
		/// </summary>
		CS_MSG_GAME_RES_GET_MATCH_AWARD = 214,
		
		/// <summary>
		/// 请求举报软妹币赛作弊
		/// </summary>
		CS_MSG_GAME_REQ_REPORT_MATCH_CHEAT = 215,
		
		/// <summary>
		/// 响应举报软妹币赛作弊
		/// </summary>
		CS_MSG_GAME_RES_REPORT_MATCH_CHEAT = 216,
		
		/// <summary>
		/// CS.MSG.GAME.REQ.获取PVP软妹币赛信息
		/// </summary>
		CS_MSG_GAME_REQ_GET_PVP_MATCH_INFO = 217,
		
		/// <summary>
		/// CS.MSG.GAME.RES.获取PVP软妹币赛信息
		/// </summary>
		CS_MSG_GAME_RES_GET_PVP_MATCH_INFO = 218,
		
		/// <summary>
		/// CS.MSG.GAME.REQ.参加PVP软妹币赛
		/// </summary>
		CS_MSG_GAME_REQ_JOIN_PVP_MATCH = 219,
		
		/// <summary>
		/// CS.MSG.GAME.RES.参加PVP软妹币赛
		/// </summary>
		CS_MSG_GAME_RES_JOIN_PVP_MATCH = 220,
		
		/// <summary>
		/// CS.MSG.GAME.REQ.取消匹配PVP软妹币赛
		/// </summary>
		CS_MSG_GAME_REQ_CANCEL_JOIN_PVP_MATCH = 221,
		
		/// <summary>
		/// CS.MSG.GAME.RES.取消匹配PVP软妹币赛
		/// </summary>
		CS_MSG_GAME_RES_CANCEL_JOIN_PVP_MATCH = 222,
		
		/// <summary>
		/// 游戏通知客户端找到合适匹配对象了
		/// </summary>
		CS_MSG_GAME_NTY_PVP_MATCH_READY = 223,
		
		/// <summary>
		/// CS.MSG.GAME.REQ.获取PVP软妹币赛对手信息
		/// </summary>
		CS_MSG_GAME_REQ_GET_PVP_MATCH_RIVAL_INFO = 225,
		
		/// <summary>
		/// CS.MSG.GAME.RES.获取PVP软妹币赛对手信息
		/// </summary>
		CS_MSG_GAME_RES_GET_PVP_MATCH_RIVAL_INFO = 226,
		
		/// <summary>
		/// 游戏服务器通知匹配或挑战超时了
		/// </summary>
		CS_MSG_GAME_NTY_PVP_MATCHING_TIMEOUT = 227,
		
		/// <summary>
		/// CS.MSG.GAME.REQ.获取PVP软妹币赛当前人数信息
		/// </summary>
		CS_MSG_GAME_REQ_GET_MATCH_PLAYER_NUM_INFO = 229,
		
		/// <summary>
		/// CS.MSG.GAME.RES.获取PVP软妹币赛当前人数信息
		/// </summary>
		CS_MSG_GAME_RES_GET_MATCH_PLAYER_NUM_INFO = 230,
		
		/// <summary>
		/// CS.MSG.GAME.REQ.获取关卡信息
		/// </summary>
		CS_MSG_GAME_REQ_GET_STATION_INFO = 231,
		
		/// <summary>
		/// CS.MSG.GAME.RES.获取关卡信息
		/// </summary>
		CS_MSG_GAME_RES_GET_STATION_INFO = 232,
		
		/// <summary>
		/// CS.MSG.GAME.REQ.解锁关卡
		/// </summary>
		CS_MSG_GAME_REQ_UNLOCK_STATION = 233,
		
		/// <summary>
		/// CS.MSG.GAME.RES.解锁关卡
		/// </summary>
		CS_MSG_GAME_RES_UNLOCK_STATION = 234,
		
		/// <summary>
		/// CS.MSG.GAME.REQ.获取脚本配置
		/// </summary>
		CS_MSG_GAME_REQ_GET_STATION_CFG = 235,
		
		/// <summary>
		/// CS.MSG.GAME.RES.获取脚本配置
		/// </summary>
		CS_MSG_GAME_RES_GET_STATION_CFG = 236,
		
		/// <summary>
		/// 请求购买商品
		/// </summary>
		CS_MSG_SHOP_REQ_BUY_COMMODITY = 301,
		
		/// <summary>
		/// 响应购买商品
		/// </summary>
		CS_MSG_SHOP_RES_BUY_COMMODITY = 302,
		
		/// <summary>
		/// 请求充值钻石
		/// </summary>
		CS_MSG_SHOP_REQ_IAPRECHARGE = 303,
		
		/// <summary>
		/// 响应充值钻石
		/// </summary>
		CS_MSG_SHOP_RES_IAPRECHARGE = 304,
		
		/// <summary>
		/// 请求商品折扣信息
		/// </summary>
		CS_MSG_SHOP_REQ_ITEM_CUTOFF_INFO = 305,
		
		/// <summary>
		/// 响应商品折扣信息
		/// </summary>
		CS_MSG_SHOP_RES_ITEM_CUTOFF_INFO = 306,
		
		/// <summary>
		/// 请求使用道具
		/// </summary>
		CS_MSG_ITEM_REQ_USE_ITEM = 351,
		
		/// <summary>
		/// 响应使用道具
		/// </summary>
		CS_MSG_ITEM_RES_USE_ITEM = 352,
		
		/// <summary>
		/// 请求升级武器
		/// </summary>
		CS_MSG_ITEM_REQ_UPGRADE_WEAPON = 353,
		
		/// <summary>
		/// 响应升级武器
		/// </summary>
		CS_MSG_ITEM_RES_UPGRADE_WEAPON = 354,
		
		/// <summary>
		/// 请求获取好友列表
		/// </summary>
		CS_MSG_FRIEND_REQ_GET_FRIEND_LIST = 401,
		
		/// <summary>
		/// 响应获取好友列表
		/// </summary>
		CS_MSG_FRIEND_RES_GET_FRIEND_LIST = 402,
		
		/// <summary>
		/// 请求竞赛信息
		/// </summary>
		CS_MSG_FRIEND_REQ_GET_CHALLENGE_INFO = 403,
		
		/// <summary>
		/// 响应竞赛信息
		/// </summary>
		CS_MSG_FRIEND_RES_GET_CHALLENGE_INFO = 404,
		
		/// <summary>
		/// 请求发送轮胎
		/// </summary>
		CS_MSG_FRIEND_REQ_SEND_TIRE_GIFT = 405,
		
		/// <summary>
		/// 回应发送轮胎
		/// </summary>
		CS_MSG_FRIEND_RES_SEND_TIRE_GIFT = 406,
		
		/// <summary>
		/// 请求邀请码信息
		/// </summary>
		CS_MSG_FRIEND_REQ_GET_INVITATION_INFO = 407,
		
		/// <summary>
		/// 响应邀请码信息
		/// </summary>
		CS_MSG_FRIEND_RES_GET_INVITATION_INFO = 408,
		
		/// <summary>
		/// 请求领取邀请码奖励
		/// </summary>
		CS_MSG_FRIEND_REQ_GET_INVITATION_AWARD = 409,
		
		/// <summary>
		/// 请求领取邀请码奖励
		/// </summary>
		CS_MSG_FRIEND_RES_GET_INVITATION_AWARD = 410,
		
		/// <summary>
		/// 请求清除竞速排行榜上周最好数据
		/// </summary>
		CS_MSG_FRIEND_REQ_CLEAR_LAST_WEEK_RANK = 411,
		
		/// <summary>
		/// 响应清除竞速排行榜上周最好数据
		/// </summary>
		CS_MSG_FRIEND_RES_CLEAR_LAST_WEEK_RANK = 412,
		
		/// <summary>
		/// 请求领取公益基金
		/// </summary>
		CS_MSG_FRIEND_REQ_GET_FUND = 413,
		
		/// <summary>
		/// 响应领取公益基金
		/// </summary>
		CS_MSG_FRIEND_RES_GET_FUND = 414,
		
		/// <summary>
		/// 请求绑定中继服务器信息
		/// </summary>
		CS_MSG_FRIEND_REQ_RELAY_BIND = 415,
		
		/// <summary>
		/// 响应绑定中继服务器信息
		/// </summary>
		CS_MSG_FRIEND_RES_RELAY_BIND = 416,
		
		/// <summary>
		/// 请求绑定中继服务器信息
		/// </summary>
		CS_MSG_FRIEND_REQ_GET_RELAYINFO = 417,
		
		/// <summary>
		/// 响应请求绑定中继服务器信息
		/// </summary>
		CS_MSG_FRIEND_RES_GET_RELAYINFO = 418,
		
		/// <summary>
		/// 请求改造车
		/// </summary>
		CS_MSG_VEHICLE_REQ_REFIT_VEHICLE = 451,
		
		/// <summary>
		/// 响应改造车
		/// </summary>
		CS_MSG_VEHICLE_RES_REFIT_VEHICLE = 452,
		
		/// <summary>
		/// 请求升级车
		/// </summary>
		CS_MSG_VEHICLE_REQ_UPGRADE_VEHICLE = 453,
		
		/// <summary>
		/// 响应升级车
		/// </summary>
		CS_MSG_VEHICLE_RES_UPGRADE_VEHICLE = 454,
		
		/// <summary>
		/// 请求玩家的里程碑信息
		/// </summary>
		CS_MSG_VEHICLE_REQ_ACTIVITY_INFO = 455,
		
		/// <summary>
		/// 响应玩家的里程碑信息
		/// </summary>
		CS_MSG_VEHICLE_RES_ACTIVITY_INFO = 456,
		
		/// <summary>
		/// 请求默认车技能信息
		/// </summary>
		CS_MSG_VEHICLE_REQ_DEFAULT_SKILL_INFO = 457,
		
		/// <summary>
		/// 响应默认车技能信息
		/// </summary>
		CS_MSG_VEHICLE_RES_DEFAULT_SKILL_INFO = 458,
		
		/// <summary>
		/// 请求变身道具配置信息
		/// </summary>
		CS_MSG_VEHICLE_REQ_GET_CHANGE_POWER_CFG = 459,
		
		/// <summary>
		/// 响应变身道具配置信息
		/// </summary>
		CS_MSG_VEHICLE_RES_GET_CHANGE_POWER_CFG = 460,
		
		/// <summary>
		/// 请求变身
		/// </summary>
		CS_MSG_VEHICLE_REQ_CHANGE_POWER = 461,
		
		/// <summary>
		/// 响应变身
		/// </summary>
		CS_MSG_VEHICLE_RES_CHANGE_POWER = 462,
		
		/// <summary>
		/// 请求改造rcar
		/// </summary>
		CS_MSG_VEHICLE_REQ_REFIT_RCAR = 463,
		
		/// <summary>
		/// 响应改造rcar
		/// </summary>
		CS_MSG_VEHICLE_RES_REFIT_RCAR = 464,
		
		/// <summary>
		/// 请求上报打点
		/// </summary>
		CS_MSG_LBS_REQ_SET_PLAYERPOSITION = 501,
		
		/// <summary>
		/// 响应上报打点
		/// </summary>
		CS_MSG_LBS_RES_SET_PLAYERPOSITION = 502,
		
		/// <summary>
		/// 请求删除打点
		/// </summary>
		CS_MSG_LBS_REQ_DEL_PLAYERPOSITION = 503,
		
		/// <summary>
		/// 响应删除打点
		/// </summary>
		CS_MSG_LBS_RES_DEL_PLAYERPOSITION = 504,
		
		/// <summary>
		/// 请求获取附近打点列表信息
		/// </summary>
		CS_MSG_LBS_REQ_GET_NEARPLAYERLIST = 505,
		
		/// <summary>
		/// 响应获取附近打点列表信息
		/// </summary>
		CS_MSG_LBS_RES_GET_NEARPLAYERLIST = 506,
		
		/// <summary>
		/// 请求获取任务列表
		/// </summary>
		CS_MSG_TASK_REQ_GET_TASK_LIST = 551,
		
		/// <summary>
		/// 响应获取任务列表
		/// </summary>
		CS_MSG_TASK_RES_GET_TASK_LIST = 552,
		
		/// <summary>
		/// 请求获取任务奖励
		/// </summary>
		CS_MSG_TASK_REQ_GET_TASK_AWARD = 553,
		
		/// <summary>
		/// 响应获取任务奖励
		/// </summary>
		CS_MSG_TASK_RES_GET_TASK_AWARD = 554,
		
		/// <summary>
		/// 请求连续登录天数及已领取记录
		/// </summary>
		CS_MSG_TASK_REQ_GET_ACC_LOGIN_TASK_INFO = 555,
		
		/// <summary>
		/// 响应连续登录天数及已领取记录
		/// </summary>
		CS_MSG_TASK_RES_GET_ACC_LOGIN_TASK_INFO = 556,
		
		/// <summary>
		/// 请求领取补签奖励或者七日登录签到奖励 发送物品id
		/// </summary>
		CS_MSG_TASK_REQ_GET_CONTINUED_LOGIN_AWARD = 557,
		
		/// <summary>
		/// 响应领取补签奖励或者七日登录签到奖励
		/// </summary>
		CS_MSG_TASK_RES_GET_CONTINUED_LOGIN_AWARD = 558,
		
		/// <summary>
		/// 请求领取补签奖励或者七日登录签到奖励 发送天数
		/// </summary>
		CS_MSG_REQ_GET_CONTINUED_LOGIN_AWARD_IMPL = 559,
		
		/// <summary>
		/// 响应领取补签奖励或者七日登录签到奖励
		/// </summary>
		CS_MSG_RES_GET_CONTINUED_LOGIN_AWARD_IMPL = 560,
		
		/// <summary>
		/// 请求获取队伍挑战赛状态
		/// </summary>
		CS_MSG_MATCH_REQ_MATCH_INFO = 601,
		
		/// <summary>
		/// 响应获取队伍挑战赛状态
		/// </summary>
		CS_MSG_MATCH_RES_MATCH_INFO = 602,
		
		/// <summary>
		/// 请求提交本期队伍挑战赛
		/// </summary>
		CS_MSG_MATCH_REQ_SUBMIT = 603,
		
		/// <summary>
		/// 响应提交本期队伍挑战赛
		/// </summary>
		CS_MSG_MATCH_RES_SUBMIT = 604,
		
		/// <summary>
		/// 请求队伍挑战赛排行榜
		/// </summary>
		CS_MSG_MATCH_REQ_TEAM_RANK_LIST = 605,
		
		/// <summary>
		/// 响应队伍挑战赛排行榜
		/// </summary>
		CS_MSG_MATCH_RES_TEAM_RANK_LIST = 606,
		
		/// <summary>
		/// 请求队伍挑战赛排行榜详情
		/// </summary>
		CS_MSG_MATCH_REQ_TEAM_RANK_DETAILS = 607,
		
		/// <summary>
		/// 响应队伍挑战赛排行榜详情
		/// </summary>
		CS_MSG_MATCH_RES_TEAM_RANK_DETAILS = 608,
		
		/// <summary>
		/// 请求离开本期队伍挑战赛
		/// </summary>
		CS_MSG_MATCH_REQ_CHANGE_TEAM = 609,
		
		/// <summary>
		/// 响应离开本期队伍挑战赛
		/// </summary>
		CS_MSG_MATCH_RES_CHANGE_TEAM = 610,
		
		/// <summary>
		/// 请求队伍挑战赛任务包状态
		/// </summary>
		CS_MSG_MATCH_REQ_TASK_PACKAGES = 611,
		
		/// <summary>
		/// 响应队伍挑战赛任务包状态
		/// </summary>
		CS_MSG_MATCH_RES_TASK_PACKAGES = 612,
		
		/// <summary>
		/// 通知队伍挑战赛任务状态更新
		/// </summary>
		CS_MSG_MATCH_NTY_TASK_STATUS = 613,
		
		/// <summary>
		/// 请求领取队伍挑战赛任务奖励
		/// </summary>
		CS_MSG_MATCH_REQ_TASK_AWARD = 615,
		
		/// <summary>
		/// 响应领取队伍挑战赛任务奖励
		/// </summary>
		CS_MSG_MATCH_RES_TASK_AWARD = 616,
		
		/// <summary>
		/// 请求队伍挑战赛分享
		/// </summary>
		CS_MSG_MATCH_REQ_SHARE = 617,
		
		/// <summary>
		/// 响应队伍挑战赛分享
		/// </summary>
		CS_MSG_MATCH_RES_SHARE = 618,
		
		/// <summary>
		/// 请求获取世界竞速排行榜
		/// </summary>
		CS_MSG_REQ_WORLD_RANKING = 621,
		
		/// <summary>
		/// 响应获取世界竞速排行榜
		/// </summary>
		CS_MSG_RES_WORLD_RANKING = 622,
		
		/// <summary>
		/// CS.MSG_REQ.获取朋友说上周成绩
		/// </summary>
		CS_MSG_REQ_FRIEND_LAST_WORLD_RANK = 623,
		
		/// <summary>
		/// CS.MSG_RES.获取朋友说上周成绩
		/// </summary>
		CS_MSG_RES_FRIEND_LAST_WORLD_RANK = 624,
		
		/// <summary>
		/// CS.MSG_REQ.下订单云平台摩尔
		/// </summary>
		CS_MSG_PAY_REQ_MOL_ORDER = 651,
		
		/// <summary>
		/// CS_MSG_RES:下订单/获取订单状态 返回
		/// </summary>
		CS_MSG_PAY_RES_MOL_ORDER = 652,
		
		/// <summary>
		/// CS.MSG_REQ.下订单云平台通用
		/// </summary>
		CS_MSG_PAY_REQ_ORDER = 653,
		
		/// <summary>
		/// CS.MSG_RES.下订单/获取订单状态返回(云平台通用)
		/// </summary>
		CS_MSG_PAY_RES_ORDER = 654
	}
	
	/// <summary>
	/// Values are implicit: CEGR_GAMEOVER is 0 and CEGR_QUIT is 1. Appending keeps them stable, but
	/// inserting shifts them.
	/// </summary>
	public enum CLIENTENDGAMEREASON
	{
		CEGR_GAMEOVER,
		CEGR_QUIT
	}

	/// <summary>
	/// Members count from 0, so EAPEID_MAX (3) is the number of real events and a valid size for
	/// per-event arrays. It is not itself an event.
	/// </summary>
	public enum AddPowerEventID
	{
		EAPEID_COMBO,
		EAPEID_PICKGOLD,
		EAPEID_DESTROYCAR,
		
		EAPEID_MAX
	}

	/// <summary>
	/// Same layout: three events numbered 0 to 2, and ECPEID_MAX is 3. It only marks the end.
	/// </summary>
	public enum ConsumePowerEventID
	{
		ECPEID_PROTECT,
		ECPEID_NOTFULLUSED,
		ECPEID_FULLUSED,
		
		ECPEID_MAX
	}

	/// <summary>
	/// CPID_IOS is 0 and CPID_ANDROID is 1. CPID_MAX (2) counts them and is not a platform.
	/// </summary>
	public enum CLIENT_PLATFORM_ID
	{
		CPID_IOS,
		CPID_ANDROID,
		
		CPID_MAX
	}

	/// <summary>
	/// Numbering starts at 1, so 0, the default of an unset field, names no grade. B is 1, A is 2
	/// and S is 3, so the values rise in the order listed.
	/// </summary>
	public enum ENMAssessValue
	{
		ENM_ASS_B = 1,
		ENM_ASS_A,
		ENM_ASS_S,
	}

	/// <summary>
	/// EACT_TIRE through EACT_TROPHY are 0 to 4. EACT_MAX is 5 and only marks the end.
	/// </summary>
	public enum ENMAWARDCONTENTTYPE
	{
		EACT_TIRE,   
		EACT_GOLD,   
		EACT_ITEM,   
		EACT_EXP,   
		EACT_TROPHY,   
		EACT_MAX   
	}

	/// <summary>
	/// EBCT_SYSTEM is 0 and EBCT_LOTTERY is 1. EBCT_MAX is 2.
	/// </summary>
	public enum ENMBROADCASTTYPE
	{
		EBCT_SYSTEM,
		EBCT_LOTTERY,
		EBCT_MAX
	}

	public enum ENMBUFFERTYPE
	{
		/// <summary>
		/// EBT_NONE is -1, so the first real buffer, EBT_WINDACCEL, is 0. Every real buffer
		/// therefore fits a 0-based array of EBT_MAX entries. EBT_NONE itself lies outside that
		/// range, so check for it before using a buffer type as an index.
		/// </summary>
		EBT_NONE = -1,
		EBT_WINDACCEL,
		EBT_MINIBOOST,
		EBT_BIGBOOST,
		EBT_MAGNITUDE,
		EBT_ANTICOLLISION,
		EBT_GHOST,
		EBT_DRIFT,
		EBT_SPECIAL_MINIBOOST,
		EBT_LAND_MINIBOOST,
		EBT_CHECK_BOOST,
		EBT_TURBO,
		EBT_SUPER_NITRO,
		EBT_ACCEL_BANDING,
		EBT_OIL,
		EBT_EMERGENT_GAS,
		EBT_MAGNITUDE_GIFT,
		EBT_MASS_ENLARGER,
		EBT_RADAR,
		EBT_SCORE_ENHANCER,
		EBT_EFFICIENT_GAS,
		EBT_EMERGENT_GAS_GIFT,
		EBT_SHIELD,
		EBT_ACCUM_BOOST,
		EBT_ICE_BRIDGE,
		EBT_ENERGY_BOMB,
		EBT_RAND_ITEM_GOLD_BONUS,
		EBT_RAND_ITEM_CHECK_POINT_SCORE_BONUS,
		EBT_RAND_ITEM_MASS_ENLARGER,
		EBT_RAND_ITEM_EXP_BONUS,
		EBT_RAND_ITEM_SUPER_NITRO,
		EBT_RAND_ITEM_EFFICIENT_GAS,
		EBT_RAND_ITEM_RADAR,
		EBT_RAND_ITEM_EMERGENT_GAS,
		EBT_RAND_ITEM_MAGNITUDE,
		EBT_FLY,
		EBT_RAND_ITEM_CAR,
		EBT_RAND_ITEM_RACER,
		EBT_LARGER_TRANS,
		EBT_OILFREE,
		EBT_ITEMTIME_REACHED,
		EBT_EXTRA_GAS_GIFT,
		EBT_SKIP_STAGE,
		EBT_CRAZY_RUSH,
		EBT_NUCLEAR_BOOM,
		EBT_HP_RECOVERY,
		EBT_MISSILE_ATTACK,
		EBT_GAS_BUCKET_ITEM,
		EBT_NITROGEN_ITEM,
		
		/// <summary>
		/// There are 48 buffers counted from 0, so this is 48. Appending a buffer just above it
		/// raises the count. Inserting one in the middle renumbers every later buffer.
		/// </summary>
		EBT_MAX
	}

	/// <summary>
	/// ADT_INT is 0, ADT_UINT 1, ADT_FLOAT 2 and ADT_STRING 3. There is no max marker, so code that
	/// sizes by this enum has to use the member count, 4.
	/// </summary>
	public enum ARGDATATYPE
	{
		ADT_INT,
		ADT_UINT,
		ADT_FLOAT,
		ADT_STRING
	}

	/// <summary>
	/// Values run implicitly from 0 (CLOR_QUIT_GAME) to 4 (CLOR_REFRESH_TOKEN). Inserting a reason
	/// renumbers those after it.
	/// </summary>
	public enum CLIENT_LOGOUT_REASON
	{
		CLOR_QUIT_GAME,
		CLOR_SWITCH_ACCOUNT,
		CLOR_LOGIN_FAILED,
		CLOR_KICKED_BY_SERVER,
		CLOR_REFRESH_TOKEN
	}
}
