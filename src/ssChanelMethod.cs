/*
 * Declares a delegate that returns a channel number and names five channel indices, 0 through 4.
 */
using Protocol;

public delegate int GetChannelDelegate();

public enum ChannelIndex
{
	WAY0 = 0,
	WAY1 = 1,
	WAY2 = 2,
	WAY3 = 3,
	WAY4 = 4,
};
