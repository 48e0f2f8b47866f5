/// <summary>
/// Identifies voice cues, numbered in order from zero, with NONE at -1 meaning no cue. The first
/// five are events (0 to 4), EVT_CHA1 to EVT_CHA20 take 5 to 24, and the remaining cues run from 25
/// to 34. COUNT therefore equals 35, the number of real cues, so new cues must be added before
/// COUNT.
/// </summary>
public enum VoiceType
{
    NONE = -1,

    ///////////////////////////////////////////////////////////////////////////////////////
    //Event
    EVT_BIGBOOST = 0,
    EVT_GASSTATION,
    EVT_GAMEEND,    //比赛结束
    EVT_ADDOIL,     //加油
    EVT_TURBO,

    ///////////////////////////////////////////////////////////////////////////////////////
    //Chance
    EVT_CHA1,
    EVT_CHA2,
    EVT_CHA3,
    EVT_CHA4,
    EVT_CHA5,
    EVT_CHA6,
    EVT_CHA7,
    EVT_CHA8,
    EVT_CHA9,
    EVT_CHA10,
    EVT_CHA11,
    EVT_CHA12,
    EVT_CHA13,
    EVT_CHA14,
    EVT_CHA15,
    EVT_CHA16,
    EVT_CHA17,
    EVT_CHA18,
    EVT_CHA19,
    EVT_CHA20,

    ///////////////////////////////////////////////////////////////////////////////////////
    //pickup
    EVT_BUMPER,
    EVT_MAGNETIC,
    EVT_GHOST,
    EVT_ACCELBAND,
    EVT_DECELBAND,
    EVT_OIL,
    EVT_POSESS,
    EVT_START_SHOOTING,

    EVT_END_TUTORIAL,
    EVT_ENERGY_BOMB,   

    COUNT
};
