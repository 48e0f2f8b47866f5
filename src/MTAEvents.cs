/// <summary>
/// Holds string names for tracked button and flow events, and MTAPERFEVENT gives numeric codes.
/// Most strings are the constant name without the MTABE_ prefix, in lower case. Because they are
/// const, the values are compiled into each place that uses them, so changing a value requires
/// rebuilding those callers.
/// </summary>
public static class MTABUTTONEVENT
{
	/// <summary>
	/// These first two values carry a btn_ prefix that their names lack, so anything matching on
	/// the string must use the value rather than the name.
	/// </summary>
	public const string MTABE_GUEST_LOGIN = "btn_guest_login";
	public const string MTABE_WECHAT_DOWNLOAD = "btn_wechat_download";
	public const string MTABE_ADD_DIAMOND_CLICK = "add_diamond_click";
	public const string MTABE_JUMP_DIAMOND_SHOP = "jump_diamond_shop";
	public const string MTABE_JUMP_DIAMOND_SHOP_GAS = "jump_diamond_shop_gas";
	public const string MTABE_SHOW_DIAMOND_SHOP = "show_diamond_shop";
	public const string MTABE_BUY_DIAMOND_CLICK = "buy_diamond_click";
	/// <summary>
	/// The diamond purchase gives each stage its own event: the click, order success, payment
	/// success or failure, and final success or failure.
	/// </summary>
	public const string MTABE_BUY_DIAMOND_ORDER_SUCCESS = "buy_diamond_order_success";
	public const string MTABE_BUY_DIAMOND_PAY_SUCCESS = "buy_diamond_pay_success";
	public const string MTABE_BUY_DIAMOND_PAY_FAILURE = "buy_diamond_pay_failure";
	public const string MTABE_BUY_DIAMOND_SUCCESS = "buy_diamond_success";
	public const string MTABE_BUY_DIAMOND_FAILURE = "buy_diamond_failure";
	public const string MTABE_INVITE_FRIEND_SUCCESS = "invite_friend_success";
	public const string MTABE_SHARE_MOMENT_SUCCESS = "share_moment_success";
	public const string MTABE_SHARE_FRIEND_SUCCESS = "share_friend_success";
	public const string MTABE_JOIN_SHARE_CLICK = "join_share_click";
	public const string MTABE_JOIN_SHARE_SUCCESS = "join_share_success";
	public const string MTABE_STAR_SHARE_CLICK = "star_share_click";
	public const string MTABE_STAR_SHARE_SUCCESS = "star_share_success";
	public const string MTABE_SHOW_STAR_SELECT = "show_star_select";
	public const string MTABE_SKIP_STAR_SELECT = "skip_star_select";
	/// <summary>
	/// App start and the login flow have a plain set here and a set with a _1 suffix below. The two
	/// sets use distinct strings, so an event counted under one never counts under the other.
	/// </summary>
	public const string MTABE_APP_START = "app_start";
	public const string MTABE_APP_LOGIN_SPLASH = "app_login_splash";
	public const string MTABE_APP_AUTH_SUCCESS = "app_auth_success";
	public const string MTABE_APP_LOGIN_SUCCESS = "app_login_success";
	public const string MTABE_APP_MAIN_PAGE = "app_main_page";
	/// <summary>
	/// The wx, fb and qk groups repeat the auth, login and main-page steps for each login channel.
	/// The qk group has no auth step, and only wx and fb have an auth-fail event.
	/// </summary>
	public const string MTABE_APP_WX_AUTH_SUCCESS = "app_wx_auth_success";
	public const string MTABE_APP_WX_AUTH_FAIL = "app_wx_auth_fail";
	public const string MTABE_APP_WX_LOGIN_SUCCESS = "app_wx_login_success";
	public const string MTABE_APP_WX_MAIN_PAGE = "app_wx_main_page";
	public const string MTABE_APP_FB_AUTH_SUCCESS = "app_fb_auth_success";
	public const string MTABE_APP_FB_AUTH_FAIL = "app_fb_auth_fail";
	public const string MTABE_APP_FB_LOGIN_SUCCESS = "app_fb_login_success";
	public const string MTABE_APP_FB_MAIN_PAGE = "app_fb_main_page";
	public const string MTABE_APP_QK_LOGIN_SUCCESS = "app_qk_login_success";
	public const string MTABE_APP_QK_MAIN_PAGE = "app_qk_main_page";
	/// <summary>
	/// This _1 set has no counterpart for app_start or for the wx and fb auth-fail events.
	/// </summary>
	public const string MTABE_APP_LOGIN_SPLASH_1 = "app_login_splash_1";
	public const string MTABE_APP_AUTH_SUCCESS_1 = "app_auth_success_1";
	public const string MTABE_APP_LOGIN_SUCCESS_1 = "app_login_success_1";
	public const string MTABE_APP_MAIN_PAGE_1 = "app_main_page_1";
	public const string MTABE_APP_WX_AUTH_SUCCESS_1 = "app_wx_auth_success_1";
	public const string MTABE_APP_WX_LOGIN_SUCCESS_1 = "app_wx_login_success_1";
	public const string MTABE_APP_WX_MAIN_PAGE_1 = "app_wx_main_page_1";
	public const string MTABE_APP_FB_AUTH_SUCCESS_1 = "app_fb_auth_success_1";
	public const string MTABE_APP_FB_LOGIN_SUCCESS_1 = "app_fb_login_success_1";
	public const string MTABE_APP_FB_MAIN_PAGE_1 = "app_fb_main_page_1";
	public const string MTABE_APP_QK_LOGIN_SUCCESS_1 = "app_qk_login_success_1";
	public const string MTABE_APP_QK_MAIN_PAGE_1 = "app_qk_main_page_1";
	public const string MTABE_BTN_WX_LOGIN = "btn_wx_login";
	public const string MTABE_BTN_FB_LOGIN = "btn_fb_login";
	public const string MTABE_BTN_QK_LOGIN = "btn_qk_login";
	public const string MTABE_BTN_WX_DOWNLOAD = "btn_wx_download";
	public const string MTABE_BTN_FB_LOGIN_CONTINUE = "btn_fb_login_continue";
	public const string MTABE_BTN_FB_POSTPERMISSION_SKIP = "btn_fb_postpermission_skip";
	public const string MTABE_BTN_FB_POSTPERMISSION_OK = "btn_fb_postpermission_ok";
	public const string MTABE_UPGRADE_GUIDE_SHOW = "upgrade_guide_show";
	public const string MTABE_UPGRADE_GUIDE_CLICK = "upgrade_guide_click";
	public const string MTABE_WORLD_SHARE_CLICK = "world_share_click";
	public const string MTABE_WORLD_SHARE_SUCCESS = "world_share_success";
	public const string MTABE_FRIEND_RANK_TAB_CLICK = "friend_rank_tab_click";
	public const string MTABE_WORLD_RANK_TAB_CLICK = "world_rank_tab_click";
	/// <summary>
	/// The terms flow has one check event followed by separate agree and cancel buttons.
	/// </summary>
	public const string MTABE_USER_CHECK_TERMS = "user_check_terms";
	public const string MTABE_BTN_TERMS_AGREE = "btn_terms_agree";
	public const string MTABE_BTN_TERMS_CANCEL = "btn_terms_cancel";
	/// <summary>
	/// The qklogin buttons have no exit event. In the qkconnect group (rank, bonus, pvp, invite)
	/// and the qkshare group (game, car, star, world), each entry button has a matching _exit_
	/// event.
	/// </summary>
	public const string MTABE_BTN_QKLOGIN_FB = "btn_qklogin_fb";
	public const string MTABE_BTN_QKLOGIN_WX = "btn_qklogin_wx";
	public const string MTABE_BTN_QKLOGIN_QK = "btn_qklogin_qk";
	public const string MTABE_BTN_QKCONNECT_RANK = "btn_qkconnect_rank";
	public const string MTABE_BTN_QKCONNECT_BONUS = "btn_qkconnect_bonus";
	public const string MTABE_BTN_QKCONNECT_PVP = "btn_qkconnect_pvp";
	public const string MTABE_BTN_QKCONNECT_INVITE = "btn_qkconnect_invite";
	public const string MTABE_BTN_QKCONNECT_EXIT_RANK = "btn_qkconnect_exit_rank";
	public const string MTABE_BTN_QKCONNECT_EXIT_BONUS = "btn_qkconnect_exit_bonus";
	public const string MTABE_BTN_QKCONNECT_EXIT_PVP = "btn_qkconnect_exit_pvp";
	public const string MTABE_BTN_QKCONNECT_EXIT_INVITE = "btn_qkconnect_exit_invite";
	public const string MTABE_BTN_QKSHARE_GAME = "btn_qkshare_game";
	public const string MTABE_BTN_QKSHARE_CAR = "btn_qkshare_car";
	public const string MTABE_BTN_QKSHARE_STAR = "btn_qkshare_star";
	public const string MTABE_BTN_QKSHARE_WORLD = "btn_qkshare_world";
	public const string MTABE_BTN_QKSHARE_EXIT_GAME = "btn_qkshare_exit_game";
	public const string MTABE_BTN_QKSHARE_EXIT_CAR = "btn_qkshare_exit_car";
	public const string MTABE_BTN_QKSHARE_EXIT_STAR = "btn_qkshare_exit_star";
	public const string MTABE_BTN_QKSHARE_EXIT_WORLD = "btn_qkshare_exit_world";
}

/// <summary>
/// Codes are grouped by thousands: 1000s for login and auth, 2000s for entering the main page and
/// starting a game, 3000s for diamond queries and purchases, 4000s for score commits and rank list
/// refresh, and 10000 for connecting to the server.
/// </summary>
public enum MTAPERFEVENT
{
	MTAPE_WECHAT_AUTH = 1001,
	MTAPE_GAME_LOGIN = 1002,
	MTAPE_FACEBOOK_AUTH = 1003,
	MTAPE_ENTER_MAIN = 2001,
	MTAPE_START_GAME = 2002,
	MTAPE_QUERY_DIAMONDS = 3001,
	MTAPE_BUY_DIAMONDS = 3002,
	MTAPE_BUY_HEARTS = 3003,
	MTAPE_BUY_GOLDS = 3004,
	MTAPE_COMMIT_SCORE = 4001,
	MTAPE_REFRESH_RANKLIST = 4002,
	MTAPE_CONNECT_SERVER = 10000,
}
