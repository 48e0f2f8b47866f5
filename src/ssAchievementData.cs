using System.Collections.Generic;
using Protocol;

/// <summary>
/// The player's achievements by achievement id, as the player-info reply lists them: the level
/// reached and the value counted so far.
/// </summary>
public class ssAchievementData
{
    public static Dictionary<uint, AchievementInfo> m_AchievementList = new Dictionary<uint, AchievementInfo>();
}
