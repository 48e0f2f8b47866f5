/*
 * Base for events tied to a distance: Initialize stores the distance and empties ListGenMecha.
 * StartEvent and EndEvent each fire their delegate once and then clear it, and EndEvent also marks
 * the event finished. Update and TriggerEndEvent do nothing here and are left for subclasses.
 */
using System.Collections.Generic;

public class dfBaseEvent
{
    public delegate void dfEventDelegate();
    public dfBaseEvent()
    {
    }
    public dfEventManager.DF_EVENT_TYPE eEventType = dfEventManager.DF_EVENT_TYPE.DF_EVENT_NULL;
    public bool                         bEventEnd = false;
    public uint                         EventDeistance = 0;
    public List<dfMecha>                ListGenMecha = new List<dfMecha>();
    public dfEventDelegate              OnStartEvent;
    public dfEventDelegate              onEndEvent;

    public virtual void Initialize(uint dwEventDistance)
    {
        EventDeistance = dwEventDistance;
        ListGenMecha.Clear();
    }
    public virtual void StartEvent()
    {
        if( OnStartEvent != null )
        {
            OnStartEvent();
            OnStartEvent = null;
        }
    }
    public virtual void Update(float deltaTime)
    {
    }
    public virtual void TriggerEndEvent()
    {
    }
    /// <summary>
    /// Removes the mecha from ListGenMecha; List.Remove ignores a mecha that is not in the list.
    /// </summary>
    public virtual void MechaRecycle(dfMecha Mecha)
    {
        ListGenMecha.Remove(Mecha);
    }
    public virtual void EndEvent()
    {
        if( onEndEvent != null )
        {
            onEndEvent();
            onEndEvent = null;
        }
        bEventEnd = true;
    }
}
