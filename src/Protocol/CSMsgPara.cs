/*
 * Declares CSMsgPara, an object with one public field, or slot, for each of many CS-prefixed
 * types. Every slot starts null, so a new instance holds nothing until a caller assigns one. Most
 * fields come in adjacent Req/Res pairs, and some Nty-named fields stand alone. A field's name
 * does not always match its type's name. Beside the fields sit uint numbers: BASEVERSION and
 * CURRVERSION for the whole class, and VERSION_ constants tied by name to some fields, each
 * between 1 and 136. The class keeps no shared mutable state, and its members need no particular
 * call order.
 */
namespace Protocol
{
 public partial class CSMsgPara
 {
  /// <summary>
  /// BASEVERSION is 1 and CURRVERSION is 136, and every VERSION_ constant below falls inside that
  /// closed range. The lowest is VERSION_stReqGetVehicleActivityInfoPara at 7, and the highest are
  /// the two RechargeEnergy constants at 118, so 1 &lt;= 7 and 118 &lt;= 136. Both are static
  /// readonly, not const. Their values are fixed when the type initializes and are not copied into
  /// other assemblies at compile time, so they cannot be used as switch case labels or attribute
  /// arguments.
  /// </summary>
  public static readonly uint BASEVERSION = (uint)1;
  /// <summary>
  /// Every VERSION_ value is at most this number. Lowering CURRVERSION to 100, for example, would
  /// leave the six 110 constants and the two 118 constants above it. A new VERSION_ constant above
  /// 136 would likewise end that relation unless CURRVERSION rises with it.
  /// </summary>
  public static readonly uint CURRVERSION = (uint)136;
  /// <summary>
  /// The first slot has no Req partner, unlike the paired fields that begin with stReqHelloPara.
  /// </summary>
  public CSDummyResPara stDummyResPara;
  /// <summary>
  /// Fields without a VERSION_ constant after them, like this pair, have no per-field number of
  /// their own. Only the two class-wide values exist beside them.
  /// </summary>
  public CSReqHelloPara stReqHelloPara;
  public CSResHelloPara stResHelloPara;
  public CSReqLoginPara stReqLoginPara;
  public CSResLoginPara stResLoginPara;
  /// <summary>
  /// Nty-named fields such as this one have no Req or Res partner next to them; they stand alone in
  /// the declaration order.
  /// </summary>
  public CSNtySvrKickOffPara stNtySvrKickOffPara;
  public CSReqDebugMsgPara stReqDebugMsgPara;
  public CSResDebugMsgPara stResDebugMsgPara;
  public CSReqLogoutPara stReqLogoutPara;
  public CSResLogoutPara stResLogoutPara;
  public CSReqRefillTirePara stReqRefillTirePara;
  public CSResRefillTirePara stResRefillTirePara;
  public CSReqGetMailPara stReqGetMailPara;
  public CSResGetMailPara stResGetMailPara;
  public CSReqDeleteMailPara stReqDeleteMailPara;
  public CSResDeleteMailPara stResDeleteMailPara;
  public CSNtyRefreshTokenPara stNtyRefreshTokenPara;
  public CSReqSwitchLanguagePara stReqSwitchLanguagePara;
  public CSResSwitchLanguagePara stResSwitchLanguagePara;
  public CSReqGetFloatingLayerADPara stReqGetFloatingLayerADPara;
  public CSResGetFloatingLayerADPara stResGetFloatingLayerADPara;
  public CSNtySystemBroadcastPara stNtySystemBroadcastPara;
  public CSNtyTriggerUpdateTrophyPara stNtyTriggerUpdateTrophyPara;
  public CSReqSendMsgToStrangerPara stReqSendMsgToStrangerPara;
  public CSResSendMsgToStrangerPara stResSendMsgToStrangerPara;
  public CSNtyAchievementUpdatedPara stNtyAchievementUpdatedPara;
  public CSReqSendOpenPlatTipsPara stReqSendOpenPlatTipsPara;
  public CSResSendOpenPlatTipsPara stResSendOpenPlatTipsPara;
  public CSNtyLevelUpPara stNtyLevelUpPara;
  public CSNtyTaskUpdatedPara stNtyTaskUpdatedPara;
  public CSReqDeleteMailBatchPara stReqDeleteMailBatchPara;
  public CSResDeleteMailBatchPara stResDeleteMailBatchPara;
  public CSNtyMailUpdatedPara stNtyMailUpdatedPara;
  public CSReqGetRookieAwardPara stReqGetRookieAwardPara;
  public CSResGetRookieAwardPara stResGetRookieAwardPara;
  public CSReqUpgradeRacerSkillPara stReqUpgradeRacerSkillPara;
  public CSResUpgradeRacerSkillPara stResUpgradeRacerSkillPara;
  public CSReqGetLotteryInfoPara stReqGetLotteryInfoPara;
  public CSResGetLotteryInfoPara stResGetLotteryInfoPara;
  public CSReqDrawLotteryPara stReqDrawLotteryPara;
  public CSResDrawLotteryPara stResDrawLotteryPara;
  public CSReqGetRandomItemPara stReqGetRandomItemPara;
  public CSResGetRandomItemPara stResGetRandomItemPara;
  /// <summary>
  /// These two Nty fields sit between pairs, and neither has a VERSION_ constant.
  /// </summary>
  public CSNtyMsgSegmentPara stNtyMsgSegmentPara;
  public CSNtyMsgUnpackFailedPara stNtyMsgUnpackFailedPara;
  /// <summary>
  /// From here on, each VERSION_ constant is declared right after the field it names and takes that
  /// field's name after the VERSION_ prefix. Both halves of a Req/Res pair get the same number,
  /// here 15 for each.
  /// </summary>
  public CSReqReportAntiDataPara stReqReportAntiDataPara;
  public readonly static uint VERSION_stReqReportAntiDataPara = (uint)15;
  public CSResReportAntiDataPara stResReportAntiDataPara;
  public readonly static uint VERSION_stResReportAntiDataPara = (uint)15;
  public CSReqGetAdsPara stReqGetAdsPara;
  public CSResGetAdsPara stResGetAdsPara;
  /// <summary>
  /// A lone Nty field can also have its own constant; this one is 21, and no other field shares it.
  /// </summary>
  public CSNtyItemOverduePara stNtyItemOverduePara;
  public readonly static uint VERSION_stNtyItemOverduePara = (uint)21;
  public CSReqGetGameModeInfoPara stReqGetGameModeInfoPara;
  public readonly static uint VERSION_stReqGetGameModeInfoPara = (uint)28;
  public CSResGetGameModeInfoPara stResGetGameModeInfoPara;
  public readonly static uint VERSION_stResGetGameModeInfoPara = (uint)28;
  /// <summary>
  /// stReqSendZippedMsgPara is numbered together with stNtyRecvZippedMsgPara, not with a Res field,
  /// and both carry 53. The GetMatchPlayerNumInfo constants further down also carry 53, so one
  /// number can tag fields from unrelated groups.
  /// </summary>
  public CSReqSendZippedMsgPara stReqSendZippedMsgPara;
  public readonly static uint VERSION_stReqSendZippedMsgPara = (uint)53;
  public CSNtyRecvZippedMsgPara stNtyRecvZippedMsgPara;
  public readonly static uint VERSION_stNtyRecvZippedMsgPara = (uint)53;
  /// <summary>
  /// The IconInfo pair has no constants, though it sits between numbered groups.
  /// </summary>
  public CSReqGetIconInfoPara stReqGetIconInfoPara;
  public CSResGetIconInfoPara stResGetIconInfoPara;
  /// <summary>
  /// At 118, these two are the highest per-field numbers in the class, still below CURRVERSION's
  /// 136.
  /// </summary>
  public CSReqRechargeEnergyPara stReqRechargeEnergyPara;
  public readonly static uint VERSION_stReqRechargeEnergyPara = (uint)118;
  public CSResRechargeEnergyPara stResRechargeEnergyPara;
  public readonly static uint VERSION_stResRechargeEnergyPara = (uint)118;
  /// <summary>
  /// Player-info, balance, flag, visible-info and achievement pairs run without constants until the
  /// racer-skill pair.
  /// </summary>
  public CSReqPlayerInfoPara stReqPlayerInfoPara;
  public CSResPlayerInfoPara stResPlayerInfoPara;
  public CSReqGetBalancePara stReqGetBalancePara;
  public CSResGetBalancePara stResGetBalancePara;
  public CSReqSetPrivacyFlagPara stReqSetPrivacyFlagPara;
  public CSResSetPrivacyFlagPara stResSetPrivacyFlagPara;
  public CSReqSetOptionFlagPara stReqSetOptionFlagPara;
  public CSResSetOptionFlagPara stResSetOptionFlagPara;
  public CSReqGetPlayerVisibleInfoPara stReqGetPlayerVisibleInfoPara;
  public CSResGetPlayerVisibleInfoPara stResGetPlayerVisibleInfoPara;
  public CSReqGetAchievementInfoPara stReqGetAchievementInfoPara;
  public CSResGetAchievementInfoPara stResGetAchievementInfoPara;
  /// <summary>
  /// The field is stReqGetRacerDFSkillPara, but its type is CSReqGetDFModeRacerSkillPara. The
  /// VERSION_ constant follows the field name, so searching by the type name will not find it.
  /// </summary>
  public CSReqGetDFModeRacerSkillPara stReqGetRacerDFSkillPara;
  public readonly static uint VERSION_stReqGetRacerDFSkillPara = (uint)77;
  public CSResGetDFModeRacerSkillPara stResGetRacerDFSkillPara;
  public readonly static uint VERSION_stResGetRacerDFSkillPara = (uint)77;
  public CSReqPlayerBindOpenIdPara stReqPlayerBindOpenIdPara;
  public CSResPlayerBindOpenIdPara stResPlayerBindOpenIdPara;
  public CSReqStartGamePara stReqStartGamePara;
  public CSResStartGamePara stResStartGamePara;
  public CSReqEndGamePara stReqEndGamePara;
  public CSResEndGamePara stResEndGamePara;
  public CSReqBuyEmergencyGasPara stReqBuyEmergencyGasPara;
  public CSResBuyEmergencyGasPara stResBuyEmergencyGasPara;
  public CSReqUseEmergencyGasPara stReqUseEmergencyGasPara;
  public CSResUseEmergencyGasPara stResUseEmergencyGasPara;
  /// <summary>
  /// Constants are not in value order along the class. RechargeEnergy at 118 is followed by the
  /// racer-skill pair at 77, then 24 here. A value cannot be inferred from where it is declared.
  /// </summary>
  public CSReqGetMatchInfoPara stReqGetMatchInfoPara;
  public readonly static uint VERSION_stReqGetMatchInfoPara = (uint)24;
  public CSResGetMatchInfoPara stResGetMatchInfoPara;
  public readonly static uint VERSION_stResGetMatchInfoPara = (uint)24;
  /// <summary>
  /// JoinMatch and TakeMatchAward both use 26, so four adjacent constants share one value.
  /// </summary>
  public CSReqJoinMatchPara stReqJoinMatchPara;
  public readonly static uint VERSION_stReqJoinMatchPara = (uint)26;
  public CSResJoinMatchPara stResJoinMatchPara;
  public readonly static uint VERSION_stResJoinMatchPara = (uint)26;
  public CSReqTakeMatchAwardPara stReqTakeMatchAwardPara;
  public readonly static uint VERSION_stReqTakeMatchAwardPara = (uint)26;
  public CSResTakeMatchAwardPara stResTakeMatchAwardPara;
  public readonly static uint VERSION_stResTakeMatchAwardPara = (uint)26;
  /// <summary>
  /// The cheat-report pair carries 33, which falls between the 26 above and the 42 group below.
  /// </summary>
  public CSReqReportMatchCheatPara stReqReportMatchCheatPara;
  public readonly static uint VERSION_stReqReportMatchCheatPara = (uint)33;
  public CSResReportMatchCheatPara stResReportMatchCheatPara;
  public readonly static uint VERSION_stResReportMatchCheatPara = (uint)33;
  /// <summary>
  /// Ten constants in a row, from here to stNtyPVPMatchingTimeoutPara, all carry 42. These include
  /// the two lone Nty fields in the block.
  /// </summary>
  public CSReqGetPVPMatchInfoPara stReqGetPVPMatchInfoPara;
  public readonly static uint VERSION_stReqGetPVPMatchInfoPara = (uint)42;
  public CSResGetPVPMatchInfoPara stResGetPVPMatchInfoPara;
  public readonly static uint VERSION_stResGetPVPMatchInfoPara = (uint)42;
  public CSReqJoinPVPMatchPara stReqJoinPVPMatchPara;
  public readonly static uint VERSION_stReqJoinPVPMatchPara = (uint)42;
  public CSResJoinPVPMatchPara stResJoinPVPMatchPara;
  public readonly static uint VERSION_stResJoinPVPMatchPara = (uint)42;
  public CSReqCancelJoinPVPMatchPara stReqCancelJoinPVPMatchPara;
  public readonly static uint VERSION_stReqCancelJoinPVPMatchPara = (uint)42;
  public CSResCancelJoinPVPMatchPara stResCancelJoinPVPMatchPara;
  public readonly static uint VERSION_stResCancelJoinPVPMatchPara = (uint)42;
  public CSNtyPVPMatchReadyPara stNtyPVPMatchReadyPara;
  public readonly static uint VERSION_stNtyPVPMatchReadyPara = (uint)42;
  public CSReqGetPVPMatchRivalInfoPara stReqGetPVPMatchRivalInfoPara;
  public readonly static uint VERSION_stReqGetPVPMatchRivalInfoPara = (uint)42;
  public CSResGetPVPMatchRivalInfoPara stResGetPVPMatchRivalInfoPara;
  public readonly static uint VERSION_stResGetPVPMatchRivalInfoPara = (uint)42;
  public CSNtyPVPMatchingTimeoutPara stNtyPVPMatchingTimeoutPara;
  public readonly static uint VERSION_stNtyPVPMatchingTimeoutPara = (uint)42;
  /// <summary>
  /// This pair carries 53, the same value as the zipped-message constants declared much earlier.
  /// </summary>
  public CSReqGetMatchPlayerNumInfoPara stReqGetMatchPlayerNumInfoPara;
  public readonly static uint VERSION_stReqGetMatchPlayerNumInfoPara = (uint)53;
  public CSResGetMatchPlayerNumInfoPara stResGetMatchPlayerNumInfoPara;
  public readonly static uint VERSION_stResGetMatchPlayerNumInfoPara = (uint)53;
  /// <summary>
  /// These six fields break the Para suffix pattern: both the types and the field names end without
  /// it. Their constants follow the field names and all equal 110.
  /// </summary>
  public CSReqGetStationInfo stReqGetStationInfo;
  public readonly static uint VERSION_stReqGetStationInfo = (uint)110;
  public CSResGetStationInfo stResGetStationInfo;
  public readonly static uint VERSION_stResGetStationInfo = (uint)110;
  public CSReqUnlockStation stReqUnlockStation;
  public readonly static uint VERSION_stReqUnlockStation = (uint)110;
  public CSResUnlockStation stResUnlockStation;
  public readonly static uint VERSION_stResUnlockStation = (uint)110;
  public CSReqGetStationCfg stReqGetStationCfg;
  public readonly static uint VERSION_stReqGetStationCfg = (uint)110;
  public CSResGetStationCfg stResGetStationCfg;
  public readonly static uint VERSION_stResGetStationCfg = (uint)110;
  /// <summary>
  /// Commodity, IAP, cutoff and item-use pairs carry no constants.
  /// </summary>
  public CSReqBuyCommodityPara stReqBuyCommodityPara;
  public CSResBuyCommodityPara stResBuyCommodityPara;
  public CSReqIapRechargePara stReqIapRechargePara;
  public CSResIapRechargePara stResIapRechargePara;
  public CSReqGetCutoffInfoPara stReqGetCutoffInfoPara;
  public CSResGetCutoffInfoPara stResGetCutoffInfoPara;
  public CSReqUseItemPara stReqUseItemPara;
  public CSResUseItemPara stResUseItemPara;
  /// <summary>
  /// The weapon-upgrade pair is numbered 75, between the 42 and 110 groups by value but declared
  /// after both.
  /// </summary>
  public CSReqUpgradeWeaponPara stReqUpgradeWeaponPara;
  public readonly static uint VERSION_stReqUpgradeWeaponPara = (uint)75;
  public CSResUpgradeWeaponPara stResUpgradeWeaponPara;
  public readonly static uint VERSION_stResUpgradeWeaponPara = (uint)75;
  /// <summary>
  /// Most friend pairs have no constants. Only the two relay groups further down get numbers, 71
  /// and 73, one for each pair.
  /// </summary>
  public CSReqGetFriendListPara stReqGetFriendListPara;
  public CSResGetFriendListPara stResGetFriendListPara;
  public CSReqGetFriendChallengeInfoPara stReqGetFriendChallengeInfoPara;
  public CSResGetFriendChallengeInfoPara stResGetFriendChallengeInfoPara;
  public CSReqSendFriendTireGiftPara stReqSendFriendTireGiftPara;
  public CSResSendFriendTireGiftPara stResSendFriendTireGiftPara;
  public CSReqFriendGetInvitationInfoPara stReqFriendGetInvitationInfoPara;
  public CSResFriendGetInvitationInfoPara stResFriendGetInvitationInfoPara;
  public CSReqFriendGetInvitationAwardPara stReqFriendGetInvitationAwardPara;
  public CSResFriendGetInvitationAwardPara stResFriendGetInvitationAwardPara;
  public CSReqFriendClearLastWeekRankPara stReqFriendClearLastWeekRankPara;
  public CSResFriendClearLastWeekRankPara stResFriendClearLastWeekRankPara;
  public CSReqFriendGetFundPara stReqFriendGetFundPara;
  public CSResFriendGetFundPara stResFriendGetFundPara;
  /// <summary>
  /// The relay bind pair carries 71, two less than the relay info pair that follows.
  /// </summary>
  public CSReqFriendRelayBindPara stReqFriendRelayBindPara;
  public readonly static uint VERSION_stReqFriendRelayBindPara = (uint)71;
  public CSResFriendRelayBindPara stResFriendRelayBindPara;
  public readonly static uint VERSION_stResFriendRelayBindPara = (uint)71;
  public CSReqGetFriendRelayInfoPara stReqGetFriendRelayInfoPara;
  public readonly static uint VERSION_stReqGetFriendRelayInfoPara = (uint)73;
  public CSResGetFriendRelayInfoPara stResGetFriendRelayInfoPara;
  public readonly static uint VERSION_stResGetFriendRelayInfoPara = (uint)73;
  /// <summary>
  /// The refit and upgrade pairs have no constants, while the activity pair right after them
  /// carries 7, the lowest per-field number in the class.
  /// </summary>
  public CSReqRefitVehiclePara stReqRefitVehiclePara;
  public CSResRefitVehiclePara stResRefitVehiclePara;
  public CSReqUpgradeVehiclePara stReqUpgradeVehiclePara;
  public CSResUpgradeVehiclePara stResUpgradeVehiclePara;
  public CSReqGetVehicleActivityInfoPara stReqGetVehicleActivityInfoPara;
  public readonly static uint VERSION_stReqGetVehicleActivityInfoPara = (uint)7;
  public CSResGetVehicleActivityInfoPara stResGetVehicleActivityInfoPara;
  public readonly static uint VERSION_stResGetVehicleActivityInfoPara = (uint)7;
  /// <summary>
  /// From here to stCSResSpecialCarRefitPara, field names start with stCS rather than st. Their
  /// constants keep that prefix, for example VERSION_stCSReqGetVehicleDefSkillInfoPara, so the
  /// names must be matched exactly.
  /// </summary>
  public CSReqGetVehicleDefSkillInfoPara stCSReqGetVehicleDefSkillInfoPara;
  public readonly static uint VERSION_stCSReqGetVehicleDefSkillInfoPara = (uint)18;
  public CSResGetVehicleDefSkillInfoPara stCSResGetVehicleDefSkillInfoPara;
  public readonly static uint VERSION_stCSResGetVehicleDefSkillInfoPara = (uint)18;
  /// <summary>
  /// The change-power config pair and the change-power pair all use 23, giving four equal constants
  /// in a row.
  /// </summary>
  public CSReqGetVehicleChangePowerCfgPara stCSReqGetVehicleChangePowerCfgPara;
  public readonly static uint VERSION_stCSReqGetVehicleChangePowerCfgPara = (uint)23;
  public CSResGetVehicleChangePowerCfgPara stCSResGetVehicleChangePowerCfgPara;
  public readonly static uint VERSION_stCSResGetVehicleChangePowerCfgPara = (uint)23;
  public CSReqChangePowerPara stCSReqChangePowerPara;
  public readonly static uint VERSION_stCSReqChangePowerPara = (uint)23;
  public CSResChangePowerPara stCSResChangePowerPara;
  public readonly static uint VERSION_stCSResChangePowerPara = (uint)23;
  /// <summary>
  /// The special refit pair carries 27, after the 23 group above.
  /// </summary>
  public CSReqSpecialCarRefitPara stCSReqSpecialCarRefitPara;
  public readonly static uint VERSION_stCSReqSpecialCarRefitPara = (uint)27;
  public CSResSpecialCarRefitPara stCSResSpecialCarRefitPara;
  public readonly static uint VERSION_stCSResSpecialCarRefitPara = (uint)27;
  /// <summary>
  /// The position, near-player, task and accumulated-login pairs that follow carry no constants.
  /// </summary>
  public CSReqSetPlayerPositionPara stReqSetPlayerPositionPara;
  public CSResSetPlayerPositionPara stResSetPlayerPositionPara;
  public CSReqDelPlayerPositionPara stReqDelPlayerPositionPara;
  public CSResDelPlayerPositionPara stResDelPlayerPositionPara;
  public CSReqGetNearPlayerListPara stReqGetNearPlayerListPara;
  public CSResGetNearPlayerListPara stResGetNearPlayerListPara;
  public CSReqGetTaskListPara stReqGetTaskListPara;
  public CSResGetTaskListPara stResGetTaskListPara;
  public CSReqGetTaskAwardPara stReqGetTaskAwardPara;
  public CSResGetTaskAwardPara stResGetTaskAwardPara;
  public CSReqGetAccLoginTaskInfoPara stReqGetAccLoginTaskInfoPara;
  public CSResGetAccLoginTaskInfoPara stResGetAccLoginTaskInfoPara;
  /// <summary>
  /// The ContinuedLoginAward pair carries 48, and the Impl pair after it carries 52.
  /// </summary>
  public CSReqGetContinuedLoginAwardPara stReqGetContinuedLoginAwardPara;
  public readonly static uint VERSION_stReqGetContinuedLoginAwardPara = (uint)48;
  public CSResGetContinuedLoginAwardPara stResGetContinuedLoginAwardPara;
  public readonly static uint VERSION_stResGetContinuedLoginAwardPara = (uint)48;
  /// <summary>
  /// The field is named stReqGetContinuedLoginAwardImplPara, but its type is
  /// CSReqGetConLoginAwardImplPara. As elsewhere, the constant follows the field name.
  /// </summary>
  public CSReqGetConLoginAwardImplPara stReqGetContinuedLoginAwardImplPara;
  public readonly static uint VERSION_stReqGetContinuedLoginAwardImplPara = (uint)52;
  public CSResGetConLoginAwardImplPara stResGetContinuedLoginAwardImplPara;
  public readonly static uint VERSION_stResGetContinuedLoginAwardImplPara = (uint)52;
  /// <summary>
  /// No constants appear after this point. The match base, team, task-package, share and ranking
  /// pairs are unnumbered, unlike the earlier match groups.
  /// </summary>
  public CSReqGetMatchBaseInfoPara stReqGetMatchBaseInfoPara;
  public CSResGetMatchBaseInfoPara stResGetMatchBaseInfoPara;
  public CSReqMatchSubmitPara stReqMatchSubmitPara;
  public CSResMatchSubmitPara stResMatchSubmitPara;
  public CSReqGetMatchTeamListPara stReqGetMatchTeamListPara;
  public CSResGetMatchTeamListPara stResGetMatchTeamListPara;
  public CSReqGetMatchTeamDetailsPara stReqGetMatchTeamDetailsPara;
  public CSResGetMatchTeamDetailsPara stResGetMatchTeamDetailsPara;
  public CSReqChangeMatchTeamPara stReqChangeMatchTeamPara;
  public CSResChangeMatchTeamPara stResChangeMatchTeamPara;
  public CSReqGetMatchTaskPackagesPara stReqGetMatchTaskPackagesPara;
  public CSResGetMatchTaskPackagesPara stResGetMatchTaskPackagesPara;
  /// <summary>
  /// A lone Nty field sits inside the match-task block, between the package pair and the award
  /// pair.
  /// </summary>
  public CSNtyMatchTaskUpdatePara stNtyMatchTaskUpdatePara;
  public CSReqGetMatchTaskAwardPara stReqGetMatchTaskAwardPara;
  public CSResGetMatchTaskAwardPara stResGetMatchTaskAwardPara;
  public CSReqMatchSharePara stReqMatchSharePara;
  public CSResMatchSharePara stResMatchSharePara;
  public CSReqMatchWorldRankingPara stReqMatchWorldRankingPara;
  public CSResMatchWorldRankingPara stResMatchWorldRankingPara;
  public CSReqMatchFriendLastWorldRankPara stReqMatchFriendLastWorldRankPara;
  public CSResMatchFriendLastWorldRankPara stResMatchFriendLastWorldRankPara;
  /// <summary>
  /// These are the last two pairs declared. After them, only the constructor remains.
  /// </summary>
  public CSReqPayMOLOrderPara stReqPayMOLOrderPara;
  public CSResPayMOLOrderPara stResPayMOLOrderPara;
  public CSReqPayOrderPara stReqPayOrderPara;
  public CSResPayOrderPara stResPayOrderPara;

  /// <summary>
  /// The constructor takes no arguments and makes 191 assignments, one for each instance field
  /// declared above, in the same order. It sets each field to null. The static readonly constants
  /// belong to the type, so this body does not touch them. After construction every slot reads
  /// null, and a caller that reads a field must test it before using its members. Setting one slot
  /// on an instance leaves every other slot null.
  /// </summary>
  public CSMsgPara()
  {
   // No assignment reads another field, so the order of these statements does not affect the
   // result.
   stDummyResPara = null;
   stReqHelloPara = null;
   stResHelloPara = null;
   stReqLoginPara = null;
   stResLoginPara = null;
   stNtySvrKickOffPara = null;
   stReqDebugMsgPara = null;
   stResDebugMsgPara = null;
   stReqLogoutPara = null;
   stResLogoutPara = null;
   stReqRefillTirePara = null;
   stResRefillTirePara = null;
   stReqGetMailPara = null;
   stResGetMailPara = null;
   stReqDeleteMailPara = null;
   stResDeleteMailPara = null;
   stNtyRefreshTokenPara = null;
   stReqSwitchLanguagePara = null;
   stResSwitchLanguagePara = null;
   stReqGetFloatingLayerADPara = null;
   stResGetFloatingLayerADPara = null;
   stNtySystemBroadcastPara = null;
   stNtyTriggerUpdateTrophyPara = null;
   stReqSendMsgToStrangerPara = null;
   stResSendMsgToStrangerPara = null;
   stNtyAchievementUpdatedPara = null;
   stReqSendOpenPlatTipsPara = null;
   stResSendOpenPlatTipsPara = null;
   stNtyLevelUpPara = null;
   stNtyTaskUpdatedPara = null;
   stReqDeleteMailBatchPara = null;
   stResDeleteMailBatchPara = null;
   stNtyMailUpdatedPara = null;
   stReqGetRookieAwardPara = null;
   stResGetRookieAwardPara = null;
   stReqUpgradeRacerSkillPara = null;
   stResUpgradeRacerSkillPara = null;
   stReqGetLotteryInfoPara = null;
   stResGetLotteryInfoPara = null;
   stReqDrawLotteryPara = null;
   stResDrawLotteryPara = null;
   stReqGetRandomItemPara = null;
   stResGetRandomItemPara = null;
   stNtyMsgSegmentPara = null;
   stNtyMsgUnpackFailedPara = null;
   stReqReportAntiDataPara = null;
   stResReportAntiDataPara = null;
   stReqGetAdsPara = null;
   stResGetAdsPara = null;
   stNtyItemOverduePara = null;
   stReqGetGameModeInfoPara = null;
   stResGetGameModeInfoPara = null;
   stReqSendZippedMsgPara = null;
   stNtyRecvZippedMsgPara = null;
   stReqGetIconInfoPara = null;
   stResGetIconInfoPara = null;
   stReqRechargeEnergyPara = null;
   stResRechargeEnergyPara = null;
   stReqPlayerInfoPara = null;
   stResPlayerInfoPara = null;
   stReqGetBalancePara = null;
   stResGetBalancePara = null;
   stReqSetPrivacyFlagPara = null;
   stResSetPrivacyFlagPara = null;
   stReqSetOptionFlagPara = null;
   stResSetOptionFlagPara = null;
   stReqGetPlayerVisibleInfoPara = null;
   stResGetPlayerVisibleInfoPara = null;
   stReqGetAchievementInfoPara = null;
   stResGetAchievementInfoPara = null;
   // The racer-skill pair is cleared under its field names, stReqGetRacerDFSkillPara and its Res
   // partner, not under its type names.
   stReqGetRacerDFSkillPara = null;
   stResGetRacerDFSkillPara = null;
   stReqPlayerBindOpenIdPara = null;
   stResPlayerBindOpenIdPara = null;
   stReqStartGamePara = null;
   stResStartGamePara = null;
   stReqEndGamePara = null;
   stResEndGamePara = null;
   stReqBuyEmergencyGasPara = null;
   stResBuyEmergencyGasPara = null;
   stReqUseEmergencyGasPara = null;
   stResUseEmergencyGasPara = null;
   stReqGetMatchInfoPara = null;
   stResGetMatchInfoPara = null;
   stReqJoinMatchPara = null;
   stResJoinMatchPara = null;
   stReqTakeMatchAwardPara = null;
   stResTakeMatchAwardPara = null;
   stReqReportMatchCheatPara = null;
   stResReportMatchCheatPara = null;
   stReqGetPVPMatchInfoPara = null;
   stResGetPVPMatchInfoPara = null;
   stReqJoinPVPMatchPara = null;
   stResJoinPVPMatchPara = null;
   stReqCancelJoinPVPMatchPara = null;
   stResCancelJoinPVPMatchPara = null;
   stNtyPVPMatchReadyPara = null;
   stReqGetPVPMatchRivalInfoPara = null;
   stResGetPVPMatchRivalInfoPara = null;
   stNtyPVPMatchingTimeoutPara = null;
   stReqGetMatchPlayerNumInfoPara = null;
   stResGetMatchPlayerNumInfoPara = null;
   // The Station fields, which lack the Para suffix, are cleared under those exact names.
   stReqGetStationInfo = null;
   stResGetStationInfo = null;
   stReqUnlockStation = null;
   stResUnlockStation = null;
   stReqGetStationCfg = null;
   stResGetStationCfg = null;
   stReqBuyCommodityPara = null;
   stResBuyCommodityPara = null;
   stReqIapRechargePara = null;
   stResIapRechargePara = null;
   stReqGetCutoffInfoPara = null;
   stResGetCutoffInfoPara = null;
   stReqUseItemPara = null;
   stResUseItemPara = null;
   stReqUpgradeWeaponPara = null;
   stResUpgradeWeaponPara = null;
   stReqGetFriendListPara = null;
   stResGetFriendListPara = null;
   stReqGetFriendChallengeInfoPara = null;
   stResGetFriendChallengeInfoPara = null;
   stReqSendFriendTireGiftPara = null;
   stResSendFriendTireGiftPara = null;
   stReqFriendGetInvitationInfoPara = null;
   stResFriendGetInvitationInfoPara = null;
   stReqFriendGetInvitationAwardPara = null;
   stResFriendGetInvitationAwardPara = null;
   stReqFriendClearLastWeekRankPara = null;
   stResFriendClearLastWeekRankPara = null;
   stReqFriendGetFundPara = null;
   stResFriendGetFundPara = null;
   stReqFriendRelayBindPara = null;
   stResFriendRelayBindPara = null;
   stReqGetFriendRelayInfoPara = null;
   stResGetFriendRelayInfoPara = null;
   stReqRefitVehiclePara = null;
   stResRefitVehiclePara = null;
   stReqUpgradeVehiclePara = null;
   stResUpgradeVehiclePara = null;
   stReqGetVehicleActivityInfoPara = null;
   stResGetVehicleActivityInfoPara = null;
   // The stCS-prefixed fields are cleared under their full prefixed names, matching their
   // declarations.
   stCSReqGetVehicleDefSkillInfoPara = null;
   stCSResGetVehicleDefSkillInfoPara = null;
   stCSReqGetVehicleChangePowerCfgPara = null;
   stCSResGetVehicleChangePowerCfgPara = null;
   stCSReqChangePowerPara = null;
   stCSResChangePowerPara = null;
   stCSReqSpecialCarRefitPara = null;
   stCSResSpecialCarRefitPara = null;
   stReqSetPlayerPositionPara = null;
   stResSetPlayerPositionPara = null;
   stReqDelPlayerPositionPara = null;
   stResDelPlayerPositionPara = null;
   stReqGetNearPlayerListPara = null;
   stResGetNearPlayerListPara = null;
   stReqGetTaskListPara = null;
   stResGetTaskListPara = null;
   stReqGetTaskAwardPara = null;
   stResGetTaskAwardPara = null;
   stReqGetAccLoginTaskInfoPara = null;
   stResGetAccLoginTaskInfoPara = null;
   stReqGetContinuedLoginAwardPara = null;
   stResGetContinuedLoginAwardPara = null;
   // The Impl pair is cleared by its field name, which differs from its
   // CSReqGetConLoginAwardImplPara type name.
   stReqGetContinuedLoginAwardImplPara = null;
   stResGetContinuedLoginAwardImplPara = null;
   stReqGetMatchBaseInfoPara = null;
   stResGetMatchBaseInfoPara = null;
   stReqMatchSubmitPara = null;
   stResMatchSubmitPara = null;
   stReqGetMatchTeamListPara = null;
   stResGetMatchTeamListPara = null;
   stReqGetMatchTeamDetailsPara = null;
   stResGetMatchTeamDetailsPara = null;
   stReqChangeMatchTeamPara = null;
   stResChangeMatchTeamPara = null;
   stReqGetMatchTaskPackagesPara = null;
   stResGetMatchTaskPackagesPara = null;
   stNtyMatchTaskUpdatePara = null;
   stReqGetMatchTaskAwardPara = null;
   stResGetMatchTaskAwardPara = null;
   stReqMatchSharePara = null;
   stResMatchSharePara = null;
   stReqMatchWorldRankingPara = null;
   stResMatchWorldRankingPara = null;
   stReqMatchFriendLastWorldRankPara = null;
   stResMatchFriendLastWorldRankPara = null;
   // These final lines match the last declared fields. A field added to the declarations needs its
   // own line here for this list to keep matching them one to one.
   stReqPayMOLOrderPara = null;
   stResPayMOLOrderPara = null;
   stReqPayOrderPara = null;
   stResPayOrderPara = null;
  }
 }
}
