/*
 * Holds fixed integer limits and code values for resource data, plus a class that returns fixed
 * identifying details about the resource library. SSResMacros contains only compile-time
 * constants, so callers read them directly, with no shared state or call order to respect.
 * MetaLib's static methods take no input and return the same literal on every call.
 */
namespace SSRes {
    public class SSResMacros {
        public const int STRING_LENGTH_MAX_NAME_VEHICLE = 16;
        public const int STRING_LENGTH_MAX_RESNAME_VEHICLE = 32;
        public const int STRING_LENGTH_MAX_DESC_VEHICLE = 256;

        public const int STRING_LENGTH_MAX = 256;
        public const int STRING_LENGTH_MAX_NAME_THING = 16;

        /// <summary>
        /// TT_MIN at 0 and TT_MAX at 8 bracket the seven TT codes, 1 through 7. A check such as
        /// value &gt; TT_MIN &amp;&amp; value &lt; TT_MAX accepts exactly those seven.
        /// </summary>
        public const int TT_MIN = 0;
        public const int TT_VEHICLE = 1;
        public const int TT_RACER = 2;
        public const int TT_ITEM = 3;
        public const int TT_VIRTUAL = 4;
        public const int TT_AVATAR = 5;
        public const int TT_PLAYER_WEAPON = 6;
        public const int TT_BOSS_WEAPON = 7;
        public const int TT_MAX = 8;
        public const int STRING_LENGTH_MAX_TALKS = 256;
        public const int STRING_LENGTH_MAX_NPC_NAME = 32;
        public const int STRING_LENGTH_MAX_NPC_HEAD_ID = 20;
        /// <summary>
        /// LEFT and RIGHT are 0 and 1, so 1 - side turns one into the other. For example, 1 - LEFT
        /// gives 1, which is RIGHT.
        /// </summary>
        public const int LEFT = 0;
        public const int RIGHT = 1;
        public const int STRING_LENGTH_MAX_STATION_ITEM = 256;
        public const int SHARE_DATA_CONFIG_SIZE = 32;
        public const int SHARE_DATA_CONFIG_URL_SIZE = 128;
        public const int STRING_LENGTH_MAX_NAME_REDPOINT = 64;
        public const int STRING_LENGTH_MAX_SHOW_SKILL = 16;
        public const int STRING_LENGTH_MAX_NAME_SKILL = 32;
        public const int STRING_LENGTH_MAX_DESC_SKILL = 256;
        public const int STRING_LENGTH_MAX_REF_NAME_SKILL = 32;
        public const int STRING_LENGTH_MAX_NAME_ITEM = 16;
        public const int STRING_LENGTH_MAX_RESNAME_ITEM = 32;
        public const int STRING_LENGTH_MAX_DESC_ITEM = 256;
        /// <summary>
        /// The EICT codes are 0 and 1 and have no MAX entry, unlike the EPC, WT and ESTT groups.
        /// </summary>
        public const int EICT_IN_GAME_MANUAL = 0;
        public const int EICT_ON_GAME_BEGIN_AUTO = 1;
        public const int STRING_LENGTH_MAX_NAME_COUNTRY = 4;
        public const int STRING_LENGTH_MAX_NAME_CURRENCY = 4;
        public const int STRING_LENGTH_MAX_STRING_PRICE = 16;
        /// <summary>
        /// EPC_MAX at 4 equals the number of EPC codes, 0 through 3, so it can size an array
        /// indexed by them.
        /// </summary>
        public const int EPC_GOOGLE_WALLET = 0;
        public const int EPC_MOL_CASH = 1;
        public const int EPC_MOL_DIRECT = 2;
        public const int EPC_BOKU = 3;
        public const int EPC_MAX = 4;
        public const int STRING_LENGTH_MAX_RESNAME_WEAPON = 64;
        /// <summary>
        /// WT codes begin after WT_MIN at 0, which gives 1 through 3 below WT_MAX at 4.
        /// </summary>
        public const int WT_MIN = 0;
        public const int WT_MACHINEGUN = 1;
        public const int WT_LASER = 2;
        public const int WT_MISSILERY = 3;
        public const int WT_MAX = 4;
        public const int STRING_LENGTH_MAX_RESNAME_WEAPON_BULLET = 64;
        public const int STRING_LENGTH_MAX_RESNAME_TRACK = 32;
        public const int STRING_LENGTH_MAX_NAME_BOSS = 16;
        public const int COMMODITY_MAX_NAMELEN = 16;
        /// <summary>
        /// COMMODITY_MAX_DESCLEN is 255, one less than the 256 used by the other description
        /// limits.
        /// </summary>
        public const int COMMODITY_MAX_DESCLEN = 255;
        public const int COMMODITY_MAX_PACKEDITEM_NUM = 5;
        public const int MAX_COMMODITY_TAB_SIZE = 20000;
        /// <summary>
        /// ESTT codes run from 0 through 14 with no gaps, and ESTT_MAX at 15 is one past the last.
        /// </summary>
        public const int ESTT_NOT_FOR_SALE = 0;
        public const int ESTT_OFF_SHELF = 1;
        public const int ESTT_DRAWLOTTERY = 2;
        public const int ESTT_VIP_DISCOUNT = 3;
        public const int ESTT_VIP_EXCLUSIVE = 4;
        public const int ESTT_WX_EXCLUSIVE = 5;
        public const int ESTT_QQ_EXCLUSIVE = 6;
        public const int ESTT_RETURN_BACK = 7;
        public const int ESTT_EIGHT_FIVE_DISCOUNT = 8;
        public const int ESTT_EIGHT_DISCOUNT = 9;
        public const int ESTT_SEVEN_DISCOUNT = 10;
        public const int ESTT_SIX_DISCOUNT = 11;
        public const int ESTT_FIVE_DISCOUNT = 12;
        public const int ESTT_RETURN_BACK_LUCK_POINT = 13;
        public const int ESTT_KILL_BOSS = 14;
        public const int ESTT_MAX = 15;
        /// <summary>
        /// EIVT codes run from 0 to 2 and have no MAX entry.
        /// </summary>
        public const int EIVT_FORMAL = 0;
        public const int EIVT_DF = 1;
        public const int EIVT_ = 2;
        public const int STRING_LENGTH_MAX_ANDROID_MODEL = 256;
    }
    /// <summary>
    /// Each method returns a literal without reading or changing any state.
    /// </summary>
    public class MetaLib {
        public static int getVersion() {
            return 1;
        }

        public static string getName() {
            return "SSRes";
        }

        /// <summary>
        /// The digest is a fixed hex literal and is not computed at run time, so it changes only
        /// when this string is edited.
        /// </summary>
        public static string getMd5Sum() {
            return "ba8c686b67eb092c6a928c38fc64f047";
        }

        public static string getTdrVersion() {
            return "2.6.2, build at 20121220";
        }
    }
}
