namespace Protocol
{
	/// <summary>
	/// Kinds of friend challenge info (the FCIT_ constants of ProtocolMacros). FCIT_NULL and
	/// FCIT_INVALID name no kind: the first value past the three kinds.
	/// </summary>
	public enum FRIEND_CHALLENGE_INFO_TYPE
	{
		FCIT_CHALLENGE = ProtocolMacros.FCIT_CHALLENGE,
		FCIT_CHALLENGED = ProtocolMacros.FCIT_CHALLENGED,
		FCIT_RESULT = ProtocolMacros.FCIT_RESULT,
		FCIT_NULL = 3,
		FCIT_INVALID = 3
	}
}
