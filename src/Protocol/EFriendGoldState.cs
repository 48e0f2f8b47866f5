namespace Protocol
{
	/// <summary>
	/// Friend fund state of one friend (ClientFriendInfo.bFriendFundStatus); the values are the FFS_
	/// constants of ProtocolMacros.
	/// </summary>
	public enum EFriendGoldState
	{
		AGFS_WAITTING = ProtocolMacros.FFS_CAN_NOT_TAKE,
		AGFS_GIVED = ProtocolMacros.FFS_CAN_TAKE,
		AGFS_NOFRIEND = ProtocolMacros.FFS_FRIEND_NOT_LOGIN_TODAY_CAN_SEND_TIPS,
		AGFS_TAKED = ProtocolMacros.FFS_ALREADY_TAKEN_TODAY,
		AGFS_EXPIRED = ProtocolMacros.FFS_FRIEND_NOT_LOGIN_TODAY_CAN_NOT_SEND_TIPS
	}
}
