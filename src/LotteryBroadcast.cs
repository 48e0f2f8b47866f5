/*
 * Shows queued broadcast text on a label that scrolls across the screen. PushMsg adds a message
 * with a repeat count; while no message is running, the next one is taken from the queue. Each run
 * resets the label and marks its start time. Update moves the label every frame and ends a run
 * after m_fInvokeTime seconds, which starts the next repeat or the next message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LotteryBroadcast : SimpMonoSingleton<LotteryBroadcast>
{
	/// <summary>
	/// One queued message; m_iLoop counts down the repeats still to show.
	/// </summary>
	private class BroadcastMsg
	{
        public int m_iLoop;
        public string m_strMsg ;
    }
	
	public Vector3 mScrllSpeed = new Vector3(70f, 0, 0);
	
	private BroadcastMsg m_curBroadcastMsg;
	public UILabel m_labMove;
	public Vector3 m_labInitPos = new Vector3(370, 7, -3);
	public float m_fInvokeTime = 7;
	
	private Queue<BroadcastMsg> m_MsgQueue = new Queue<BroadcastMsg>();
	
	/// <summary>
	/// -1 means no run is active; Update only checks it when it is positive.
	/// </summary>
	private float m_fMsgRunStartTime = -1;
	
	void Awake()
	{
		SetStPointer(this);
	}
	
	void OnDestroy () 
	{
		SetStPointer(null);
		ClearMsg();
	}
	
	/// <summary>
	/// Enqueues and starts right away if no message is running; otherwise it waits in order.
	/// </summary>
	public void PushMsg(int iLoop, string strMsg)
	{
		BroadcastMsg msg = new BroadcastMsg();
		msg.m_iLoop = iLoop;
		msg.m_strMsg = strMsg;
		
		m_MsgQueue.Enqueue(msg);
		
		_CheckMsgQueue();
	}
	
	public void ClearMsg()
	{
		m_MsgQueue.Clear();
	}
	
	private void _CheckMsgQueue()
	{
		if (m_MsgQueue.Count > 0 && m_curBroadcastMsg == null)
		{
			m_curBroadcastMsg = m_MsgQueue.Dequeue();
			_CheckCurMsg();
		}
	}
	
	/// <summary>
	/// A count of zero or less drops the message and moves on; e.g. m_iLoop 2 gives two runs of 7 s
	/// each.
	/// </summary>
	private void _CheckCurMsg()
	{
		if (m_curBroadcastMsg.m_iLoop > 0)
		{
			m_curBroadcastMsg.m_iLoop--;
			_OnSingleMsgRun(m_curBroadcastMsg.m_strMsg);
		}
		else
		{
			m_curBroadcastMsg = null;
			
			_CheckMsgQueue();
		}
	}
	
	private void _OnSingleMsgRun(string strMsg)
	{
		m_labMove.text = strMsg;
		m_labMove.transform.localPosition = m_labInitPos;
		
		m_fMsgRunStartTime = Time.time;
	}
	
	private void _OnSingleMsgRunEnd()
	{
		_CheckCurMsg();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_fMsgRunStartTime > 0)
		{
			if ((Time.time - m_fMsgRunStartTime) > m_fInvokeTime)
			{
				m_fMsgRunStartTime = -1;
				_OnSingleMsgRunEnd();
			}
		}
		
		// Moves the label even when nothing is shown; at 70 units/s over 7 s, a run starting at x
		// 370 ends at x -120.
		m_labMove.transform.localPosition -= mScrllSpeed * Time.deltaTime;
	}	
}
