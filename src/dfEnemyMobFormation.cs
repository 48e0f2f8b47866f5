/*
 * A formation is a list of rows, and each row holds five track slots in which a non-zero value is
 * a mob id. An instance walks its rows with a cursor: GetCur methods read the current row,
 * MoveToNext advances it and Reset rewinds it. A static registry groups formations by group and
 * formation id. AddData fills it one row per call, and RandomFormation hands back a uniformly
 * chosen formation of a group. The static helpers index a row array by counting only its occupied
 * slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class dfEnemyMobFormation
{
    public const int	FormationIdBase = 10000;

    /// <summary>
    /// Each inner list is one row of five track slots.
    /// </summary>
    private List<List<int>> data = null;
	/// <summary>
	/// Row cursor shared by GetCurFormationInfo, GetCurFormationCenterTrackX and MoveToNext.
	/// </summary>
	private IntCrypto	curIndex = new IntCrypto(0);
    public dfEnemyMobFormation()
    {
        data = new List<List<int>>();
    }

    public dfEnemyMobFormation(int _num)
    {
        data = new List<List<int>>();
        Enlarge(_num);
    }

    public void Enlarge(int _num)
    {
        for (int i = 0; i < _num; ++i)
        {
            // New rows start empty, with room for five slots.
            data.Add(new List<int>(5));
        }
    }

    public void SetData(int _index, List<int> _data)
    {
        if (_index >= 0 && _index < data.Count && _data != null)
        {
            // A list of exactly five is stored by reference, so later edits to the caller's list
            // show up here.
            if (_data.Count == 5)
            {
                data[_index] = _data;
                return;
            }
            else
            {
                if (data[_index] == null)
                {
                    data[_index] = new List<int>(5);
                }
                List<int> dest_data = data[_index];
                // Other lengths are appended to the row, padded with zeros or cut to five: {7, 3}
                // becomes {7, 3, 0, 0, 0}.
                for (int i = 0; i < 5; ++i)
                {
                    int temp_data = (i >= _data.Count) ? 0 : _data[i];
                    dest_data.Add(temp_data);
                }
            }
        }
    }
    
    /// <summary>
    /// Returns false when the index is out of range or the array is not length 5; an empty row
    /// returns true and leaves the array unchanged.
    /// </summary>
    public bool GetFormationInfo(int _index, ref int[] _formationInfo)
    {
        if (_index >= 0 && _index < data.Count)
        {
            if (_formationInfo != null && _formationInfo.Length == 5)
            {
                List<int> tempFormationInfo = data[_index];
                for (int i = 0; i < tempFormationInfo.Count; ++i)
                {
                    _formationInfo[i] = tempFormationInfo[i];
                }
                return true;
            }
        }
        return false;
    }
    
    public bool GetCurFormationInfo(ref int[] _formationInfo)
    {
        return GetFormationInfo(curIndex.Value, ref _formationInfo);
    }

    public float GetFormationCenterTrackX(int _index)
    {
        if (_index >= 0 && _index < data.Count)
        {
            // The minimum starts above every slot and the maximum below. Row {0, 5, 0, 5, 0} gives
            // min 1 and max 3, so the middle slot is 2. A row with no mobs gives (6 - 1) / 2 = 2.
            // TrackWidth is then subtracted from the middle slot.
            int minTrack = 5 + 1;
            int maxTrack = -1;
            List<int> tempFormationInfo = data[_index];
            for (int i = 0; i < tempFormationInfo.Count; ++i)
            {
                bool bMob = tempFormationInfo[i] > 0;
                minTrack = (bMob && i < minTrack) ? i : minTrack;
                maxTrack = (bMob && i > maxTrack) ? i : maxTrack;
            }
            return ssTrackManager.GetTrackCenterX((minTrack + maxTrack) / 2 - ssTrackManager.TrackWidth);
        }
        return 0.0f;
    }

    public float GetCurFormationCenterTrackX()
    {
        return GetFormationCenterTrackX(curIndex.Value);
    }

    public bool MoveToNext()
    {
        // After the last row this returns false and leaves the cursor past the end, so the GetCur
        // methods fail until Reset.
        ++curIndex.Value;
        return curIndex.Value < data.Count;
    }

    public int GetFormationInfoNum()
    {
        return (data != null) ? data.Count : 0;
    }

	public void Reset()
	{
		curIndex.Value = 0;
	}

	#region new formation functions

    private static Dictionary<uint, Dictionary<uint, dfEnemyMobFormation>> mobFormationData = new Dictionary<uint, Dictionary<uint, dfEnemyMobFormation>>();
    private static Dictionary<uint, uint[]> formationKeyArrayDict = new Dictionary<uint,uint[]>();
    /// <summary>
    /// Counts the non-zero slots; returns 0 unless the array length equals e_Track.Count.
    /// </summary>
    public static int GetMobNum(int[] _formationInfo)		// calc valid mob num
    {
        int formationNum = 0;
        if (_formationInfo != null && _formationInfo.Length == (int)e_Track.Count)
        {
            for (int i = 0; i < (float)e_Track.Count; ++i)
            {
                formationNum += (_formationInfo[i] != 0) ? 1 : 0;
            }
        }
        return formationNum;
    }

    /// <summary>
    /// _index is a 1-based count of occupied slots: {0, 5, 0, 8, 0} with _index 2 returns track 3.
    /// _index 0 returns 0, and so does an index with no match.
    /// </summary>
    public static int GetTrack(int _index, int[] _formationInfo)
    {
        if (_formationInfo != null && _formationInfo.Length == (int)e_Track.Count)
        {
            int validIndex = 0;
            for (int i = 0; i < (float)e_Track.Count; ++i)
            {
                if (_formationInfo[i] != 0)
                {
                    ++validIndex;
                }
                if (validIndex == _index)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Same walk as GetTrack, but returns the slot value: the same example gives 8.
    /// </summary>
    public static int GetMobId(int _index, int[] _formationInfo)
    {
        if (_formationInfo != null && _formationInfo.Length == (int)e_Track.Count)
        {
            int validIndex = 0;
            for (int i = 0; i < (float)e_Track.Count; ++i)
            {
                if (_formationInfo[i] != 0)
                {
                    ++validIndex;
                }
                if (validIndex == _index)
                {
                    return _formationInfo[i];
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Creates the group and formation on first use, then adds exactly one row and fills row
    /// _lineId. Rows are therefore expected to arrive with _lineId 0, 1, 2 in order; an
    /// out-of-range _lineId leaves the new row empty.
    /// </summary>
    public static void AddData(uint _formationGroup, uint _formationId, int _lineId, List<int> _data)
    {
        if (_data != null)
        {
            if (!mobFormationData.ContainsKey(_formationGroup))
            {
                mobFormationData.Add(_formationGroup, new Dictionary<uint, dfEnemyMobFormation>());
            }
            Dictionary<uint, dfEnemyMobFormation> tempDict = mobFormationData[_formationGroup];
            if (!tempDict.ContainsKey(_formationId))
            {
                tempDict.Add(_formationId, new dfEnemyMobFormation());
            }
            dfEnemyMobFormation tempFormation = tempDict[_formationId];
            tempFormation.Enlarge(1);
            tempFormation.SetData(_lineId, _data);
        }
    }

    public static dfEnemyMobFormation RandomFormation(uint _formationGroup)
    {
        Dictionary<uint, dfEnemyMobFormation> formationDict;
        if (mobFormationData.TryGetValue(_formationGroup, out formationDict))
        {
            uint[] formationKeyArray;
            // The key array is built once per group and cached. Formations added to that group
            // afterwards are never picked until Clear runs.
            if (!formationKeyArrayDict.TryGetValue(_formationGroup, out formationKeyArray))
            {
                formationKeyArray = new uint[formationDict.Count];
                formationDict.Keys.CopyTo(formationKeyArray, 0);
                formationKeyArrayDict.Add(_formationGroup, formationKeyArray);
            }
            int random = UnityEngine.Random.Range(0, formationKeyArray.Length);
            uint formationID = formationKeyArray[random];
            if (formationDict.ContainsKey(formationID))
            {
                return formationDict[formationID];
            }
        }
        return null;
    }

    /// <summary>
    /// Clearing both dictionaries also lets key arrays be rebuilt.
    /// </summary>
    public static void Clear()
    {
        mobFormationData.Clear();
        formationKeyArrayDict.Clear();
    }

    #endregion new formation functions
}
