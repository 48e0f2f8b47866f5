namespace Protocol
{
	/// <summary>
	/// Mail kinds (MailContent.bType) as the friend page counts them: the first three are mails, the
	/// last the nearby players' messages (ENMMAILTYPE.EMT_STRANGER_MSG).
	/// </summary>
	public enum MAIL_TYPE
	{
		MAIL_TYPE_TEXT,
		MAIL_TYPE_EXCHANGE,
		MAIL_TYPE_FRIEND_FUND,
		MAIL_TYPE_GPS_RECRUIT
	}
}
