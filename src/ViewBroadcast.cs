/*
 * Scrolls queued broadcast messages leftward across a label, one at a time, at 100 units per
 * second. SetMessage enqueues a message with a loop count. While not in game mode, Update takes
 * the next message when none is running, works out where the label will have scrolled out, and
 * restarts it at x 1100 until its loops are spent. It hides the object once the queue is empty.
 * SetVisibleState hides the object and remembers whether it was showing, so showing it again
 * restores it only if it had been visible.
 */
using UnityEngine;
using System.Collections.Generic;

//跑马灯广播
public class ViewBroadcast : MonoBehaviour
{
	//当前使用状态
	protected bool mPreVisible = false;
	protected bool mVisibleState = true;
	public static ViewBroadcast s_instance = null;
	private Queue<MsgInfo> mMsgQueue = new Queue<MsgInfo>();
	//滚动速度
	private Vector3 mScrllSpeed;
	//控制回到原始位置开始滚动
	private MsgInfo mCurrentMsgInfo = null;
	public UILabel BroadcastLabel;
	private ssGame mySSGame;
	
	private float m_fEndX;
	
	public float m_fDisappearX;
		
	private class MsgInfo
	{
		public int Loop;
		public string Msg;
		public MsgInfo(int loop,string msg)
		{
			Loop = loop;
			Msg = msg;
		}
	}
	
	public void Awake()
	{
		s_instance = this;
		mScrllSpeed = new Vector3(100f,0,0);
	}
	
	public static ViewBroadcast Instance
	{
		get
		{
			return s_instance;
		}
	}
	
	private ssGame SSGame
	{
		get
		{
			if (mySSGame == null) 
			{
				mySSGame = ssGame.Instance;
			}
			return mySSGame;
		}
	}
	
	public void SetMessage(int loop, string msg)
	{
		mMsgQueue.Enqueue(new MsgInfo(loop,msg));
		if(mVisibleState)
			gameObject.SetActiveRecursively(true);
	}
	
	public static void SetVisibleState(bool bShow)
	{
		if (s_instance == null)
        {
            return;
        }

        s_instance.mVisibleState = bShow;
		if(!s_instance.mVisibleState)
		{
			// Visibility is remembered before hiding, so a later show restores the object only if
			// it was visible.
			s_instance.mPreVisible = s_instance.gameObject.active;
			if(s_instance.mPreVisible)
				s_instance.gameObject.SetActiveRecursively(false);
		}
		else if(s_instance.mPreVisible && !s_instance.gameObject.active)
		{
			s_instance.gameObject.SetActiveRecursively(true);
		}
    }
	
	public void ClearMsg()
	{
		mVisibleState = true;
		mMsgQueue.Clear();
		gameObject.SetActiveRecursively(false);
	}
	
	void Update () 
	{
		//没有跑马灯在进行则开始一个新的跑马灯
		if (!SSGame.InGameMode)
        {
			if(mCurrentMsgInfo == null)
			{
				if(mMsgQueue.Count > 0)
				{
					mCurrentMsgInfo = mMsgQueue.Dequeue();
					
					if(BroadcastLabel != null)
					{
						BroadcastLabel.text = mCurrentMsgInfo.Msg;
						// The end x is the disappear point minus the label width, so the whole
						// label passes m_fDisappearX before it resets.
						_CalcEndXPos(ref m_fEndX, BroadcastLabel);
						ResetMsgPosition();
					}
				}
				else
				{
					gameObject.SetActiveRecursively(false);
				}
			}
        }
        else
        {
            gameObject.SetActiveRecursively(false);
        }
		//跑马灯正在滚动（运动学公式嘻嘻）
	    BroadcastLabel.transform.localPosition -= mScrllSpeed * Time.deltaTime;
		if(BroadcastLabel.transform.localPosition.x < m_fEndX && mCurrentMsgInfo != null)
		{
			ResetMsgPosition();
		}
		
	}

    void _CalcEndXPos(ref float fEndX, UILabel uiLabel)
    {
        float flabel_width = MenuFeedBack.CalcVCFontWidth(uiLabel) * MenuFeedBack.FontWidthToUnityWidth();
        fEndX = m_fDisappearX - flabel_width;
    }

	void ResetMsgPosition () 
	{
		// A Loop of 2 gives two passes: the first call places the label and drops Loop to 1, the
		// next end of a pass drops it to 0, and the end after that clears the message. A Loop of 0
		// is dropped without any pass.
		if(mCurrentMsgInfo.Loop <= 0)
		{
			mCurrentMsgInfo = null;
		}
		else
		{
			BroadcastLabel.transform.localPosition = new Vector3(1100, 5, -2);
			mCurrentMsgInfo.Loop--;
		}
	}
}
