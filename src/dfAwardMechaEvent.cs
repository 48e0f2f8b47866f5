/*
 * Event type built on dfBaseEvent with fields for a next flight-mode event, generation times,
 * delays and counters. Its Initialize overload takes the next event and a distance but does not
 * call the base Initialize.
 */
using UnityEngine;
using SSRes;

public class dfAwardMechaEvent : dfBaseEvent
{
    private SSRes.FlightModeEvent m_stNextEvent = null;
    private float[]               fGenerateTime = null;              // 产生时间
    private float                 m_fEndDelayTime = 0;
    private float                 m_fStarDistance = 0;
    private int m_iWaveNum        = 0;
    private int m_iGenAwardNum    = 0;             // 当前次数

    public dfAwardMechaEvent()
    {

    }
    public void Initialize(FlightModeEvent stNextEvent, uint dwEventDistance)
    {
      
    }

}
