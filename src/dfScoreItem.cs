/*
 * A drifting pickup with a score value (10 by default). After the base pick-up path, which passes
 * stayTime to Recycle, it also calls Recycle with no argument.
 */
using UnityEngine;

public class dfScoreItem : dfRanMovePickItem
{
    IntCrypto Score = new IntCrypto(10);
    public int SCORE
    {
        get {
            return Score.Value;
        }
        set {
            Score.Value = value;
        }
    }
    public override void PickedupByPlayer()
    {
        base.PickedupByPlayer();
        Recycle();
    }
}
