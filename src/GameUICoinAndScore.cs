/*
 * Shows the coin and score totals from GameDataStaticMgr, rewriting each label only when its value
 * changes, and fires score effects as the score reaches thresholds. scoreShow.items lists
 * thresholds in order, and each ScoreShowType bit selects a special effect object or one of two
 * animations. Start records the threshold count and hides the effects.
 */
using System;
using UnityEngine;

public class GameUICoinAndScore : MonoBehaviour 
{
    [System.Serializable]
    public class ScoreShowItem
    {
		public int Score;
        public ScoreShowType scoreShowType;
    }

    [System.Serializable]
    public class ScoreShow
    {
        public ScoreShowItem[] items;
        public GameObject[] specialEffects;
    }

    /// <summary>
    /// Effect1 and Effect2 show specialEffects[0] and [1]; Effect3 and Effect4 play ScoreAnim and
    /// ScoreAnim01; combined values fire several at once.
    /// </summary>
    public enum ScoreShowType
    {
        EffectNone = 0,
        Effect1 = 1 << 0,
        Effect2 = 1 << 1,
        Effect3 = 1 << 2,
        Effect4 = 1 << 3,
        Effect1To2 = Effect1 | Effect2,
        Effect1To3 = Effect1 | Effect2 | Effect3,
        Effect1To4 = Effect1 | Effect2 | Effect3 | Effect4
    }

    public ScoreShow scoreShow;

    public UILabel coin;
    public UILabel score;

    private int nCoin = 0;
    public Animation ScoreAnim;     //分数增加动画
    public Animation ScoreAnim01;   //分数增加动画2
    private int nScore = 0;
    private int scoreShowItemCount = 0;
    /// <summary>
    /// Index of the next threshold to check; it advances by one each time a threshold fires.
    /// </summary>
    private int curScoreLevelIndex = 0;

	// Use this for initialization
	void Start () 
    {
        if (scoreShow != null && scoreShow.items != null)
        {
            // If scoreShow or its items are null, the count stays 0 and Update never reads a
            // threshold.
            scoreShowItemCount = scoreShow.items.Length;
            HideAllScoreEffects();
        }
        if (ScoreAnim != null)
        {
            ScoreAnim.Stop();
        }
        if (ScoreAnim01 != null)
        {
            ScoreAnim01.Stop();
        }
	}

    void HideAllScoreEffects()
    {
        if (scoreShow.specialEffects != null)
        {
            foreach (var specialEffect in scoreShow.specialEffects)
            {
                specialEffect.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// True only when every bit of specificType is set: Effect1To2 contains Effect2 but not
    /// Effect3.
    /// </summary>
    private bool ContainEffect(ScoreShowType type, ScoreShowType specificType)
    {
        if ((type & specificType) == specificType)
            return true;
        return false;
    }

	 
    void PlayScoreAnim(ScoreShowType type)
    {
        // Effects from the previous threshold are hidden before the new ones are shown.
        HideAllScoreEffects();
       
        
        if (ContainEffect(type, ScoreShowType.Effect1))
        {
            scoreShow.specialEffects[0].SetActiveRecursively(true);
        }

        if (ContainEffect(type, ScoreShowType.Effect2))
        {
            scoreShow.specialEffects[1].SetActiveRecursively(true);
        }

        if (ContainEffect(type, ScoreShowType.Effect3) && ScoreAnim != null)
        {
            ScoreAnim.Play();
        }

        if (ContainEffect(type, ScoreShowType.Effect4) && ScoreAnim01 != null)
        {
            ScoreAnim01.Play();
        }
    }

    void Update()
    {
        if (GameDataStaticMgr.TotalCoinCount != nCoin)
        {
            nCoin = GameDataStaticMgr.TotalCoinCount;
            coin.text = ssUtil.FmtNum(nCoin);
        }

        if (GameDataStaticMgr.Score != nScore)
        {
            nScore = GameDataStaticMgr.Score;
            score.text = ssUtil.FmtNum(nScore);

            // At most one threshold fires per score change, so items must be ascending; with
            // thresholds 100 and 200 and a jump from 0 to 250, item 0 fires now and item 1 on the
            // next change.
            if (curScoreLevelIndex < scoreShowItemCount && nScore >= scoreShow.items[curScoreLevelIndex].Score)
            {
                PlayScoreAnim(scoreShow.items[curScoreLevelIndex].scoreShowType);
                curScoreLevelIndex++;
            }
        }
    }
}
