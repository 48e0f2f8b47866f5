/*
 * Holds the protocol's shared numbers as compile-time int constants: size and count limits,
 * enumerated codes for modes, items, tasks, payments and flags, the client return codes, and the
 * message ids for requests, responses and notifications. Nothing here runs or holds state. Each
 * member is a public const int, so the compiler copies its value into any code that reads it, and
 * a changed value only reaches code rebuilt against it. Most groups either count up from 0 and end
 * in a _MAX equal to their count, or start with a _MIN sentinel at 0 so that the real values lie
 * strictly between _MIN and _MAX.
 */
using UnityEngine;
//客户端支持的协议数，注意：增加新协议的时候，这个数要跟着变大
namespace Protocol
{
    /// <summary>
    /// Every member is const, and in C# a const is implicitly static, so it is read as
    /// ProtocolMacros.NAME; C# rejects reading a const through an instance. With no methods and no
    /// instance members, an object of this class offers nothing the type name does not.
    /// </summary>
    public class ProtocolMacros
    {
        /// <summary>
        /// One number covers the whole message set below, not each message. Because it is a const,
        /// each assembly keeps the value it was compiled with, so raising it only affects rebuilt
        /// code. Version checks that fail in either direction have their own return codes,
        /// ERR_CLIENT_PROTOCOL_VERSION_TOO_HIGH (5151) and ERR_CLIENT_PROTOCOL_VERSION_TOO_LOW
        /// (5152).
        /// </summary>
        public const int CLIENT_PROTOCOL_VERSION = 136;
        public const int MAX_REASON_LEN = 512;
        /// <summary>
        /// Length caps such as MAX_REASON_LEN and MAX_URL_LEN are bare numbers. The value alone
        /// does not say whether a terminating character counts toward it, so text that stays
        /// strictly below the cap fits either reading.
        /// </summary>
        public const int MAX_URL_LEN = 2048;
        //字符型变量
        public const int MAX_ARG_STRING_LEN = 1024;
        //变长参数列表参数个数
        public const int MAX_ARG_NUM = 10;
        //VIP赠送物品数目
        public const int MAX_VIP_FREE_ITEM_NUM = 5;
        public const int MAX_MONEY_TYPE = 5;
        //数据类型
        public const int ADT_INT = 0;	//整型 只支持 int, signed, long, hyper
        /// <summary>
        /// The four ADT_* tags, 0 to 3, have no closing ADT_MAX, unlike most groups here. A range
        /// check on a tag therefore has to use ADT_STRING + 1 (4) as its bound or list the four
        /// values.
        /// </summary>
        public const int ADT_UINT = 1;	//无符号整型
        public const int ADT_FLOAT = 2;	//单精度浮点数 因为本系统 不到一定不会使用浮点数
        public const int ADT_STRING = 3;	//字符串 对应char 数组 []

        //编码类型
        public const int EL_ZH = 0;	//中文
        /// <summary>
        /// Language codes start at 0 with no gaps, so EL_MAX (2) is both the count and an exclusive
        /// bound: a valid code satisfies 0 &lt;= code &lt; EL_MAX, and a table indexed by language
        /// needs EL_MAX entries. Most 0-based groups below end in a _MAX built the same way. To add
        /// a value, give it the old _MAX and raise _MAX by one.
        /// </summary>
        public const int EL_EN = 1;	//英文
        public const int EL_MAX = 2;
        //货币类型
        public const int MT_GOLD = 0;	//金币
        /// <summary>
        /// Gold is 0 and trophy is 1 here, but the payment list below has EPT_PAY_TROPHY = 1 and
        /// EPT_PAY_GOLD = 2. An MT_* value can't be used as an EPT_PAY_* value without mapping:
        /// MT_GOLD (0) would land on EPT_PAY_MIN and MT_TROPHY (1) on EPT_PAY_TROPHY only by
        /// chance.
        /// </summary>
        public const int MT_TROPHY = 1;	//奖杯
        public const int MT_MAX = 2;
        //////////游戏内公共常量定义//////////

        //一次游戏次数上限
        public const int MAX_GAME_PLAY_NUM = 20;
        //最大的连击数
        public const int MAX_CHA_COMBO = 15;
        //连击的门限值
        public const int COMBOTHRESHOLDNUM = 10;
        //掉落道具表
        public const int MAX_DFMODE_MAP_BLOCK_NUM = 300;
        //一次游戏使用的商品
        public const int MAX_WEAPON_NUM_ONE_GAME = 10;
        public const int MAX_BOSS_NUM_ONE_GAME = 20;
        public const int MAX_MECHA_INFO_NUM = 30;
        public const int MAX_DROP_ITEM_NUM = 20;
        //////////比赛常量//////////
        //参与比赛赛车数量上限
        public const int MAX_MATCH_LIMIT_CAR_NUM = 16;
        //比赛名最大长度
        public const int MAX_MATCH_NAME_LEN = 36;
        //比赛内容描述
        public const int MAX_MATCH_DESC_LEN = 1024;
        //比赛条件描述
        public const int MAX_MATCH_CONDITION_DESC_LEN = 512;
        //比赛奖励物品数量
        public const int MAX_MATCH_AWARD_NUM = 5;
        //比赛奖励排名数量
        public const int MAX_MATCH_AWARD_RANK = 10;
        //比赛数量上限
        public const int MAX_MATCH_NUM = 16;
        /// <summary>
        /// Equals the number of PVPMID_* ids defined further down, 0 to 3.
        /// </summary>
        public const int MAX_PVP_MATCH_NUM = 4;
        public const int MAX_PVP_MATCH_AWARD_NUM = 5;
        //闯关模式全部关卡数
        public const int MAX_STATION_NUM = 100;
        //departDesc  128
        public const int MAX_STATION_DESC_LEN = 128;
        //最大track名字目录长度
        public const int MAX_TRACK_NAME_LEN = 32;
        //每个关卡最大比赛场次
        public const int MAX_STATION_RATE_NUM = 4;
        //每个场次最大奖励数
        public const int MAX_STATION_AWARD_NUM = 6;
        //每个场次最大轨道障碍数
        public const int MAX_STATION_BARRIER_NUM = 3;
        //每个场次最大比赛玩家数量
        public const int MAX_STATION_RACER_NUM = 5;
        //每个闯关关卡条件中最大条件数
        public const int MAX_STATION_COND_NUM = 6;
        //最大条件参数个数(冗余)
        public const int MAX_COND_PARAM_NUM = 100;
        //游戏模式对应的参数最大配置条数
        public const int MAX_MATCH_COND_MODE_CFG_NUM = 64;



        //游戏模式 

        //最小值 开始
        public const int GM_MIN = 0;
        //无限模式
        public const int GM_ENDLESS = 1;
        //好友PK
        public const int GM_FRIEND_CHALLENGE = 2;
        /// <summary>
        /// All modes lie between the sentinels GM_MIN (0) and GM_MAX (8). A mode id is one of the
        /// named modes only when GM_MIN &lt; id &lt; GM_MAX, that is 1 to 7. Zero is the lower
        /// sentinel, not a mode, so a zero-initialized mode field names no mode.
        /// </summary>
        public const int GM_TAKEN_FRIEND_CHALLENGE = 3;
        //新手关卡
        public const int GM_ROOKIE_TUTORIAL = 4;
        //连击模式
        public const int GM_COMBO = 5;
        //DF模式 没办法只能挂靠在CMD下
        public const int GM_DF = 6;
        //闯关模式
        public const int GM_STATION = 7;
        //最大值
        public const int GM_MAX = 8;

        //游戏进度类型
        public const int GP_NORMAL = 0;
        /// <summary>
        /// Progress types are a separate list from the GM_* modes even where names match: GP_COMBO
        /// is 1 while GM_COMBO is 5, and GP_DF is 2 while GM_DF is 6. A mode id can't be stored
        /// where a progress type is expected.
        /// </summary>
        public const int GP_COMBO = 1;
        public const int GP_DF = 2;
        public const int GP_CONDITION = 3;//条件赛
        public const int GP_MAX = 4;
        //奖品接收状态
        public const int MAS_NO_AWARD = 0;
        /// <summary>
        /// Three states, 0 to 2, with no _MAX member. MAS_NO_AWARD is 0, so a zero-initialized
        /// award state reads as having no award.
        /// </summary>
        public const int MAS_CAN_TAKE_AWARD = 1;
        public const int MAS_ALREADY_TAKEN = 2;

        //天梯赛id
        public const int FMID_NONE = 0;
        public const int FMID_BRONZE_LEAGUE = 1;
        public const int FMID_SILVER_LEAGUE = 2;
        public const int FMID_GOLD_LEAGUE = 3;
        public const int FMID_MAX = 4;
        /// <summary>
        /// 255 lies outside the run bounded by FMID_MAX (4). A range test id &lt; FMID_MAX rejects
        /// it, and it can't index an array sized FMID_MAX, so code that accepts it has to compare
        /// against FMID_PVP_MATCH by value.
        /// </summary>
        public const int FMID_PVP_MATCH = 255;
        //额外PK赛事id
        public const int EAPEID_COMBO = 0;
        /// <summary>
        /// There is no NONE entry. EAPEID_COMBO is 0, so a zero default already names the combo
        /// event rather than meaning no event.
        /// </summary>
        public const int EAPEID_PICKGOLD = 1;
        public const int EAPEID_DESTROYCAR = 2;
        public const int EAPEID_MAX = 3;
        //条件赛保护标志
        public const int ECPEID_PROTECT = 0;
        /// <summary>
        /// ECPEID_PROTECT is 0, so an unset protection flag reads as the protect state, not as
        /// either usage state.
        /// </summary>
        public const int ECPEID_NOTFULLUSED = 1;
        public const int ECPEID_FULLUSED = 2;
        public const int ECPEID_MAX = 3;
        //pvpmid_t
        public const int PVPMID_GOLD_NORMAL = 0;
        /// <summary>
        /// The four ids are laid out as two currencies times two tiers. Even values are NORMAL and
        /// odd ones ADVANCED, and 0 to 1 are gold while 2 to 3 are trophy. So id / 2 gives the
        /// currency half (0 or 1, matching MT_GOLD and MT_TROPHY) and id % 2 the tier. Example:
        /// PVPMID_TROPHY_ADVANCED = 3 gives 3 / 2 = 1 and 3 % 2 = 1.
        /// </summary>
        public const int PVPMID_GOLD_ADVANCED = 1;
        public const int PVPMID_TROPHY_NORMAL = 2;
        public const int PVPMID_TROPHY_ADVANCED = 3;

        //闯关模式条件类型 station limit type
        public const int ESLT_LIMITTIME_MILAGE = 0;//limit time mode u can reach迁跃涂莆锝
        public const int ESLT_LIMITTIME_ACCUCOMBO = 1;//limit time mode u can accumulate inui3
        public const int ESLT_LIMITTIME_SCORE = 2;//limit time mode u can accumulate score
        public const int ESLT_LIMITTIME_GEM = 3;//limit time mode u can collect wu e涂莆锝
        /// <summary>
        /// ESLT_* values share small numbers with the ECPT_* list below but not their meaning: 4 is
        /// ESLT_LIMITMILAGE_DESTROY here and ECPT_DESTROYNUM there. A bare number only means
        /// something together with the group it came from.
        /// </summary>
        public const int ESLT_LIMITMILAGE_DESTROY = 4;//limit mlg mode u must destroy npc
        public const int ESLT_FASTBURN_MILAGE = 5;//fast bunring and reach target milage within limitime
        public const int ESLT_LIMITMILAGE_CONTCOMBO = 6;//reach target milage and no destroy once(only continuous combo is avaliable)
        public const int ESLT_CPSPEED_MILAGE = 7;//pass check point with certain speed
        public const int ESLT_LIMITMILAGE_NITRO = 8;//reach target milage and don't use nitro
        public const int ESLT_LIMITMILAGE_BARRIER = 9;//limit mlg mode u mustn't destroy npc
        public const int ESLT_LIMITHP_MILAGE = 10;//reach target milage and hp be limit
        public const int ESLT_DF_MODE = 11;//DF Mode
        public const int ESLT_DF_BOSSMODE = 12;//DFBoss Mode
        /// <summary>
        /// ESLT_DF_MODE (11) and ESLT_DF_BOSSMODE (12) are the last two entries, so with ESLT_MAX
        /// at 13 an ESLT value of 11 or more is one of the DF pair. A type appended at 13 would
        /// break that rule.
        /// </summary>
        public const int ESLT_MAX = 13;

        //闯关模式条件类型 conditon get type
        public const int ECPT_MILAGE = 0;
        /// <summary>
        /// There is no ECPT_NONE. ECPT_MILAGE is 0, so a zero-initialized condition type names
        /// mileage, not an empty condition.
        /// </summary>
        public const int ECPT_ACCUCOMBO = 1;
        public const int ECPT_SCORE = 2;
        public const int ECPT_GEMNUM = 3;
        public const int ECPT_DESTROYNUM = 4;
        public const int ECPT_CONTCOMBO = 5;
        public const int ECPT_NITRONUM = 6;
        public const int ECPT_BARRIERNUM = 7;
        public const int ECPT_GOLDNUM = 8;
        public const int ECPT_RUNTIME = 9;//ecpt.runtime
        public const int ECPT_FUEL = 10;//ecpt.fuelneed
        public const int ECPT_CPSPEED = 11;//ecpt_cpspeed
        public const int ECPT_LOWSPEEDTIME = 12;//hit car and low speed time
        //df road info started
        public const int ECPT_DF_DESTROYBCAR = 13;//ecpt_df_destroybcar
        public const int ECPT_DF_AVOIDMISSILE = 14;//ecpt_df_avoidmissile
        public const int ECPT_DF_HITNUM = 15;//ecpt_df_hitnum
        public const int ECPT_DF_USENUCLEAR = 16;//誡lect_df_killallcar
        public const int ECPT_DF_FULLHPTIME = 17;//ecpt_df_fullhptime
        public const int ECPT_DF_AVOIDLASER = 18;//ecpt_df_avoidlaser
        public const int ECPT_DF_AVOIDCANNON = 19;//ecpt_df_avoidcannon
        public const int ECPT_DF_DESTROYOIL = 20;//ecpt_df_destroyoil
        public const int ECPT_DF_DESTROYARMY = 21;//ecpt_df_destroyarmy
        public const int ECPT_DF_AVOIDOIL = 22;//ecpt_df_avoidoil
        public const int ECPT_DF_AVOIDARMY = 23;//ecpt_df_avoidarmy
        public const int ECPT_DF_AVOIDFIRE = 24;//ecpt_df_avoidfire
        public const int ECPT_DF_AVOIDFIST = 25;//ecpt_df_avoidfist
        //df road info ended
        public const int ECPT_HP = 26;
        public const int ECPT_BOSSHP = 27;
        /// <summary>
        /// The block between the start and end markers above runs 13 to 25. ECPT_DF_HITBYCAR
        /// carries the DF prefix but is 28, outside that block, so a test 13 &lt;= x &lt;= 25 does
        /// not catch every ECPT_DF_* value. ECPT_HP (26) and ECPT_BOSSHP (27) sit between the block
        /// and this one.
        /// </summary>
        public const int ECPT_DF_HITBYCAR = 28;//ecpt_df_hitbycar
        /// <summary>
        /// The count of condition types, 0 to 28. MAX_STATION_COND_NUM (6) is a separate, much
        /// smaller cap and is not tied to this value.
        /// </summary>
        public const int ECPT_MAX = 29;

        //关卡目标比较类型
        public const int EPRT_LESS_EQUAL = 0;
        /// <summary>
        /// Two comparison kinds, 0 and 1, counted by EPRT_MAX (2). No strict less-than or
        /// greater-than is named in this group.
        /// </summary>
        public const int EPRT_GREATER_EQUAL = 1;
        public const int EPRT_MAX = 2;

        //关卡目标组合类型
        public const int ECJT_LOGIC_AND = 0;
        /// <summary>
        /// ECJT_LOGIC_AND is 0, so a zero-initialized join type equals ECJT_LOGIC_AND.
        /// </summary>
        public const int ECJT_LOGIC_OR = 1;
        public const int ECJT_MAX = 2;

        //关卡失败按钮功能类型
        public const int EFB_BUTTON_NONE = 0;
        /// <summary>
        /// EFB_BUTTON_NONE (0) is a real member that EFB_BUTTON_MAX (3) counts. Unlike the _MIN
        /// sentinels elsewhere, it is part of the count, so an array sized by EFB_BUTTON_MAX has a
        /// slot for the no-button case.
        /// </summary>
        public const int EFB_BUTTON_GARAGE = 1;
        public const int EFB_BUTTON_WEAPON = 2;
        public const int EFB_BUTTON_MAX = 3;
        /// <summary>
        /// The EET_* event types start a new list at 0 right after EFB_BUTTON_MAX and have no _MAX
        /// member. Four values, 0 to 3.
        /// </summary>
        public const int EET_COMBO_ADDSCORE = 0;	//连击事件 连击时加分数
        public const int EET_ANGER_BAR = 1;	//愤怒值变化
        public const int EET_RANDOM_TILE = 2;	//随机地图
        public const int EET_REFRESH_NPC = 3;	//刷NPC数量

        //关卡毫秒宝箱结算项类型
        public const int EGRST_SCORE = 0;
        public const int EGRST_MILAGE = 1;
        public const int EGRST_TOTAL_CHA_COUNT = 2;
        public const int EGRST_MAX_COMBO = 3;
        public const int EGRST_COIN_NUM = 4;
        public const int EGRST_MAX = 5;

        //////////道具定义/////////
        //道具数据结构体定义
        public const int MAXITEMNUMPERPLAYER = 200;	//每个玩家最大能够持有的道具数目
        /// <summary>
        /// MAX_GAME_ITEM_NUM (50) is a cap of its own, separate from EBT_MAX (48), and is not the
        /// count of item types.
        /// </summary>
        public const int MAX_GAME_ITEM_NUM = 50;	//游戏道具数量
        public const int MAX_WEAPON_LEVEL = 200;	//武器最大允许的升级级数
        public const int MAX_WEAPON_NUM = 50;	//武器数目
        //对于本游戏，道具的概念等同于“商品”的概念
        //交易系统道具标识列表定义
        public const int EVTID_TIRE = 10000000;	//体力
        /// <summary>
        /// The EVTID_* ids form one block starting at 10000000, far above the EBT_* item types (-1
        /// to 47) and every other small code here, so the two kinds of id can't collide.
        /// Subtracting EVTID_TIRE gives an offset from 0 to 10.
        /// </summary>
        public const int EVTID_GOLD = 10000001;	//金币
        public const int EVTID_ITEM_PACK = 10000002;	//道具包
        public const int EVTID_EXP = 10000003;	//经验
        public const int EVTID_TROPHY = 10000004;	//奖杯
        public const int EVTID_VIP = 10000005;
        public const int EVTID_HONOR = 10000006;	//荣耀
        public const int EVTID_LUCK_POINT = 10000007;
        public const int EVTID_FRIEND_RELAY = 10000008;//好友接力
        public const int EVTID_STATION_KEY = 10000009;
        public const int EVTID_ENERGY = 10000010;//运量
        /// <summary>
        /// One past EVTID_ENERGY, so EVTID_MAX - EVTID_TIRE = 11 is the number of ids. A new id
        /// takes 10000011 and moves EVTID_MAX to 10000012, which keeps that difference equal to the
        /// count.
        /// </summary>
        public const int EVTID_MAX = 10000011;

        //物品提示类型
        public const int EIDBT_MIN = 0;
        /// <summary>
        /// EIDBT_MIN (0) and EIDBT_MAX (4) are bounds, not hint types. The real hint types are 1 to
        /// 3, so a zero-initialized hint type names none of them.
        /// </summary>
        public const int EIDBT_GENERALQUANTITY = 1;
        public const int EIDBT_DEADLINEQUANTITY = 2;
        public const int EIDBT_PERIOD = 3;
        public const int EIDBT_MAX = 4;

        //支付方式
        public const int EPT_PAY_MIN = 0;
        /// <summary>
        /// Payment methods use the MIN/MAX bracket, so 0 is not a method and the only valid ones
        /// are 1 and 2. Compare the currency list above, where gold is 0.
        /// </summary>
        public const int EPT_PAY_TROPHY = 1;	//Trophy
        public const int EPT_PAY_GOLD = 2;	//Gold
        public const int EPT_PAY_MAX = 3;


        //效果提示类型
        public const int EACT_TIRE = 0;	//返回体力值
        /// <summary>
        /// For these five kinds the effect code equals the EVTID offset: EVTID_GOLD - EVTID_TIRE =
        /// 1 = EACT_GOLD. The same holds for tire (0), item pack and item (2), exp (3) and trophy
        /// (4). The match does not extend to EVTID_VIP and later, which have no EACT_* value.
        /// </summary>
        public const int EACT_GOLD = 1;	//返回金币
        public const int EACT_ITEM = 2;	//返回道具列表
        public const int EACT_EXP = 3;	//返回经验
        public const int EACT_TROPHY = 4;	//返回奖杯
        public const int EACT_MAX = 5;

        //道具类型
        public const int EBT_NONE = -1;	//非法道具
        /// <summary>
        /// EBT_NONE above is the only negative item type. At -1 it can't index an array sized
        /// EBT_MAX, and it fails a 0 &lt;= type &lt; EBT_MAX test. The valid types run from this 0
        /// to 47.
        /// </summary>
        public const int EBT_WINDACCEL = 0;	//风力加速Accumulate Boost
        public const int EBT_MINIBOOST = 1;	//迷你喷射
        public const int EBT_BIGBOOST = 2;	//大型喷射
        public const int EBT_MAGNITUDE = 3;	//超级磁力
        public const int EBT_ANTICOLLISION = 4;	//防碰撞
        public const int EBT_GHOST = 5;	//隐身
        public const int EBT_DRIFT = 6;	//漂移
        public const int EBT_SPECIAL_MINIBOOST = 7;	//特技喷射
        public const int EBT_LAND_MINIBOOST = 8;	//陆地喷射
        public const int EBT_CHECK_BOOST = 9;	//过桩加速
        public const int EBT_TURBO = 10;//引擎过热
        public const int EBT_SUPER_NITRO = 11;//超级氮气
        public const int EBT_ACCEL_BANDING = 12;//    警示带
        public const int EBT_OIL = 13;//石油
        public const int EBT_EMERGENT_GAS = 14;//紧急汽油
        public const int EBT_MAGNITUDE_GIFT = 15;//磁力手表，拾取金币自动的
        public const int EBT_MASS_ENLARGER = 16;//质量巨兽急速形态–飞天猪
        public const int EBT_RADAR = 17;//莑达
        public const int EBT_SCORE_ENHANCER = 18;//得分加倍，获得金coin加倍
        public const int EBT_EFFICIENT_GAS = 19;//高效汽油
        public const int EBT_EMERGENT_GAS_GIFT = 20;//紧急汽油王冠 10%的油
        public const int EBT_SHIELD = 21;//护盾

        public const int EBT_ACCUM_BOOST = 22; //电池Accumulate Boost Time

        public const int EBT_ICE_BRIDGE = 23;//冰桥
        public const int EBT_ENERGY_BOMB = 24;//能量炸弹

        //随机道具
        public const int EBT_RAND_ITEM_GOLD_BONUS = 25;//精确到随机道具
        /// <summary>
        /// The EBT_RAND_ITEM_* run 25 to 33 repeats effects that also have a plain type, for
        /// example EBT_SUPER_NITRO is 11 and EBT_RAND_ITEM_SUPER_NITRO is 29. The random variant is
        /// a distinct value, so a match on one does not match the other.
        /// </summary>
        public const int EBT_RAND_ITEM_CHECK_POINT_SCORE_BONUS = 26;//过桩加分
        public const int EBT_RAND_ITEM_MASS_ENLARGER = 27;//随机幸运质量巨兽
        public const int EBT_RAND_ITEM_EXP_BONUS = 28;//随机探索经验加成
        public const int EBT_RAND_ITEM_SUPER_NITRO = 29;//随机超级氮气
        public const int EBT_RAND_ITEM_EFFICIENT_GAS = 30;//高效汽油
        public const int EBT_RAND_ITEM_RADAR = 31;//雷达
        public const int EBT_RAND_ITEM_EMERGENT_GAS = 32;//紧急汽油
        public const int EBT_RAND_ITEM_MAGNITUDE = 33;//超级致命

        public const int EBT_FLY = 34;//飞行装置
        /// <summary>
        /// EBT_RAND_ITEM_CAR (35) and EBT_RAND_ITEM_RACER (36) sit after EBT_FLY, outside the 25 to
        /// 33 run, so a range test over that run misses them.
        /// </summary>
        public const int EBT_RAND_ITEM_CAR = 35;//随机道具坦克
        public const int EBT_RAND_ITEM_RACER = 36;//随机道具选手

        public const int EBT_LARGER_TRANS = 37;//大交通工具（红车）变身道具
        public const int EBT_OILFREE = 38;//离地行驶（磁悬浮车辆）

        public const int EBT_ITEMTIME_REACHED = 39;

        public const int EBT_EXTRA_GAS_GIFT = 40;//颜色盒子给的油

        //商品DF重构新增道具从41～50
        public const int EBT_SKIP_STAGE = 41;//跳关道具
        /// <summary>
        /// Only 41 to 47 are assigned from the range named above, and EBT_MAX follows the last
        /// assigned value, 47.
        /// </summary>
        public const int EBT_CRAZY_RUSH = 42;//限时疯狂
        public const int EBT_NUCLEAR_BOOM = 43;//核爆
        public const int EBT_HP_RECOVERY = 44;//恢复HP道具
        public const int EBT_MISSILE_ATTACK = 45;//导弹攻击
        public const int EBT_GAS_BUCKET_ITEM = 46;//加油桶道具
        public const int EBT_NITROGEN_ITEM = 47;//氮气道具(和氮气类似，航天官方异能名字:信号干扰)


        /// <summary>
        /// One past EBT_NITROGEN_ITEM (47) and the count of types 0 to 47. A new item type takes 48
        /// and EBT_MAX becomes 49. Otherwise arrays sized by EBT_MAX and checks of type &lt;
        /// EBT_MAX would leave the new value out.
        /// </summary>
        public const int EBT_MAX = 48;




        ////////////////玩家相关的常量//////////
        //ID最大长度
        public const int MAX_PLAYER_ID_LEN = 64;
        //玩家名最大长度
        public const int MAX_PLAYER_NAME_LEN = 128;
        public const int MAX_PLAYER_POTRAIT_URL_LEN = 512;
        //金币炫耀
        public const int MAX_PLAYER_GOLDBUYUNLOCKINFO_LEN = 100;

        //隐私状态标识字节数
        public const int MAX_PLAYER_PRIVACY_FLAG_SIZE = 2;
        //玩家记录条数，加上累计的，共8个
        public const int MAX_PLAYER_MATCH_RECORD_NUM = 8;
        //道具设定标识字节数
        public const int MAX_PLAYER_OPTION_FLAG_SIZE = 2;

        //玩家达到最高等级
        public const int MAX_PLAYER_LEVEL = 100;
        //玩家升级赠送的物品
        public const int MAX_LEVEL_UP_AWARD_NUM = 5;
        public const int MAX_MATCH_PLAYER_NUM = 100;

        //客户端登陆的平台ID
        public const int CPID_IOS = 0;	//IOS
        /// <summary>
        /// CPID_IOS is 0 and there is no unknown value, so a zero-initialized platform field
        /// already names a platform.
        /// </summary>
        public const int CPID_ANDROID = 1;	//Android系统
        public const int CPID_MAX = 2;


        //断言开头
        public const int PIDT_MIN = 0;
        public const int PIDT_WEIXIN = 1;	//微信
        public const int PIDT_QQ = 2;	//QQ
        public const int PIDT_CID = 3;	//CID
        /// <summary>
        /// The id types jump from 3 to 8, and 4 to 7 have no name. A check of PIDT_MIN &lt; id &lt;
        /// PIDT_MAX (9) therefore also lets 4 to 7 through, and a table sized PIDT_MAX has four
        /// slots with no named id.
        /// </summary>
        public const int PIDT_FB = 8;	//FB
        public const int PIDT_MAX = 9;	//断言结尾

        //玩家性别
        public const int GENDER_UNKNOWN = 0;	//未知
        /// <summary>
        /// GENDER_UNKNOWN is 0, so an unset field reads as unknown. GENDER_MAX (3) counts the
        /// unknown value along with the other two.
        /// </summary>
        public const int MALE = 1;	//男性
        public const int FEMALE = 2;	//女性
        public const int GENDER_MAX = 3;	//最大值

        //玩家能否被挑战
        public const int PPFI_CAN_NOT_BE_CHALLENGED = 0;
        public const int PPFI_CAN_NOT_RECV_PASS = 1;
        public const int PPFI_MAX = 2;

        //玩家联赛类型id
        public const int PAL_NONE = 0;
        /// <summary>
        /// League numbers match the FMID_* ids: bronze 1, silver 2, gold 3 in both lists, with 0
        /// for none and a _MAX of 4. The EFLWR_* crowns below use the reverse order.
        /// </summary>
        public const int PAL_BRONZE = 1;	//铜牌 
        public const int PAL_SILVER = 2;	//银牌
        public const int PAL_GOLD = 3;	//金牌
        public const int PAL_MAX = 4;

        //玩家属性类型
        public const int PAT_SINGLE_GAME_COUNT = 0;	//累计游戏次数
        public const int PAT_MAX_CHA_COMBO = 1;	//最大连击次数
        public const int PAT_ACC_CHA_COUNT = 2;	//累计连击数
        public const int PAT_MAX_PASS_CHECK_POINT_NUM = 3;	//最高通过道具数
        public const int PAT_MAX_SINGLE_GAME_SCORE = 4;	//单次游戏最高分
        public const int PAT_ACC_N2O_DESTROY_NUM = 5;	//累计摧毁油桶数量
        public const int PAT_ACC_SHOOT_CAR_NUM = 6;	//累计摧毁车辆数量
        public const int PAT_MAX_FRIEND_NUM = 7;	//最大好友数量
        public const int PAT_ACC_DESTROY_HELICOPTER_NUM = 8;	//累计摧毁直升机
        public const int PAT_MAX_LEVEL = 9;	//最高等级
        public const int PAT_ACC_COLLECTED_GOLD_NUM = 10; //收集金币
        public const int PAT_ACC_SEND_TIRE_GIFT_NUM = 11; //累计发送体力数目
        public const int PAT_ACC_RECV_TIRE_GIFT_NUM = 12; //累计领取体力数目
        /// <summary>
        /// PAT_MAX counts the attributes 0 to 12. Names such as PAT_MAX_CHA_COMBO and PAT_MAX_LEVEL
        /// are attributes that start with PAT_MAX_, not bounds, so only PAT_MAX itself is the
        /// count.
        /// </summary>
        public const int PAT_MAX = 13;
        //玩家属性标识
        public const int POF_TMP = 0;	//临时属性
        public const int POF_MAX = 1;

        //Racer
        public const int MAX_RACER_NUM = 10;		//选手数
        public const int MAX_RACER_DFSKILL_NUM = 50;	//DF百分百技能个数
        public const int MAX_RACER_SKILL_TYPE_NUM = 100;	//最大技能种类
        /// <summary>
        /// Racer levels cap at 150, apart from MAX_PLAYER_LEVEL (100); the two level caps are
        /// independent constants.
        /// </summary>
        public const int MAX_RACER_LEVEL = 150;	//选手最大等级
        public const int MAX_RACER_SKILL_LEVEL = 20;	//选手技能最大等级
        //////////////////玩家选手技能相关的常量//////////
        public const int ERST_SHOOT_BONUS_SCORE_RATIO = 0;//击杀加成
        /// <summary>
        /// Skill types 0 to 12 with ERST_MAX (13) as the count. ERST_SHOOT_BONUS_SCORE_RATIO is 0,
        /// so a zero-initialized skill type names it rather than no skill.
        /// </summary>
        public const int ERST_SUPER_JET_EXTRA_TIME = 1;//超级喷射拖延
        public const int ERST_MAGNET_EXTRA_TIME = 2;//超级磁力/磁力拖延
        public const int ERST_ENERGY_BOMB_BONUS_SCORE_RATIO = 3;//能量炸弹加成
        public const int ERST_INVISIBLE_EXTRA_TIME = 4;//隐身拖延
        public const int ERST_SCORE_BONUS_RATIO = 5;//分数加成
        public const int ERST_EXP_BONUS_RATIO = 6;//探索值加成比率
        public const int ERST_EXTRA_GAS = 7;//油量额外赠送
        public const int ERST_MAGNET = 8;//物品吸附
        public const int ERST_MASS_BOOST_RATIO = 9;//喷射加成
        public const int ERST_GOLD_BONUS_RATIO = 10;//金币加成提升
        public const int ERST_CHECKPOINT_ADDEXTRAGAS_RATIO = 11;//过桩奖励额外的油量
        public const int ERST_FLY = 12;//飞行装置不超过1.5米，也就是飞行拖延
        /// <summary>
        /// The count of ERST_* values. MAX_RACER_SKILL_TYPE_NUM (100) is a separate, larger cap and
        /// does not change when a type is added here.
        /// </summary>
        public const int ERST_MAX = 13;
        //DF模式道具类型
        public const int ERDF_NONE = 0;	//没有道具，空白地块
        /// <summary>
        /// Because ERDF_NONE is 0, a zero-filled array of map blocks reads as all blank, and
        /// ERDF_MAX (6) counts that blank kind too.
        /// </summary>
        public const int ERDF_INCREASE_WEIGHT = 1;	//重压增加重量
        public const int ERDF_REFILL_GAS = 2;	//加汽油
        public const int ERDF_BOSS_INCREASE_HP = 3;	//boss增加hp血
        public const int ERDF_GOLD_EXTRA_RATIO = 4;	//金币额外产出比例
        public const int ERDF_FLY = 5;
        public const int ERDF_MAX = 6;
        //Friend
        public const int MAX_FRIEND_NUM = 1000;	//每个玩家最大好友数
        public const int MAX_FRIEND_INVITATION_LEVEL = 40;//每个玩家可拉好友的等级上限

        //好友挑战信息类型Friend challenge info
        public const int FCIT_CHALLENGE = 0;	//好友挑战
        public const int FCIT_CHALLENGED = 1;	//好友挑战记录
        public const int FCIT_RESULT = 2;	//挑战状态

        //好友同学接力
        public const int FFS_CAN_NOT_TAKE = 0;
        /// <summary>
        /// The five relay states 0 to 4 are not ordered by meaning: the two friend-not-logged-in
        /// states are 2 and 4, with ERR-free state 3 between them. Compare by exact value rather
        /// than by range.
        /// </summary>
        public const int FFS_CAN_TAKE = 1;
        public const int FFS_FRIEND_NOT_LOGIN_TODAY_CAN_SEND_TIPS = 2;
        public const int FFS_ALREADY_TAKEN_TODAY = 3;
        public const int FFS_FRIEND_NOT_LOGIN_TODAY_CAN_NOT_SEND_TIPS = 4;

        public const int EFLWR_NONE = 0;
        /// <summary>
        /// Crowns run gold 1, silver 2, bronze 3, the reverse of PAL_* and FMID_*, where bronze is
        /// 1 and gold 3. A league number and a crown number for the same metal differ except for
        /// silver (2).
        /// </summary>
        public const int EFLWR_GOLD_CROWN = 1;    //连击王冠
        public const int EFLWR_SILVER_CROWN = 2;
        public const int EFLWR_BRONZE_CROWN = 3;


        //排行榜类型
        public const int ELT_NORMAL = 0;	//常规
        /// <summary>
        /// ELT_NORMAL is 0, so a zero-initialized board type is the normal board. ELT_MAX (2)
        /// counts both.
        /// </summary>
        public const int ELT_DF = 1;	//DF
        public const int ELT_MAX = 2;




        ///////////////////系统公共的常量
        //一次请求拉取的物品数
        public const int MAX_THING_NUM = 1000;
        //一次能够返回的最大商品数
        public const int MAX_COMMODITY_NUM = 200;
        //国家名字最大长度
        public const int MAX_COUNTRY_NAME_LEN = 8;
        //一次返回的最大国家数据
        public const int MAX_COUNTRY_NUM = 16;
        //系统消息最大长度
        public const int MAX_SYSTEM_MSG_LEN = 1024;

        public const int MAX_STRINGER_MSG_LEN = 1024;


        //邮箱附件物品最大赠送数
        public const int MAX_MAIL_ATTACH_AWARD_NUM = 5;

        public const int MAX_MAIL_BATCH_ATTACH_AWARD_NUM = 200;
        //一个玩家最大的邮件数量提示
        public const int MAX_PLAYER_MAIL_NUM = 50;

        //任务名的最大长度
        public const int MAX_TASK_TITLE_LEN = 64;

        //任务描述长度
        public const int MAX_TASK_DESC_LEN = 1024;

        //任务奖品物品数量
        public const int MAX_TASK_AWARD_NUM = 5;

        //任务的最大数量
        public const int MAX_PLAYER_TASK_IN_LIST_NUM = 19;



        //最大系统广播长度
        public const int MAX_SYSTEM_BROADCAST_LEN = 2048;



        //幸运转盘的类型
        public const int MAX_LOTTERY_TYPE_NUM = 3;

        //显式奖励列表
        public const int MAX_LOTTERY_DISPLAYER_AWARD_NUM = 20;

        //每个幸运转盘对应的抽奖信息描述
        public const int MAX_LOTTERY_DRAW_INFO_NUM = 3;

        //幸运转盘的标题
        public const int MAX_LOTTERY_TYPE_TITLE_LEN = 64;



        //Server地址的最大长度
        public const int MAX_IP_ADDR_ARRAY_LEN = 64;


        public const int MAX_NETWORK_TYPE_NUM = 3;

        //拉取的最大世界数量
        public const int MAX_WORLD_NUM = 16;

        //每个世界最大的域名数量
        public const int MAX_WORLD_DOMAIN_NUM = 16;

        //域名长度
        public const int MAX_WORLD_DOMAIN_URL_LENGTH = 1024;



        //飘窗最大文本长度
        public const int MAX_FLAYERAD_CONTENT_LEN = 2048;
        //飘窗标题
        public const int MAX_FLAYERAD_TITLE_LEN = 128;
        //最大飘窗数量
        public const int MAX_FLAYERAD_NUM = 10;

        public const int MAX_ICON_CONTENT_TYPES = 5;	//图标展示的类型数



        //活动名字的最大长度
        public const int MAX_ACTIVITY_QUALIFY_STRING_LEN = 128;








        ////////体能相关变量定义///////
        //体能的最大值
        public const int MAX_ENERGY_VALUE = 100;


        //排行榜一页的大小
        public const int MAX_WRBOARD_PAGE_SIZE = 30;

        //协议返回码
        //客户端请求错误
        public const int ERR_CLIENT_NOT_ENOUGH_TIRE = 5001;  //体力不够，无法进行游戏
        /// <summary>
        /// Client return codes rise by one from 5001 to 5074, skip 5075 to 5077, and continue from
        /// 5078 to 5162. A second block runs 5500 to 5506, and ERR_GAME_MATCH_EXPIRED is 15010. A
        /// new code needs a value not already listed: two names with one value can't be told apart
        /// by the receiver, and a C# switch with both as cases does not compile.
        /// </summary>
        public const int ERR_CLIENT_NO_SPECIFIC_RACER = 5002;  //检测到没有指定ID的Racer，无法制定Footer
        public const int ERR_CLIENT_NO_SPECIFIC_VEHICLE = 5003;  //检测到没有指定ID的Vehicle，无法制定Footer
        public const int ERR_CLIENT_GAME_NOT_STARTED = 5004;  //游戏未指定成功，移动进度失败
        public const int ERR_CLIENT_INVALID_GAME_ITEM = 5005;  //非法的游戏道具
        public const int ERR_CLIENT_ALREADY_CHALLENGE_THIS_FRIEND = 5006;  //已经向好友发出过挑战了
        public const int ERR_CLIENT_BEGIN_CHALLENGED_BY_THIS_FRIEND = 5007;  //收到自己的好友2的挑战，不允许再次发起挑战
        public const int ERR_CLIENT_NOT_CHALLENGED_BY_THIS_FRIEND = 5008;  //发送回复消息时发现自己没有被此好友挑战过
        public const int ERR_CLIENT_TARGET_PLAYER_NOT_FRIEND = 5009;  //发送消息时目标玩家不是自己的好友
        public const int ERR_CLIENT_NOT_CHALLENGE_THIS_FRIEND = 5010;  //自己没有向对方下过挑战，无法接受挑战结果
        public const int ERR_CLIENT_MAX_REFIT_LEVEL_REACHED = 5011;  //达到最高软改等级
        public const int ERR_CLIENT_GOLD_NOT_ENOUGH = 5012;  //金币额度不够
        public const int ERR_CLIENT_INVALID_VEHICLE_FOR_UPGRADE = 5013;//vehicle is current in use
        public const int ERR_CLIENT_MAX_REFIT_LEVEL_NOT_REACHED = 5014;//not para 5
        public const int ERR_CLIENT_MAIL_NOT_EXISTS = 5015;//not found the target mail for delete
        public const int ERR_CLIENT_SEND_TIRE_GIFT_NOT_COOL_DOWN = 5016;//on cool down time for sending tire gift
        public const int ERR_CLIENT_HAS_NO_GAME_ITEM = 5017; //没有使用的游戏道具
        public const int ERR_CLIENT_TASK_NOT_EXISTS = 5018; //没有找到指定的任务
        public const int ERR_CLIENT_TASK_NOT_FINISH = 5019; //任务未完成
        public const int ERR_CLIENT_TASK_AWARD_ALREADY_TAKEN = 5020; //奖品已领取
        public const int ERR_CLIENT_INVALID_TASK_STATUS = 5021; //错误的任务状态
        public const int ERR_CLIENT_ALREADY_TAKEN_ACC_LOGIN_AWARD = 5022; //登陆累积奖品已领取
        public const int ERR_CLIENT_INACTIVE = 5023; // 交易模块不能使用
        public const int ERR_CLIENT_COMMODITY_NOT_EXIST = 5024; // 要购买的道具不存在
        public const int ERR_CLIENT_TROPHY_NOT_ENOUGH = 5025; // 获得的奖杯不够
        public const int ERR_CLIENT_BUY_COMMODITY_FAILED = 5026;  //加载后台道具失败
        public const int ERR_CLIENT_IAP_RECHARGE_FAILED = 5027;	//充值凭证失效 会将消费的金币返还
        public const int ERR_CLIENT_IAP_RECHARGE_TRY_AGAIN = 5028;	//充值凭证失效 但不推荐客户端重复担心
        public const int ERR_CLIENT_IAP_RECHARGE_PAYED = 5029;	//iap充值已经支付
        public const int ERR_CLIENT_PAYTOKEN_EXPIRED = 5030;  //客户端购买时的交易Token已经过期，需要重新购买
        public const int ERR_CLIENT_KICKOFF_BYRELOGIN = 5031;  //用户在另外的客户端登陆了
        public const int ERR_CLIENT_KICKOFF_BY_IDIP = 5032;
        public const int ERR_CLIENT_RESTRICT_LOGIN = 5033; //被服务端踢下了线
        public const int ERR_CLIENT_FORBID_LOGIN = 5034; //该玩家被禁止登陆
        public const int ERR_CLIENT_LOGIN_LIMITED = 5035; //强制限制登陆
        public const int ERR_CLIENT_NOT_IN_REGISTER_WHITE_LIST = 5036;
        public const int ERR_CLIENT_DIRTY_WORD = 5037; //屏蔽词
        public const int ERR_CLIENT_MSG_TOO_LONG = 5038; //消息最大长度
        public const int ERR_CLIENT_MAX_SEND_STRANGER_MSG_NUM_TODAY_EXCCEEDED = 5039; //发送给陌生人消息数量达到每日最大值
        public const int ERR_CLIENT_MAX_SEND_ONE_STRANGER_MSG_NUM_TODAY_EXCCEEDED = 5040; //发送给某个陌生人的消息数量达到每日最大值
        public const int ERR_CLIENT_MAX_OPEN_PLAT_TIPS_NUM_EXCCEEDED = 5041; //发送OpenPlat的数量达到每日最大值
        public const int ERR_CLIENT_MAX_OPEN_PLAT_TIPS_NUM_ONE_FRIEND_EXCCEEDED = 5042; //发送OpenPlat给一个好友的数量达到每日最大值
        public const int ERR_CLIENT_AWARD_ALREADY_TAKEN = 5043; //物品已经领取
        public const int ERR_CLIENT_FRIEND_NUM_NOT_ENOUGH = 5044; //邀请升级，不能升级
        public const int ERR_CLIENT_CAN_NOT_SEND_STRANGER_MSG_TO_SELF = 5045;
        public const int ERR_CLIENT_CAN_NOT_SEND_STRANGER_MSG_TO_FRIEND = 5046;
        public const int ERR_CLIENT_FRIEND_REFUSE_TIRE_GIFT = 5047;//好友拒绝了Tire发送
        public const int ERR_CLIENT_MUST_PAY_BY_GOLD = 5048;	//当前的货币类型不适合购买 必须使用金币
        public const int ERR_CLIENT_MUST_PAY_BY_TROPHY = 5049;	//当前的货币类型不适合购买 必须使用贝壳
        public const int ERR_CLIENT_FRIEND_FUND_ALREADY_TAKEN_TODAY = 5050; //已经领取了同学粉丝钱
        public const int ERR_CLIENT_MAX_TAKEN_FRIEND_FUND_NUM_EXCCEEDED = 5051;//领取的粉丝钱数目超过最大限额
        public const int ERR_CLIENT_FRIEND_SCORE_TOO_LOW_FOR_FUND = 5052;//领取粉丝钱的时候，发现好友游戏分数太低
        public const int ERR_CLIENT_DB_SESSION_NOT_EXISTS = 5053;//DB_SESSION_NOT_EXIST
        public const int ERR_CLIENT_ALREADY_TAKEN_ROOKIE_AWARD = 5054;
        public const int ERR_CLIENT_MUST_UPGRADE_CLIENT_VERSION = 5055;//必须要升级客户端 避免无法读取后台数据
        public const int ERR_CLIENT_MAX_RACER_LEVEL_EXCCEEDED = 5056;
        public const int ERR_CLIENT_COMMODITY_LIST_UPDATED = 5057; //商品清单更新了，要退出重新进入
        public const int ERR_CLIENT_CAR_ALREADY_SHOW_OFF = 5058; //不能炫耀
        public const int ERR_CLIENT_LOTTERY_INFO_NEED_UPDATE = 5059;
        public const int ERR_CLIENT_INVALID_ID_TYPE_FOR_WX = 5060; // 无效的WXIDTYPE
        public const int ERR_CLIENT_INVALID_ID_TYPE_FOR_QQ = 5061;
        public const int ERR_CLIENT_NOT_IN_SHARE_WHITE_LIST = 5062; //不在分享白名单中
        public const int ERR_CLIENT_DRAW_LOTTERY_FAIL = 5063;  //抽奖失败，一般不会发生
        public const int ERR_CLIENT_DATA_ERROR_NEED_RELOGIN = 5064;  //服务端获取相关数据失败，需要重新登陆获取相关数据
        public const int ERR_CLIENT_LOGIN_NEED_WAIT = 5065;//登陆需要重试
        public const int ERR_CLIENT_REFIT_VEHICLE_FAIL = 5066;//refit vehicle fail
        public const int ERR_CLIENT_BUY_EMERGENCY_GAS_NUM_EXCCEEDED = 5067;	//買汽油次數超標
        public const int ERR_CLIENT_NEED_NOT_BUY = 5068;
        public const int ERR_CLIENT_VEHICLE_PARAM_NEED_UPDATE = 5069;	//車輛參數修改了
        public const int ERR_CLIENT_FRIEND_INVITATION_AWARD_CLOSED = 5070;//好友邀请奖赏活动关闭了
        public const int ERR_CLIENT_GET_TROPHY_BALANCE_FAILED = 5071;//拉取奖杯余额失败
        public const int ERR_CLIENT_MUST_LOGIN_SPECIFIED_WORLD = 5072; // 日包不能登陆到月包
        public const int ERR_CLIENT_COMMODITY_NOT_FOY_SALE = 5073;//商品已经不适合销售
        public const int ERR_CLIENT_LOTTORY_COMMODITY = 5074;//幸运抽奖的物品不能购买
        public const int ERR_CLIENT_OPEN_PLATFORM_VERIFY_FAILED = 5078;  //检测OPENID的ACCESSTOKEN无效
        public const int ERR_CLIENT_ANTI_CHEAT_CHECK_FAILED = 5079;//反作弊校验失败
        public const int ERR_CLIENT_MSG_UNPACK_FAILED = 5080;//检测消息解码失败
        public const int ERR_CLIENT_MSG_DECRYPT_FAILED = 5081;//检测消息解密失败
        public const int ERR_CLIENT_MSG_VERIFY_FAILED_WX = 5082;//微信ANS签名校验失败
        public const int ERR_CLIENT_MSG_VERIFY_FAILED_QQ = 5083;//QQANS签名校验失败
        public const int ERR_CLIENT_FRIEND_REFUSE_CHALLENGE = 5084;//好友拒绝了PK邀请
        public const int ERR_CLIENT_FORBID_LOGIN_FOREVER = 5085;//永久封号
        public const int ERR_CLIENT_SERVICE_STOP_SOON = 5086;//即将停机必须要体验
        public const int ERR_CLIENT_SILENT_UPDATE_KICK_OFF = 5087;//全屏静默升级把插件头顶掉
        public const int ERR_CLIENT_ANTICHEAT_AUTO_FORBID = 5088;	//反作弊 自动封号 需要客户端退出 调用SDK弹出服务协议 
        public const int ERR_CLIENT_COMMODITY_FOR_VIP = 5089;//VIP专属道具
        public const int ERR_CLIENT_HAS_NEW_CLIENT_VERSION = 5090;
        /// <summary>
        /// ERR_VIP_OUT_TIME and ERR_INVALID_SIG_CODE lack the ERR_CLIENT_ prefix but sit in the
        /// same 5000 run, so a search by that prefix misses them.
        /// </summary>
        public const int ERR_VIP_OUT_TIME = 5091;
        public const int ERR_INVALID_SIG_CODE = 5092;
        public const int ERR_CLIENT_NOT_SUPPORT_VIP = 5093;
        public const int ERR_CLIENT_FRIEND_FUND_NEED_UPDATE = 5094;
        public const int ERR_CLIENT_COMMODITY_CHANGE_CONFIRM = 5095; //有道具能力变化产生
        public const int ERR_CLIENT_NEW_VERSION_CAR = 5096; //新版本车子
        public const int ERR_CLIENT_NEW_VERSION_RACER = 5097; //新版本选手

        public const int ERR_CLIENT_CAR_OVERTIME = 5098;//赛车已过期 如果变身中 先变回去
        public const int ERR_CLIENT_RACER_OVERTIME = 5099;//选手已过期 如果变身中 先变回去
        public const int ERR_CLIENT_WX_EXCLUSIVE_COMMODITY = 5100;//微信专属商品
        public const int ERR_CLIENT_QQ_EXCLUSIVE_COMMODITY = 5101;//QQ专属商品
        public const int ERR_CLIENT_CAN_NO_REFIT_NOT_PERMANENT_CAR = 5102;//限时赛车不能升级改装
        public const int ERR_CLIENT_CAN_NO_UPGRADE_NOT_PERMANENT_CAR = 5103;//限时赛车不能升级
        public const int ERR_CLIENT_CHANGEPOWER_NOT_A_CAR = 5104;//不是赛车不能变身
        public const int ERR_CLIENT_CHANGEPOWER_NEED_UPDATE = 5105;//需要变身参数
        public const int ERR_CLIENT_CHANGEPOWER_FAILED = 5106;//变身失败
        public const int ERR_CLIENT_CHANGEPOWER_NOT_HAVE_REFITINFO = 5107;//变身赛车没有改装信息
        public const int ERR_CLIENT_MAX_CHANGEPOWER_LEVEL_REACHED = 5108;//最大变身等级
        public const int ERR_CLIENT_NOUPGRADE_MAXPOWERLVL_NOTREACHED = 5109;//不能升级因为最大改装等级还没达到
        public const int ERR_CLIENT_CAN_NO_UPGRADE_NOT_PERMANENT_RACER = 5110;//限时选手不能升级

        public const int ERR_CLIENT_GAMEMODE_CLOSE = 5111; //该游戏模式已经关闭

        public const int ERR_CLIENT_SPECIALCAR_REFIT_NEED_UPDATE = 5112;
        public const int ERR_CLIENT_ALREADY_JOINED_MATCH = 5113; //已经参加了比赛 不能再参加
        public const int ERR_CLIENT_MATCH_NOT_OPEN = 5114; //比赛没开启
        public const int ERR_CLIENT_MATCH_READY_TO_CLOSE = 5115; //比赛结束时不能参加
        public const int ERR_CLIENT_MATCH_QUEUE_FULL = 5116; //比赛队列满啦
        public const int ERR_CLIENT_BEST_SCORE_TOO_SMALL = 5117; // 参赛成绩低于最低标准
        public const int ERR_CLIENT_LAST_SINGLETON_REQ_STILL_PROCESSING = 5118; // 上一个相同的请求还在处理
        public const int ERR_CLIENT_MATCH_OVER = 5119; // 比赛结束不能再参赛
        public const int ERR_CLIENT_START_GAME_WARN_MATCH_OVER = 5120; // 开始游戏提醒比赛结束了
        public const int ERR_CLIENT_INVALID_GAME_MODE_FOR_MATCH = 5121; // 游戏模式与比赛的不匹配
        public const int ERR_CLIENT_MATCH_AWARD_ALREADY_TAKEN = 5122;//比赛已经领取了
        public const int ERR_CLIENT_NO_MATCH_SPECIFIED_CAR = 5123; // 没有比赛上的赛车ID
        public const int ERR_CLIENT_INVALID_CAR_FOR_MATCH = 5124; // 比赛不兼容的赛车
        public const int ERR_CLIENT_NOT_PERMANENT_CAR_FOR_MATCH = 5125; // 限时赛车不能用于比赛
        public const int ERR_CLIENT_MATCH_GAME_NUM_EXCCEEDED = 5126; // 超出比赛场次
        public const int ERR_CLIENT_BAN_FROM_MATCH = 5127; // 比赛封号
        public const int ERR_CLIENT_NOT_OPEN_CHANGEPOWER = 5128; //没开启改造功能
        public const int ERR_CLIENT_ALREADY_REPORTED_PLAYER = 5129; //已经举报了这个玩家
        public const int ERR_CLIENT_MAX_REPORT_PLAYER_NUM_ONE_DAY_EXCCEEDED = 5130; //举报玩家次数超过当天举报次数上限
        public const int ERR_CLIENT_SUECCESS_BUY_BUT_FAIL_RET_TROPHY = 5131;//购买道具成功但是返还奖杯时失败
        public const int ERR_CLIENT_NOT_PERMANENT_CAR_FOR_CHANGEPOWER = 5132;//限时赛车不能用于变身
        public const int ERR_CLIENT_NOT_PERMANENT_CAR_FOR_UPGRADE = 5133;//限时赛车不能升级改装
        public const int ERR_CLIENT_LUCK_POINT_NOT_ENOUGH = 5134;//抽奖点不够
        public const int ERR_CLIENT_PVP_STILL_MATCHING = 5135;
        public const int ERR_CLIENT_STILL_MATCHING_PVP = 5136;
        public const int ERR_CLIENT_PVP_MATCH_NOT_READY = 5137;
        public const int ERR_CLIENT_NOT_IN_PVP_MATCH = 5138;
        public const int ERR_CLIENT_MAX_PVP_MATCHING_PLAYER_NUM_EXCCEEDED = 5139;//队列满了没法匹配
        public const int ERR_CLIENT_NO_IN_PVP_MATCHING_QUEUE = 5140;//清理掉了
        public const int ERR_CLIENT_PVP_MATCH_OVERDUE = 5141;
        public const int ERR_CLIENT_PVP_MATCH_NOT_OPEN = 5142;
        public const int ERR_CLIENT_BAN_FROM_PVP_MATCH = 5143; // 比赛封号

        public const int ERR_CLIENT_WEAPON_LEVEL_NEED_UPDATE = 5144;
        public const int ERR_CLIENT_NO_SPECIFIC_WEAPON = 5145; //不存在的WeaponID
        public const int ERR_CLIENT_NOT_PERMANENT_WEAPON_FOR_UPGRADE = 5146; // 限时武器不能升级
        public const int ERR_CLIENT_MAX_WEAPON_LEVEL_EXCCEEDED = 5147; // 已经达到最大等级
        public const int ERR_CLIENT_WEAPON_OVERTIME = 5148; // 武器到期
        public const int ERR_CLIENT_WEAPON_ALREADY_SHOW_OFF = 5149;
        /// <summary>
        /// A separate code from ERR_CLIENT_MATCH_FROZEN (5506) further down; a check for one value
        /// does not catch the other.
        /// </summary>
        public const int ERR_CLIENT_MATCH_FREEZED = 5150;
        public const int ERR_CLIENT_PROTOCOL_VERSION_TOO_HIGH = 5151;//协议版本过高
        public const int ERR_CLIENT_PROTOCOL_VERSION_TOO_LOW = 5152;//协议版本过低

        public const int ERR_CLIENT_FRIENDRELAY_GOLD_NOT_ENOUGH = 5153;//好友接力金币不足
        public const int ERR_CLIENT_DFMODE_MAPEVENT_NEED_UPDATE = 5154;		 //DFMode地图事件信息需要更新

        public const int ERR_CLIENT_STATION_KEY_NOT_ENOUGH = 5155;// 不足

        public const int ERR_CLIENT_MAX_RECV_ENERGY_NUM_EXCCEEDED = 5156;//超过当日领取上限
        public const int ERR_CLIENT_ENERGY_NOT_ENOUGH = 5157;//体能能量点数不足
        public const int ERR_CLIENT_ENERGY_FULL = 5158;//自己的体能已满
        public const int ERR_CLIENT_TODAY_BUY_ENERGY_NUM_EXCCEEDED = 5159;//当日已经购买过了
        public const int ERR_CLIENT_NEED_UPDATE_STATION_BASE_FORMATION = 5160;  //闯关模式编队需要更新
        public const int ERR_CLIENT_NEED_UPDATE_STATION_FORMATION = 5161;  //闯关模式编队需要更新
        public const int ERR_CLIENT_NEED_UPDATE_STATION_CFG = 5162;
        ///////////////////MOL返回码/////////////

        public const int ERR_CLIENT_MOL_ORDER_FAILED = 5500; //mol make order发生错误

        /// <summary>
        /// This block holds 5500 to 5506. ERR_CLIENT_MSG_VERIFY_FAILED_FB matches
        /// ERR_CLIENT_MSG_VERIFY_FAILED_WX (5082) and ERR_CLIENT_MSG_VERIFY_FAILED_QQ (5083) by
        /// name but does not sit next to them numerically.
        /// </summary>
        public const int ERR_CLIENT_MSG_VERIFY_FAILED_FB = 5501;//FB ANS签名校验失败

        public const int ERR_CLIENT_LOTTERY_NOT_ENOUGH_FRIENDS = 5502;	//邀请抽奖
        public const int ERR_CLIENT_LOTTERY_ALREADY_DONE_TODAY = 5503;
        public const int ERR_CLIENT_INVALID_CURRENT_IDTYPE_TO_BIND = 5504;
        public const int ERR_CLIENT_OPENID_ALREADY_EXISTS = 5505;	//服务器端错误码
        /// <summary>
        /// Distinct from ERR_CLIENT_MATCH_FREEZED (5150); both names exist and differ in value.
        /// </summary>
        public const int ERR_CLIENT_MATCH_FROZEN = 5506;
        //服务端返回码
        public const int ERR_GAME_MATCH_EXPIRED = 15010;		//比赛截止了


        ////////服务端自动发送礼品列表
        public const int EMT_TIRE_GIFT = 0;	//Tire礼物可以领取
        /// <summary>
        /// EMT_TIRE_GIFT is 0, so a zero-initialized message type already names a message. EMT_MAX
        /// (7) counts 0 to 6.
        /// </summary>
        public const int EMT_CHALLENGE_RESULT = 1;	//挑战结果
        public const int EMT_SYSTEM_MSG = 2;	//系统消息
        public const int EMT_STRANGER_MSG = 3;	//陌生人消息
        public const int EMT_MATCH_RESULT = 4; //比赛结果，有可能会是没有参与比赛的提示
        public const int EMT_PVP_MATCH_INFO = 5;
        public const int EMT_ENERGY = 6;//体能
        public const int EMT_MAX = 7; //断言最大值


        //2-5分钟的PVP比赛结果通知信息
        public const int EPVPMMIT_MY_RESULT = 0;
        public const int EPVPMMIT_RIVAL_RESULT = 1;
        public const int EPVPMMIT_MATCH_RESULT = 2;
        ////////任务列表
        public const int ETT_LOGIN = 0; //每日登陆
        public const int ETT_ACHIEVEMENT = 1;	//成就
        public const int ETT_DAILY = 2;	//日常
        public const int ETT_NORMAL = 3;	//常规
        public const int ETT_DAILY_GOLD = 4;	//日常金币任务（每日累积任务）
        public const int ETT_ACTIVE = 5;	//活动任务
        public const int ETT_DFMODE_DAILY_GOLD = 6;
        public const int ETT_DFMODE_DAILY_TROPHY = 7;
        public const int ETT_ACHIEVEMENT_ONCE = 8; //一次性成就

        public const int ETT_STATION_MODE = 9;//世界赛事任务

        public const int ETT_MAX = 10;//断言最大值

        //积分赛任务提交类型
        public const int ETPTO_ON_GAMEOVER = 0;
        public const int ETPTO_ON_GET_CAR = 1;
        public const int ETPTO_ON_FIRST_LOGIN_TODAY = 2;
        public const int ETPTO_ON_GIVE_HEART = 3;
        public const int ETPTO_ON_COMMIT_MATCH_SCORE = 4;
        public const int ETPTO_ON_INVITE_FRIENDS = 5;
        public const int ETPTO_ON_MATCH_SHARE = 6;//积分赛分享
        public const int ETPTO_ON_MATCH_GAME_FRINEDS = 7;
        public const int ETPTO_ON_MATCH_REACH_TOP_N = 8;
        public const int ETPTO_ON_STATION_TASK = 9;//世界赛事任务
        public const int ETPTO_MAX = 10;

        /// <summary>
        /// These four ETT_WIN_* names reuse the ETT_ prefix with values 0 to 3, the same numbers as
        /// ETT_LOGIN to ETT_NORMAL above, and ETT_MAX does not count them. A bare ETT_ value is
        /// only meaningful together with the list it came from.
        /// </summary>
        public const int ETT_WIN_ONE_STATION_GAME = 0;         //赢取一场闯关模式比赛
        public const int ETT_WIN_THREE_RATE_GAME = 1;          // 区域赛赢3场
        public const int ETT_WIN_BOSS_GAME = 2;                // BOSS赛赢1场
        public const int ETT_WIN_THREE_RATE_GAME_ON_CHAPTER1 = 3;//章节1组  区域赛(世界赛2)赢3场

        //任务状态
        public const int ETS_PROGRESSING = 0;	//任务进行中
        /// <summary>
        /// Task states 0 to 2. ETS_PROGRESSING is 0, so a zero-initialized state reads as in
        /// progress. ETS_MAX (3) is the count.
        /// </summary>
        public const int ETS_AWARDING = 1;	//任务已完成，可领取奖品
        public const int ETS_ENDED = 2;	//任务结束

        public const int ETS_MAX = 3;

        //领奖宝箱
        public const int EBCT_SYSTEM = 0;//系统管理的宝箱
        public const int EBCT_LOTTERY = 1;//幸运转盘宝箱
        public const int EBCT_MAX = 2;
        //游戏操作类型
        //炫耀对象
        public const int EOPTT_SEND_TIRE_GIFT = 0;
        public const int EOPTT_APP_RECOMMAND = 1;	//推荐商品
        public const int EOPTT_NEW_WEEK_RECORD = 2;	//新周记录
        public const int EOPTT_SCORE_EXCCEEDED_FRIEND = 3;	//超越好友
        public const int EOPTT_LAST_WEEK_GOLD_CROWN = 4;
        public const int EOPTT_NEW_RECORD = 5;	//新纪录
        public const int EOPTT_FRIEND_FUND_INVITE = 6;
        public const int EOPTT_CAR_SHOW_OFF = 7;
        public const int EOPTT_FRIEND_CHALLENGE = 8;//PK出去
        public const int EOPTT_WIN_FRIEND_CHALLENGE = 9;//赢了别人 发出去
        public const int EOPTT_MATCH_JOINTEAM_SHARE = 10; //积分赛加入团队成功的分享
        public const int EOPTT_MATCH_COMMIT_SOCRE_SHARE = 11;//积分赛最后一次提交成绩分享
        public const int EOPTT_WORLD_RANK_SHARE = 12;
        public const int EOPTT_DF_WEAPON_SHOW_OFF = 13;//DF模式结束的时候武器炫耀
        public const int EOPTT_LAST_WEEK_DF_GOLD_CROWN = 14;//上个DF模式小周拿了王冠
        public const int EOPTT_MAX = 15;


        //闯关赛局子类型
        public const int ESGBT_INVALID = 0; //无效
        /// <summary>
        /// From 1 to 6 the values match the PAT_* attributes of the same name: ESGBT_MAX_CHA_COMBO
        /// and PAT_MAX_CHA_COMBO are both 1, up to the shoot-car pair at 6. After that they
        /// diverge: 7 is PAT_MAX_FRIEND_NUM but ESGBT_ACC_DESTROY_HELICOPTER_NUM, and the
        /// helicopter count is 8 in PAT_* and 7 here.
        /// </summary>
        public const int ESGBT_MAX_CHA_COMBO = 1;   //比赛中最高连击
        public const int ESGBT_ACC_CHA_COUNT = 2;   //比赛中累计次数
        public const int ESGBT_MAX_PASS_CHECK_POINT_NUM = 3;   //比赛中最高穿越桩数
        public const int ESGBT_MAX_SINGLE_GAME_SCORE = 4;   //局中最高得分
        public const int ESGBT_ACC_N2O_DESTROY_NUM = 5;   //局中累计摧毁N20次数
        public const int ESGBT_ACC_SHOOT_CAR_NUM = 6;    //局中累计击杀车辆次数
        public const int ESGBT_ACC_DESTROY_HELICOPTER_NUM = 7;  //局中累计击落直升机的次数
        public const int ESGBT_ACC_COLLECTED_GOLD_NUM = 8;  //局中累计拾取金币的数量s
        /// <summary>
        /// Counts ESGBT_INVALID too, so the nine values 0 to 8 are one invalid marker and eight
        /// real kinds.
        /// </summary>
        public const int ESGBT_MAX = 9; //局的类型总数量


        /// <summary>
        /// Two separate channel lists exist. In this one 0 is a real channel and the _Max is 2. In
        /// the EPC_* list at the end of the class, 0 is a _MIN sentinel. Value 1 means
        /// ENM_PayChannel_Bank here and EPC_BOKU there.
        /// </summary>
        public const int ENM_PayChannel_Wechat = 0; //微信支付渠道
        public const int ENM_PayChannel_Bank = 1;   //银行卡支付渠道
        public const int ENM_PayChannel_Max = 2;    //支付渠道上限

        /// <summary>
        /// Distinct powers of two, so these combine with | without overlap and are tested with
        /// &amp;. Example: WRF_BASEINFO | WRF_PLAYERDATA = 1 | 4 = 5, and 5 &amp; WRF_RANKING = 0
        /// shows ranking is not set. All three together give 7.
        /// </summary>
        public const int WRF_BASEINFO = 1;
        public const int WRF_RANKING = 2;
        public const int WRF_PLAYERDATA = 4;

        //赛车软改信息
        public const int MAX_VEHICLE_REFIT_LEVEL = 5;		//赛车最大改装等级
        public const int MAX_VEHICLE_COMPONENT_REFIT_COUNT = 4;	//赛车部件个数

        public const int MAX_VEHICLE_NUM = 50; //最大赛车数目
        public const int MAX_VEHICLE_ID_NUM = 200; //最大赛车ID数目
        public const int MAX_VEHICLE_SKILL_NUM = 10; //赛车技能
        public const int MAX_VEHICLE_ACTIVITY_VEHICLE_NUM = 50;	//活动赛车上限
        public const int MAX_VEHICLE_POWER_LEVEL = 200;	//赛车的最大等级

        public const int MAX_RCAR_INFO_TYPE = 20;	//Rcar信息列表

        public const int MAX_RCAR_LEVELINFO = 200;	//Rcar资料列表

        /// <summary>
        /// Numeric order is C, B, A, S, so rank &gt;= VR_A holds only for VR_A and VR_S.
        /// </summary>
        public const int VR_C = 0;	//C级赛车
        public const int VR_B = 1;	//B
        public const int VR_A = 2;	//A
        public const int VR_S = 3;	//S
        public const int VR_MAX = 4;	//最大值

        public const int SVR_A = 0;
        public const int SVR_S = 1;
        public const int SVR_MAX = 3;

        public const int WR_W = 0;	//白色系
        public const int WR_G = 1;	//金色系
        public const int WR_B = 2;	//黑色系
        public const int WR_V = 3;	//红外
        public const int WR_MAX = 4;

        public const int VET_NORMAL_CAR = 0;	//常规赛车
        public const int VET_RSHAPE_CAR = 1;	//特殊形状赛车
        public const int VET_TRANSFOMER = 2;	//人形赛车
        public const int VET_MAX = 3;	//赛车暂时只分这3种

        //统计类型
        public const int EST_PASS = 0;   //通过赛车数目
        /// <summary>
        /// Statistic types 0 to 27 with EST_MAX (28) as the count. EST_PASS is 0, so a zero-filled
        /// record names the pass statistic.
        /// </summary>
        public const int EST_CHA = 1;	//连击数目 
        public const int EST_DESTROY = 2;	//各种赛车数目
        public const int EST_HARDDESTROY = 3;   //金属赛车
        public const int EST_NO2DESTROY = 4;	//氮气罐
        public const int EST_GASSTATION = 5;	//加油站
        public const int EST_GETCOIN = 6;	//金币数目
        public const int EST_RUBY = 7;	//红宝石数量
        public const int EST_SIDEDESTROY = 8;	//侧翻减速约束统计数据
        public const int EST_TOPDESTROY = 9;	//顶翻约束统计数据
        public const int EST_SUCCESSPASS_PROVOCATIVEVEHICLE = 10;	//接连通过X辆挑衅赛车
        public const int EST_PERFECTDODGE = 11;	//动态精英躲避X次
        public const int EST_BOSSBONUS = 12;	//击败地图boss，不用发送百分比信息，需要发送人数信息
        public const int EST_ENERGYBOMB = 13;	//检测能量啊啊
        public const int EST_GETFONT = 14;	//检测字体获取,移植前未使用
        public const int EST_BULLETSHOOT = 15;//击中行驶的子弹，当距离玩家车辆X米时
        public const int EST_MILEAGE = 16;	  //里程
        public const int EST_MILEAGE_DRIFT = 17;//漂移里程
        public const int EST_MILEAGE_AWARD = 18;//整数里程
        public const int EST_ROCK_DODGE = 19; //离传送门最近15米躲避障碍物
        public const int EST_ROCK_PREFECT_DODGE = 20;//完美躲避15M
        public const int EST_DESTROY_ITEMTIMEREACHED = 21;
        public const int EST_DESTROY_LARGER = 22;
        public const int EST_DESTROY_BOSS_MINION = 23;
        public const int EST_DESTROY_BOSS = 24;
        public const int EST_CRAZYRUSH_DESTROY = 25;
        public const int EST_NUCLEARBOOM_DESTROY_NPCCAR = 26;	//检测核爆摧毁车辆
        public const int EST_BOSS_BONUS_DESTROY = 27;//调式数据统计用
        public const int EST_MAX = 28;

        /////////////////Vehicle信息类型//////////////
        public const int ERT_ACCEL = 0;
        /// <summary>
        /// Three vehicle info kinds with ERT_MAX (3). The SVIT_* list below names speed, accel and
        /// gas too but in a different order.
        /// </summary>
        public const int ERT_SPEED = 1;
        public const int ERT_GAS = 2;
        public const int ERT_MAX = 3;
        /////////////////赛车技能定义//////////
        public const int EVS_NONE = 0;
        /// <summary>
        /// EVS_NONE (0) is counted by EVS_MAX (22), so there are 21 real skills, 1 to 21, and a
        /// zero-initialized skill field means none.
        /// </summary>
        public const int EVS_GOLD_BONUS_RATIO = 1;         //金币奖励
        public const int EVS_CHA_SCORE_BONUS_RATIO = 2;    //穿越分数奖励
        public const int EVS_DESTROY_SCORE_BONUS_RATIO = 3; //撞毁NPC车分数奖励
        public const int EVS_HIJACK_EXTRA_TIME = 4;        //征用持续时间
        public const int EVS_MILAGE_SCORE_BONUS_RATIO = 5; //里程分数奖励
        public const int EVS_SLOWDOWN_GASCOMSUME_RATIO = 6;//机械臂速度起飞，减速按钮
        public const int EVS_GASOVER_BIGBOOST_TIME = 7;    //柴油引擎,没气的时候喷射时间
        public const int EVS_FREQUENCY_GHOST_TIME = 8;     //体能值越低，隐身越强
        public const int EVS_FREQUENCY_ANTICOLLISION_TIME = 9;//体能值越低，防碰越强
        public const int EVS_FREQUENCY_MAGNET_TIME = 10;   //体能值越低，吸附越强
        public const int EVS_DEADBIGBOOST_TIME = 11;       //没气的时候的喷射延长
        public const int EVS_CATCHGOLDADDGAS = 12;	//拾取金币增加氮气
        public const int EVS_COMBO_GET_POWER_INCREASE = 13;	//连击获取能量速度增加
        public const int EVS_COMBO_IMPACT_DISCREASE = 14;	//能量增加拖延时间
        public const int EVS_COMBO_RUSH_TIME_INCREASE = 15;	//连击狂暴增强
        public const int EVS_DF_WEAPON_POWER_INCREASE = 16;//MD热血
        public const int EVS_DF_BOSS_POWER_DISCREASE = 17;//Hd瘦子妖法
        public const int EVS_DF_DESTROY_BOSS_SCORE_INCREASE = 18;//Hd利刃撕碎
        public const int EVS_EMERGENCY_GAS_INCREASE = 19;//MD体力转换油
        public const int EVS_INCREASE_COMBO_INTERVAL = 20;//MD死亡指环
        public const int EVS_MOTORCYCLE_RELAY = 21;//接力摩托赛车技能
        public const int EVS_MAX = 22;
        /////////////////赛车坐标系定义//////////
        public const int EVCPM_MIN = 0;
        /// <summary>
        /// MIN/MAX bracket again: only EVCPM_START (1) and EVCPM_FAST (2) are real values.
        /// </summary>
        public const int EVCPM_START = 1;
        public const int EVCPM_FAST = 2;
        public const int EVCPM_MAX = 3;
        //喷射加速类型
        public const int SVIT_SPEED = 0;
        /// <summary>
        /// Speed and accel swap places against ERT_*: ERT_ACCEL is 0 and ERT_SPEED is 1, but
        /// SVIT_SPEED is 0 and SVIT_ACCEL is 1. Gas is 2 in both. Values from one list can't be
        /// passed to the other unmapped.
        /// </summary>
        public const int SVIT_ACCEL = 1;	//加速度
        public const int SVIT_GAS = 2;	//体能
        public const int SVIT_WEIGHT = 3;	//重量
        public const int SVIT_CHANGEROADSPEED = 4;	//换道速度
        public const int SVIT_EXTRAGOLDRATIO = 5;	//获取经验加成
        public const int SVIT_MILEGEEXTRASCORE = 6;//里程碑分数加成
        public const int SVIT_MAX = 7;
        //软改类型
        public const int SRT_NORMAL_REFIT = 0;	//常规软改
        public const int SRT_RCAR_REFIT = 1;	//R赛车软改
        public const int SRT_TRANSFORMER = 2;	//变形车等
        public const int SRT_MAX = 4;


        /////////协议定义 基于账号的协议 需要对帐号数据加锁///////////////
        public const int CS_MSG_REQ_HELLO = 1;
        /// <summary>
        /// Each request id is odd, and its response is the request id plus one: HELLO is 1 and 2,
        /// LOGIN 3 and 4, and so on through the last pair, 653 and 654. CS_MSG_REQ_SEND_ZIPPED_MSG
        /// is the one request without a response. Bands of ids are grouped by module as the
        /// headings below show.
        /// </summary>
        public const int CS_MSG_RES_HELLO = 2;
        public const int CS_MSG_REQ_LOGIN = 3;
        public const int CS_MSG_RES_LOGIN = 4;
        /// <summary>
        /// Each server notification takes an odd id and leaves the next even number unassigned: 5
        /// is CS_MSG_NTY_SVR_KICK_OFF and 6 is not assigned. The same holds for the other NTY ids,
        /// such as 17, 23, 223 and 613.
        /// </summary>
        public const int CS_MSG_NTY_SVR_KICK_OFF = 5;
        public const int CS_MSG_REQ_DEBUG_MSG = 7;
        public const int CS_MSG_RES_DEBUG_MSG = 8;
        public const int CS_MSG_REQ_LOGOUT = 9;
        public const int CS_MSG_RES_LOGOUT = 10;
        public const int CS_MSG_REQ_REFILL_TIRE = 11;
        public const int CS_MSG_RES_REFILL_TIRE = 12;
        public const int CS_MSG_REQ_GET_MAIL = 13;
        public const int CS_MSG_RES_GET_MAIL = 14;
        public const int CS_MSG_REQ_DELETE_MAIL = 15;
        public const int CS_MSG_RES_DELETE_MAIL = 16;

        public const int CS_MSG_NTY_REFRESH_TOKEN = 17;   //broadcast to client that the client should refresh the open access token
        public const int CS_MSG_REQ_SWITCH_LANGUAGE = 19; //req to switch language
        public const int CS_MSG_RES_SWITCH_LANGUAGE = 20;	//res language switch
        public const int CS_MSG_REQ_GET_FLOATING_LAYER_AD = 21; //获取广告飘窗的列表
        public const int CS_MSG_RES_GET_FLOATING_LAYER_AD = 22; //回应广告飘窗列表
        public const int CS_MSG_NTY_SYSTEM_BROADCAST = 23;	//系统广播通知
        public const int CS_MSG_NTY_TRIGGER_UPDATE_TROPHY = 25;
        public const int CS_MSG_REQ_SEND_MSG_TO_STRANGER = 27;
        public const int CS_MSG_RES_SEND_MSG_TO_STRANGER = 28;

        public const int CS_MSG_NTY_ACHIEVEMENT_UPDATED = 29;
        public const int CS_MSG_REQ_SEND_OPEN_PLAT_TIPS = 31;	//给朋友 发送open平台的消息
        public const int CS_MSG_RES_SEND_OPEN_PLAT_TIPS = 32;
        public const int CS_MSG_NTY_LEVEL_UP = 33;  //升级消息通知
        public const int CS_MSG_NTY_TASK_UPDATED = 35;  //任务完成的统一通知
        public const int CS_MSG_REQ_DELETE_MAIL_BATCH = 37; //批量删除邮件通知
        public const int CS_MSG_RES_DELETE_MAIL_BATCH = 38;
        public const int CS_MSG_NTY_MAIL_UPDATED = 39; //邮件通知后台更新了
        public const int CS_MSG_REQ_GET_ROOKIE_AWARD = 41;//领取新手赠礼
        public const int CS_MSG_RES_GET_ROOKIE_AWARD = 42;
        public const int CS_MSG_REQ_UPGRADE_RACER_SKILL = 43;	//逐渐选手的属性
        public const int CS_MSG_RES_UPGRADE_RACER_SKILL = 44;
        public const int CS_MSG_REQ_GET_LOTTERY_INFO = 45;
        public const int CS_MSG_RES_GET_LOTTERY_INFO = 46;
        public const int CS_MSG_REQ_DRAW_LOTTERY = 47;	//领取礼包信息
        public const int CS_MSG_RES_DRAW_LOTTERY = 48;	//领取礼包信息
        public const int CS_MSG_REQ_GET_RANDOM_ITEM = 49;
        public const int CS_MSG_RES_GET_RANDOM_ITEM = 50;

        /// <summary>
        /// Segments are capped by MAX_MSG_SEGMENT_SIZE (1024). At that size, 128 segments hold
        /// 131072 bytes, the value of MAX_ZIPPED_MSG_SIZE (128 × 1024).
        /// </summary>
        public const int CS_MSG_NTY_MSG_SEGMENT = 51;	//消息分片

        public const int CS_MSG_NTY_GET_VIP_CFG_INFO = 53;	//申请VIP的配置基本信息

        public const int CS_MSG_NTY_MSG_UNPACK_FAILED = 55;	//消息解压缩解密失败

        public const int CS_MSG_REQ_MSG_REPORT_ANTI_DATA = 57;	//上报反作弊数据
        public const int CS_MSG_RES_MSG_REPORT_ANTI_DATA = 58;	//上报反作弊数据回包
        public const int CS_MSG_REQ_GET_ADS = 59;	//获取广告
        public const int CS_MSG_RES_GET_ADS = 60;	//获取广告
        public const int CS_MSG_NTY_ITEM_OVERDUE = 61;	//商品过期通知

        public const int CS_MSG_REQ_GET_GAMEMODE_INFO = 63;	//获取游戏模式信息
        public const int CS_MSG_RES_GET_GAMEMODE_INFO = 64;	//获取游戏模式信息 返回

        /// <summary>
        /// Has no response id: 66 is not assigned, and 67 is the notification that carries zipped
        /// data the other way.
        /// </summary>
        public const int CS_MSG_REQ_SEND_ZIPPED_MSG = 65;   //发送压缩消息
        public const int CS_MSG_NTY_RECV_ZIPPED_MSG = 67;   //压缩消息到达

        public const int CS_MSG_REQ_ICON_INFO = 69; //客户端拉取图标信息 (当前新游戏中)
        public const int CS_MSG_RES_ICON_INFO = 70;

        public const int CS_MSG_REQ_RECHARGE_ENERGY = 71;
        public const int CS_MSG_RES_RECHARGE_ENERGY = 72;

        //player info :101-200
        public const int CS_MSG_PLAYERINFO_REQ_PLAYERINFO = 101;   //获取玩家信息，用于进入主街报告方向
        /// <summary>
        /// The player info band named above uses 101 to 114 and 121 to 122 so far. The DF skill
        /// pair 113 and 114 is in this band despite its RACERINFO infix.
        /// </summary>
        public const int CS_MSG_PLAYERINFO_RES_PLAYERINFO = 102;
        public const int CS_MSG_PLAYERINFO_REQ_GETBLANCE = 103;    //玩家拉取资产金额
        public const int CS_MSG_PLAYERINFO_RES_GETBLANCE = 104;
        public const int CS_MSG_PLAYERINFO_REQ_SET_PRIVACY_FLAG = 105; //玩家设定隐私标识
        public const int CS_MSG_PLAYERINFO_RES_SET_PRIVACY_FLAG = 106;
        public const int CS_MSG_PLAYERINFO_REQ_SET_OPTION_FLAG = 107; //玩家设定道具标识
        public const int CS_MSG_PLAYERINFO_RES_SET_OPTION_FLAG = 108;
        public const int CS_MSG_PLAYERINFO_REQ_GET_VISIBLE_INFO = 109;
        public const int CS_MSG_PLAYERINFO_RES_GET_VISIBLE_INFO = 110;
        //玩家根据ID查找详细信息（比如排行榜种点头像看到信息，挑战好友前获取信息）
        public const int CS_MSG_PLAYERINFO_REQ_GET_ACHIEVEMENT_INFO = 111; //玩家根据ID查找成就信息
        public const int CS_MSG_PLAYERINFO_RES_GET_ACHIEVEMENT_INFO = 112;
        //根据后台的配置拉取技能后台转交的技能和属性
        public const int CS_MSG_RACERINFO_REQ_GET_DFSKILL_INFO = 113;	//获取后台的选手信息DF模式里使用
        public const int CS_MSG_RACERINFO_RES_GET_DFSKILL_INFO = 114;	//获取后台的选手信息

        public const int CS_MSG_PLAYER_REQ_BIND_OPENID = 121; //玩家绑定OpenID的账号
        public const int CS_MSG_PLAYER_RES_BIND_OPENID = 122; //玩家绑定OPENID的正式RES

        //GameModle: 200-300
        public const int CS_MSG_GAME_REQ_START_GAME = 201;  //开始游戏请求
        /// <summary>
        /// Game ids start at 201, so 200 from the range above is not assigned. They run to 236.
        /// </summary>
        public const int CS_MSG_GAME_RES_START_GAME = 202;

        public const int CS_MSG_GAME_REQ_END_GAME = 203;
        public const int CS_MSG_GAME_RES_END_GAME = 204;
        //通知金币何emergency油改过了。
        public const int CS_MSG_GAME_REQ_BUY_EMERGENCY_GAS = 205;
        public const int CS_MSG_GAME_RES_BUY_EMERGENCY_GAS = 206;
        //使用紧急油减少一个100
        public const int CS_MSG_GAME_REQ_USE_EMERGENCY_GAS = 207;
        public const int CS_MSG_GAME_RES_USE_EMERGENCY_GAS = 208;
        //获取比赛需要的游戏模式
        public const int CS_MSG_GAME_REQ_GET_MATCH_INFO = 209;
        public const int CS_MSG_GAME_RES_GET_MATCH_INFO = 210;
        //申请参加那场比赛
        public const int CS_MSG_GAME_REQ_JOIN_MATCH = 211;
        public const int CS_MSG_GAME_RES_JOIN_MATCH = 212;
        public const int CS_MSG_GAME_REQ_GET_MATCH_AWARD = 213;	//申请领取比赛奖品
        public const int CS_MSG_GAME_RES_GET_MATCH_AWARD = 214;
        public const int CS_MSG_GAME_REQ_REPORT_MATCH_CHEAT = 215;	//0xd7
        public const int CS_MSG_GAME_RES_REPORT_MATCH_CHEAT = 216;	//0xd8

        public const int CS_MSG_GAME_REQ_GET_PVP_MATCH_INFO = 217;	//PVP需要的游戏模式（根据自己的状态）
        public const int CS_MSG_GAME_RES_GET_PVP_MATCH_INFO = 218;
        public const int CS_MSG_GAME_REQ_JOIN_PVP_MATCH = 219;	//申请参加那场
        public const int CS_MSG_GAME_RES_JOIN_PVP_MATCH = 220;
        public const int CS_MSG_GAME_REQ_CANCEL_JOIN_PVP_MATCH = 221;	//取消参加那场比赛
        public const int CS_MSG_GAME_RES_CANCEL_JOIN_PVP_MATCH = 222;
        public const int CS_MSG_GAME_NTY_PVP_MATCH_READY = 223;	//参加PVP比赛的对手资料
        public const int CS_MSG_GAME_REQ_GET_PVP_MATCH_RIVAL_INFO = 225;	//获取PVP匹配成功的对手资料
        public const int CS_MSG_GAME_RES_GET_PVP_MATCH_RIVAL_INFO = 226;
        public const int CS_MSG_GAME_NTY_PVP_MATCHING_TIMEOUT = 227;	//匹配的时间curing时间木大了通知
        public const int CS_MSG_GAME_REQ_GET_MATCH_PLAYER_NUM_INFO = 229;
        public const int CS_MSG_GAME_RES_GET_MATCH_PLAYER_NUM_INFO = 230;
        //世界赛事模式
        public const int CS_MSG_GAME_REQ_GET_STATION_INFO = 231;              //闯关 获取地图进度信息
        public const int CS_MSG_GAME_RES_GET_STATION_INFO = 232;
        public const int CS_MSG_GAME_REQ_UNLOCK_STATION = 233;                //闯关 解锁闯关
        public const int CS_MSG_GAME_RES_UNLOCK_STATION = 234;
        public const int CS_MSG_GAME_REQ_GET_STATION_CFG = 235;                 //获取闯关配置模式的关卡配置信息
        public const int CS_MSG_GAME_RES_GET_STATION_CFG = 236;
        //shop message:301-400
        public const int CS_MSG_SHOP_REQ_BUY_COMMODITY = 301;
        /// <summary>
        /// Shop ids assigned so far are 301 to 306. Item ids begin at 351.
        /// </summary>
        public const int CS_MSG_SHOP_RES_BUY_COMMODITY = 302;
        public const int CS_MSG_SHOP_REQ_IAPRECHARGE = 303;	//朋友汽油
        public const int CS_MSG_SHOP_RES_IAPRECHARGE = 304;	//充值破活动货品的协议结构
        public const int CS_MSG_SHOP_REQ_ITEM_CUTOFF_INFO = 305;   //申请商品bao呢
        public const int CS_MSG_SHOP_RES_ITEM_CUTOFF_INFO = 306;

        //道具模块 400 - 500 预留为交易模块的使用了
        //item message:351-400
        public const int CS_MSG_ITEM_REQ_USE_ITEM = 351;	//使用道具
        public const int CS_MSG_ITEM_RES_USE_ITEM = 352;
        public const int CS_MSG_ITEM_REQ_UPGRADE_WEAPON = 353;   //升级DF模式武器，好像还是调整全局道具
        public const int CS_MSG_ITEM_RES_UPGRADE_WEAPON = 354;

        //friend message:401-450
        public const int CS_MSG_FRIEND_REQ_GET_FRIEND_LIST = 401;  //请求拉取好友列表
        /// <summary>
        /// Friend ids run 401 to 418 in request and response pairs. The relay pair 415 to 418 is
        /// the newest part of the band.
        /// </summary>
        public const int CS_MSG_FRIEND_RES_GET_FRIEND_LIST = 402;
        public const int CS_MSG_FRIEND_REQ_GET_CHALLENGE_INFO = 403;
        public const int CS_MSG_FRIEND_RES_GET_CHALLENGE_INFO = 404;
        public const int CS_MSG_FRIEND_REQ_SEND_TIRE_GIFT = 405;	//向朋友赠送tire汽油
        public const int CS_MSG_FRIEND_RES_SEND_TIRE_GIFT = 406;	//回应赠送tire
        public const int CS_MSG_FRIEND_REQ_GET_INVITATION_INFO = 407;	//获取好友邀请信息
        public const int CS_MSG_FRIEND_RES_GET_INVITATION_INFO = 408;	// 响应好友邀请信息
        public const int CS_MSG_FRIEND_REQ_GET_INVITATION_AWARD = 409;	//领取好友邀请信息
        public const int CS_MSG_FRIEND_RES_GET_INVITATION_AWARD = 410;	//回应领取好友邀请信息
        public const int CS_MSG_FRIEND_REQ_CLEAR_LAST_WEEK_RANK = 411;	//清除
        public const int CS_MSG_FRIEND_RES_CLEAR_LAST_WEEK_RANK = 412;	//清除
        public const int CS_MSG_FRIEND_REQ_GET_FUND = 413;              //申请获取同学粉丝奖赏
        public const int CS_MSG_FRIEND_RES_GET_FUND = 414;              //响应申请获取同学粉丝奖赏
        //好友接力
        public const int CS_MSG_FRIEND_REQ_RELAY_BIND = 415;			//好友接力绑定
        public const int CS_MSG_FRIEND_RES_RELAY_BIND = 416;			//好友接力绑定
        public const int CS_MSG_FRIEND_REQ_GET_RELAYINFO  = 417;		//好友接力请求信息
        public const int CS_MSG_FRIEND_RES_GET_RELAYINFO  = 418;        //好友接力请求信息应答

        //vehicle message:451 - 500
        public const int CS_MSG_VEHICLE_REQ_REFIT_VEHICLE = 451;   //请求软改赛车
        /// <summary>
        /// Vehicle ids run 451 to 464 in request and response pairs.
        /// </summary>
        public const int CS_MSG_VEHICLE_RES_REFIT_VEHICLE = 452;
        public const int CS_MSG_VEHICLE_REQ_UPGRADE_VEHICLE = 453; //请求升级赛车
        public const int CS_MSG_VEHICLE_RES_UPGRADE_VEHICLE = 454;
        public const int CS_MSG_VEHICLE_REQ_ACTIVITY_INFO = 455;    //获取赛车活动
        public const int CS_MSG_VEHICLE_RES_ACTIVITY_INFO = 456;
        public const int CS_MSG_VEHICLE_REQ_DEFAULT_SKILL_INFO = 457; //赛车启用服务器基础赛车的信息
        public const int CS_MSG_VEHICLE_RES_DEFAULT_SKILL_INFO = 458;//赛车启用服务器基础赛车的信息回复
        public const int CS_MSG_VEHICLE_REQ_GET_CHANGE_POWER_CFG = 459; //赛车变身配置请求
        public const int CS_MSG_VEHICLE_RES_GET_CHANGE_POWER_CFG = 460; //赛车变身配置请求回复
        public const int CS_MSG_VEHICLE_REQ_CHANGE_POWER = 461; //赛车普通变身
        public const int CS_MSG_VEHICLE_RES_CHANGE_POWER = 462; //赛车普通变身回复
        public const int CS_MSG_VEHICLE_REQ_REFIT_RCAR = 463;   //请求软改R赛车
        public const int CS_MSG_VEHICLE_RES_REFIT_RCAR = 464;	//回应软改赛车


        //LBS消息:501:-550
        public const int CS_MSG_LBS_REQ_SET_PLAYERPOSITION = 501;      //用户提交基站和GPS信息
        /// <summary>
        /// LBS ids use 501 to 506. The LBS size constants further down also carry "501 - 550" in
        /// their heading, but they are limits, not message ids.
        /// </summary>
        public const int CS_MSG_LBS_RES_SET_PLAYERPOSITION = 502;
        public const int CS_MSG_LBS_REQ_DEL_PLAYERPOSITION = 503;      //清除用户
        public const int CS_MSG_LBS_RES_DEL_PLAYERPOSITION = 504;
        public const int CS_MSG_LBS_REQ_GET_NEARPLAYERLIST = 505;      //获取附近的用户列表
        public const int CS_MSG_LBS_RES_GET_NEARPLAYERLIST = 506;

        //TaskList:551-600
        public const int CS_MSG_TASK_REQ_GET_TASK_LIST = 551; //拉取任务清单
        /// <summary>
        /// Task ids run 551 to 560 in request and response pairs.
        /// </summary>
        public const int CS_MSG_TASK_RES_GET_TASK_LIST = 552;
        public const int CS_MSG_TASK_REQ_GET_TASK_AWARD = 553;   //请求任务奖品
        public const int CS_MSG_TASK_RES_GET_TASK_AWARD = 554;
        public const int CS_MSG_TASK_REQ_GET_ACC_LOGIN_TASK_INFO = 555; //登陆临时数据
        public const int CS_MSG_TASK_RES_GET_ACC_LOGIN_TASK_INFO = 556;

        public const int CS_MSG_TASK_REQ_GET_CONTINUED_LOGIN_AWARD = 557;  //请求连续登陆奖赏
        public const int CS_MSG_TASK_RES_GET_CONTINUED_LOGIN_AWARD = 558;
        /// <summary>
        /// This _IMPL pair drops the TASK_ infix but stays in the task band, right after
        /// CS_MSG_TASK_RES_GET_CONTINUED_LOGIN_AWARD (558), so a search for CS_MSG_TASK_ misses it.
        /// </summary>
        public const int CS_MSG_REQ_GET_CONTINUED_LOGIN_AWARD_IMPL = 559;  //请求连续登陆奖赏
        public const int CS_MSG_RES_GET_CONTINUED_LOGIN_AWARD_IMPL = 560;

        //match message 601 - 650 积分赛比赛修改
        public const int CS_MSG_MATCH_REQ_MATCH_INFO = 601; //积分赛的活动描述，每间隔2-5分钟呢个
        public const int CS_MSG_MATCH_RES_MATCH_INFO = 602;
        public const int CS_MSG_MATCH_REQ_SUBMIT = 603;  //提交成绩的期待
        public const int CS_MSG_MATCH_RES_SUBMIT = 604;
        public const int CS_MSG_MATCH_REQ_TEAM_RANK_LIST = 605; //团队成员表
        public const int CS_MSG_MATCH_RES_TEAM_RANK_LIST = 606;
        public const int CS_MSG_MATCH_REQ_TEAM_RANK_DETAILS = 607; //团队25个玩家的详细排名
        public const int CS_MSG_MATCH_RES_TEAM_RANK_DETAILS = 608;
        public const int CS_MSG_MATCH_REQ_CHANGE_TEAM = 609; //修改队伍的请求
        public const int CS_MSG_MATCH_RES_CHANGE_TEAM = 610;
        public const int CS_MSG_MATCH_REQ_TASK_PACKAGES = 611; //任务包的数据请求
        public const int CS_MSG_MATCH_RES_TASK_PACKAGES = 612;
        /// <summary>
        /// A notification inside the match band: it takes 613 and leaves 614 unassigned, so the
        /// next request is 615.
        /// </summary>
        public const int CS_MSG_MATCH_NTY_TASK_STATUS = 613; //通知主机已完成自己对比赛的行动
        public const int CS_MSG_MATCH_REQ_TASK_AWARD = 615; //奖品状态的请求
        public const int CS_MSG_MATCH_RES_TASK_AWARD = 616;
        public const int CS_MSG_MATCH_REQ_SHARE = 617; //比赛参与后产生的数据的身份证的请求
        public const int CS_MSG_MATCH_RES_SHARE = 618;

        //排行榜消息
        public const int CS_MSG_REQ_WORLD_RANKING = 621; //游戏玩家排行榜的请求和排行榜参与名次
        /// <summary>
        /// The ranking ids 621 to 624 fall inside the 601 to 650 range given for match messages
        /// above.
        /// </summary>
        public const int CS_MSG_RES_WORLD_RANKING = 622;
        public const int CS_MSG_REQ_FRIEND_LAST_WORLD_RANK = 623; //玩家同学上周世界排行榜
        public const int CS_MSG_RES_FRIEND_LAST_WORLD_RANK = 624;

        //支付
        public const int CS_MSG_PAY_REQ_MOL_ORDER = 651; //请求移动的订单
        /// <summary>
        /// Payment ids start the band after the match range at 651 and run to 654.
        /// </summary>
        public const int CS_MSG_PAY_RES_MOL_ORDER = 652;
        public const int CS_MSG_PAY_REQ_ORDER = 653; //请求购买道具的费用订单
        public const int CS_MSG_PAY_RES_ORDER = 654;


        //定义一个IAPTransin倍数的最大长度是64
        public const int SS_MAX_IAPTRANSACTION_LEN = 64;
        public const int MAX_IAPRECEIPT_LEN = 4096;

        //每次最多申请的交易物品数量
        public const int MAX_ITEM_NUM_PER_COMMODITY = 5;
        public const int MAX_CUTOFF_INFO_NUM = 64;

        /// <summary>
        /// A single reserved item id. At 9999 it lies far below the EVTID_* block, which starts at
        /// 10000000, so it can't equal any EVTID_* id.
        /// </summary>
        public const int SPECIAL_RANDOM_CUTOFF_ITEMID = 9999;

        //一次游戏最大支持的道具使用情况
        public const int MAX_START_GAME_USE_ITEM_NUM = 20;

        //一次游戏道具模块选子打包最大模块数
        public const int MAX_PICK_ITEM_NUM = 20;
        //加油相关的事件数
        public const int MAX_GAME_ADD_GAS_EVENT_NUM = 100; //T加油情况
        //穿越检查点的最大数量
        public const int MAX_PASSED_CHECK_POINT_NUM = 50;
        //最大碰撞的赛车种类
        public const int MAX_COLLISIONCAR_TYPE_NUM = 10;

        //速度采样总数
        public const int MAX_SPEED_SAMPLE_NUM = 20;	//速度

        public const int MAX_RACER_SKILL_STAT_NUM = 20;

        /// <summary>
        /// CEGR_GAMEOVER is 0, so a zero-initialized end reason reads as a normal game over rather
        /// than a quit.
        /// </summary>
        public const int CEGR_GAMEOVER = 0;	//正常Game Over
        public const int CEGR_QUIT = 1;	//玩家主动退出

        /// <summary>
        /// EGAGET_PASS_CHECK_POINT is 0, so a zero-filled gas event names a check point pickup.
        /// EGAGET_MAX (7) counts the sources 0 to 6.
        /// </summary>
        public const int EGAGET_PASS_CHECK_POINT = 0;	//通过Check Point拾取
        public const int EGAGET_RACER_SKILL = 1;	//激活选手技能拾取
        public const int EGAGET_USE_EMERGENCY_GAS = 2;	//使用Emergency Gas
        public const int EGAGET_RAND_ITEM = 3;	//使用随机道具
        public const int EGAGET_RCAR_SKILL = 4;	//R赛车技能
        public const int EGAGET_DEFEAT_BOSS = 5;	//击败BOSS获取油量
        public const int EGAGET_PICK_GAS_ITEM = 6;	//拾取固定油量道具
        public const int EGAGET_MAX = 7;


        //游戏结果
        public const int ENM_ASS_B = 1;	//B级评价
        /// <summary>
        /// B, A and S carry the same numbers as VR_B, VR_A and VR_S (1, 2, 3). Zero, which is VR_C
        /// in that list, has no grade here, so a zero-initialized result matches none of these.
        /// </summary>
        public const int ENM_ASS_A = 2;	//A
        public const int ENM_ASS_S = 3;	//S

        //宝箱类型
        public const int EGGT_COIN = 0;	//金币
        /// <summary>
        /// The number in a brick name is not its value: EGGT_BRICK_20 is 2 and EGGT_BRICK_30 is 3.
        /// EGGT_COIN is 0 and EGGT_MAX (4) counts all four.
        /// </summary>
        public const int EGGT_BRICK_10 = 1;	//方块10
        public const int EGGT_BRICK_20 = 2;	//方块20
        public const int EGGT_BRICK_30 = 3;	//方块30
        public const int EGGT_MAX = 4;

        //结尾时费领取项
        public const int EEGF_NEW_RECORD = 0;	//发表历史新纪录
        /// <summary>
        /// Nine values 0 to 8 with no EEGF_MAX, so an array indexed by them needs 9 entries and a
        /// range check has to use EEGF_FIRST_WIN_RATE + 1.
        /// </summary>
        public const int EEGF_TASK_UPDATED = 1;	//任务更新
        public const int EEGF_LEVEL_UP = 2;	//玩家升级啦
        public const int EEGF_NEW_WEEK_RECORD = 3;	//玩家刷新了好友周排行
        public const int EEGF_CAN_SHOWOFF_NEW_RECORD = 4;
        public const int EEGF_CAN_SHOWOFF_NEW_WEEK_RECORD = 5;	//排行榜上面超越N个玩家
        public const int EEGF_CAN_SHOWOFF_FRIEND_EXCCEED = 6;	//超越好友名次
        public const int EEGF_WIN_STATION = 7;
        public const int EEGF_FIRST_WIN_RATE = 8;



        ////////组队比赛/////////
        //TeamName的最大长度
        public const int MAX_TEAM_NAME_LEN = 64;
        public const int MAX_TEAM_POTRAITURL_LEN = 512;
        public const int MAX_TEAM_SLOGAN_LEN = 256;
        //最大队伍数
        public const int MAX_MATCH_TEAM_NUM = 16;
        //个人排行榜的最大名次
        public const int MAX_PLAYER_RANK_NUM = 16;
        //积分赛最大任务数量
        public const int MAX_CLIENT_MATCH_TASK_NUM = 9;
        //玩家态度的最大任务
        public const int MAX_MATCH_TASK_IN_LIST_NUM = 3;
        /// <summary>
        /// Zero means never played, so a zero-initialized field reads as NEVER_PLAYED_MATCH_GAME.
        /// </summary>
        public const int NEVER_PLAYED_MATCH_GAME = 0;//没玩过
        public const int HAS_PLAYED_MATCH_GAME = 1;//玩过
        //比赛菜单的Desc最大长度
        public const int MAX_MENUSTARDESC_LEN = 512;
        //世界赛事菜单描述长度
        public const int MAX_MENUSTARENDDESC_LEN = 512;
        //世界赛事菜单奖励时间描述长度
        public const int MAX_MENUSTARTIME_LEN = 64;
        //世界赛事菜单notlen
        public const int MAX_STARNOTECONTENT_LEN = 1024;
        //世界赛事菜单
        public const int MAX_MENUSTAR_HTTPDESC_LEN = 256;

        //比赛任务包的等级1
        public const int MATCH_TASK_PACKAGE_STAGE_1 = 0;
        /// <summary>
        /// Stage N is stored as N - 1: STAGE_2 is 1 and STAGE_3 is 2. MAX_MATCH_TASK_PACKAGE_STAGE
        /// (3) is their count, so a stage value satisfies 0 &lt;= v &lt; 3.
        /// </summary>
        public const int MATCH_TASK_PACKAGE_STAGE_2 = 1;
        public const int MATCH_TASK_PACKAGE_STAGE_3 = 2;

        public const int MAX_MATCH_TASK_PACKAGE_STAGE = 3;

        //OpenID的最大长度
        public const int SS_MAX_OPENID_LEN = 64;
        public const int SS_MAX_WXACCESSTOKEN_LEN = 512;
        public const int SS_MAX_OPENKEY_LEN = 256;
        //定义CDNFile的数量是100
        public const int MAX_CDN_FILE_NUM = 100;
        //CDNFileURL的最大长度
        public const int MAX_CDN_FILE_URL_LEN = 1024;

        //定义广告的最大数量是32
        public const int MAX_ADINFO_NUM = 32;

        public const int MAX_SVR_INFO_LEN = 1024;

        ///////LBS常量:501 - 550
        public const int SS_MAX_MACADDR_LEN = 64; //目前MAC校准长度还不知道
        public const int SS_MAX_WIFI_CNT = 20; //单词传送中带了就洗笺范围者杯数
        public const int SS_MAX_CELL_CNT = 20; //一次上报的信号站的最大数
        //对于LBS的玩家存在status的状态
        public const int SS_LBS_LOCATION_NOT_EXIST = 0;//LBS的好处还不存在
        /// <summary>
        /// A zero status equals SS_LBS_LOCATION_NOT_EXIST, so an unset status field reads as not
        /// existing.
        /// </summary>
        public const int SS_LBS_LOCATION_EXIST = 1;//LBS的好处存在
        public const int SS_MAX_LBS_PLAYER_LIST_NUM = 128;//返回给玩家的半径最大好处数128

        //task module common const
        //正常登陆累积连续无中断登陆最大登陆返回
        public const int MAX_ACC_LOGIN_TASK_DAY_NUM = 7;

        //领取礼包时候的最大的礼包数量
        public const int MAX_DRAW_LOTTERY_AWARD_NUM = 50;

        //消息分片的长度
        public const int MAX_MSG_SEGMENT_SIZE = 1024;

        public const int MAX_ANTI_DATA_SIZE = 2048;

        //最大物品长度
        public const int MAX_OVERDUE_ITEM_NUM = 128;

        /// <summary>
        /// MAX_GAMEMODE_NUM (10) is its own cap, separate from GM_MAX (8).
        /// </summary>
        public const int MAX_GAMEMODE_NUM = 10;

        /// <summary>
        /// Equal to MAX_ACC_LOGIN_TASK_DAY_NUM (7) but a separate constant; changing one leaves the
        /// other at 7.
        /// </summary>
        public const int MAX_CONTINUED_LOGIN_DAY_NUM = 7;

        //发送压缩消息必须最大尊尼的呢
        public const int MAX_ZIPPED_MSG_SIZE = 131072;

        //MOL定义的OrderID
        public const int MAX_MOL_APPLICATIONCODE_LEN = 50;
        //MOL的CustomerID的最大长度
        public const int MAX_MOL_CUSTOMERID_LEN = 50;
        //MOL的定义的产品ID的最大长度
        public const int MAX_MOL_PRODUCTID_LEN = 32;
        //MOL的产品描述的长度
        public const int MAX_MOL_PRODUCTDESC_LEN = 50;
        public const int MAX_MOL_PAYMENTURL_LEN = 1024;
        //MOL的支付平台的最大的长度
        public const int MAX_MOL_PLATFORM_LEN = 32;
        //MOL的支付通道的最大长度
        public const int MAX_MOL_PAYMENTID_LEN = 50;
        //MOL的Reference
        public const int MAX_MOL_REFERENCEID_LEN = 50;

        public const int MAX_MOL_CURRENCYCODE_LEN = 8;

        public const int MAX_MOL_AMOUNT_LEN = 16;


        public const int MAX_COUNTRY_CODE_LEN = 5;
        public const int MAX_CURRENCY_CODE_LEN = 5;
        public const int MAX_BUY_URL_LEN = 512;
        public const int MAX_TRX_PARA_LEN = 128;

        public const int MAX_VEHICLE_ACTIVITY_NUM = 16;

        //客户端缓存配置文件类型

        public const int ECCFT_COMMODITY = 0;
        /// <summary>
        /// Cache config types run 0 to 16, with ECCFT_MAX (17) as the count. ECCFT_COMMODITY is 0,
        /// so a zero default names the commodity list. Some names use mixed case (ECCFT_MapEvent,
        /// ECCFT_BossInfo), so a search for this group by upper-case name alone can miss them.
        /// </summary>
        public const int ECCFT_VEHICLE = 1;
        public const int ECCFT_DEVICE_ADAPTION_LIST = 2;
        public const int ECCFT_LOCALIZATION = 3;
        public const int ECCFT_RACER_LEVEL = 4;
        public const int ECCFT_REDPOINT_CFG = 5;
        public const int ECCFT_RCAR_LEVEL = 6;
        public const int ECCFT_WEAPON_LEVEL = 7;
        public const int ECCFT_WEAPON_LIST = 8;
        public const int ECCFT_WEAPON_NPC = 9;
        public const int ECCFT_MapEvent = 10;
        public const int ECCFT_BossInfo = 11;
        public const int ECCFT_MECHA_INFO = 12;
        public const int ECCFT_PICK_ITEM = 13;
        public const int ECCFT_STATION_FORMATION = 14;//闯关模式编队类型
        public const int ECCFT_STATION_BASE_FORMATION = 15;//闯关模式基础编队类型
        public const int ECCFT_TALKS = 16;//闯关模式剧情对话类型

        public const int ECCFT_MAX = 17;

        //登陆的标识位
        public const int ELFI_SHOW_TUTORIAL = 0;
        /// <summary>
        /// These are bit indices 0 to 10, not masks; 0 could not be a mask. Test a flag with (flags
        /// &gt;&gt; ELFI_X) &amp; 1 or with flags &amp; (1 &lt;&lt; ELFI_X). Example:
        /// ELFI_DUMMY_PAY is 10, so its mask is 1 &lt;&lt; 10 = 1024.
        /// </summary>
        public const int ELFI_SHOW_PLAT_CHANGE_TIPS = 1;
        public const int ELFI_CAN_SHARE_SNS = 2;
        public const int ELFI_NEED_ENCRYPT = 3;	//加密了	//暂不使用
        public const int ELFI_QQ_VIP = 4;	//暂不使用
        public const int ELFI_WX_CUU_VIP = 5;	//暂不使用
        /// <summary>
        /// Four adjacent indices, 6 to 9. Read together as one field, with BIT0 as the low bit,
        /// they hold 16 values through (flags &gt;&gt; ELFI_ZIP_SIZE_POW_BIT0) &amp; 0xF. Example:
        /// bits 6 and 8 set give 1 + 4 = 5.
        /// </summary>
        public const int ELFI_ZIP_SIZE_POW_BIT0 = 6;	//压缩字典大小
        public const int ELFI_ZIP_SIZE_POW_BIT1 = 7;	//压缩字典大小
        public const int ELFI_ZIP_SIZE_POW_BIT2 = 8;	//压缩字典大小
        public const int ELFI_ZIP_SIZE_POW_BIT3 = 9;	//压缩字典大小
        public const int ELFI_DUMMY_PAY = 10;//开启充值

        //客户端灰度(禁止)的功能模块 对应byte[2048];
        public const int ECTCT_FRIENDBOUNS = 0; //好友分红 = 无。
        /// <summary>
        /// ECTCT_FRIENDBOUNS (0) and ECTCT_LOTTERY (1) lack the DISABLE_ infix that 2 to 13 carry,
        /// yet they are in the same indexed list that ECTCT_MAX (14) counts.
        /// </summary>
        public const int ECTCT_LOTTERY = 1; //幸运大转盘 = 封掉轮盘
        public const int ECTCT_DISABLE_TUTORIAL_GOLD_TIPS = 2; //不提示金币引导 = 无。
        public const int ECTCT_DISABLE_VIP_DISPLAY = 3; //不显示VIP界面 = VIP界面
        public const int ECTCT_DISABLE_REPORT_DATA = 4; //不上报游戏数据 = 本局无数据上报
        public const int ECTCT_DISABLE_GAME_VIP_DISPLAY = 5; //隐藏vip标签 = 无
        public const int ECTCT_DISABLE_COMBO_MODE_DISPLAY = 6; //连击模式 = 无
        public const int ECTCT_DISABLE_RCAR_DISPLAY = 7; //chaoguiche = 无。
        public const int ECTCT_DISABLE_ARENA = 8; //竞技场 = 无
        public const int ECTCT_DISABLE_MOL = 9; //MOL = 无。
        public const int ECTCT_DISABLE_DF_MODE_DISPLAY = 10; // DF模式 = 无
        public const int ECTCT_DISABLE_DF_FRIENDRELAY_DISPLAY = 11; // DF好友接力 = 断开DF模式的连接
        public const int ECTCT_DISABLE_NORMAL_FRIENDRELAY_DISPLAY = 12; //常规好友接力= 无。
        public const int ECTCT_DISABLE_STATION_MODE_DISPLAY = 13; //闯关模式显示
        public const int ECTCT_MAX = 14; //灰色功能最大值

        //QuitReason枚举
        public const int CLOR_QUIT_GAME = 0;
        /// <summary>
        /// Five reasons, 0 to 4, with no CLOR_MAX. CLOR_QUIT_GAME is 0, so a zero-initialized
        /// reason reads as a plain quit.
        /// </summary>
        public const int CLOR_SWITCH_ACCOUNT = 1;
        public const int CLOR_LOGIN_FAILED = 2;
        public const int CLOR_KICKED_BY_SERVER = 3;
        public const int CLOR_REFRESH_TOKEN = 4;

        //payment channel
        public const int EPC_MIN = 0;
        /// <summary>
        /// EPC_MIN (0) and EPC_MAX (2) are sentinels, so EPC_BOKU (1) is the only value in this
        /// list that names a channel.
        /// </summary>
        public const int EPC_BOKU = 1;// boku
        public const int EPC_MAX = 2;
    }
}
