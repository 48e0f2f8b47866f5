/*
 * Base rule for buying a car with gold: by default no condition is met, no prompt is needed and
 * the prompt text is empty; subclasses override each check.
 */
using UnityEngine;
using Protocol;
using SSRes;

namespace TrophyToGoldBuy
{
    public class BaseProc
    {
        public virtual bool ConditionOK(uint carID)
        {
            return false;
        }

        public virtual bool NeedTrophyNotify(uint carID)
        {
            return false;
        }

        public virtual string GetPrompTxt(uint carID)
        {
            return string.Empty;
        }
    }
}
