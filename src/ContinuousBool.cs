/// <summary>
/// A bool set once a frame that also tells whether this frame's value started (false to true)
/// or stopped (true to false) a run.
/// </summary>
public class ContinuousBool
{
    private bool mValue = false;
    private bool mStart = false;
    private bool mStop = false;

    public bool Value
    {
        get { return mValue; }
        set
        {
            mStart = value && !mValue;
            mStop = !value && mValue;
            mValue = value;
        }
    }

    public bool IsCurFrameStart { get { return mStart; } }
    public bool IsCurFrameStop { get { return mStop; } }

    public void Reset()
    {
        mValue = false;
        mStart = false;
        mStop = false;
    }
}
