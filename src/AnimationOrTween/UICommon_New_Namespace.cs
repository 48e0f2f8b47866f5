namespace AnimationOrTween
{
    /// <summary>
    /// These are the most commonly used trigger conditions, but the following values are also possible:
    /// OnMouseOver, OnMouseOut, OnMouseDown, OnMouseUp, OnMouseUpAsButton, OnMouseDownAsButton
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// Members have no explicit values, so each number is its position: OnClick is 0 and
        /// OnSelectFalse is 13. Unity stores enum fields by number, so inserting or reordering
        /// members here makes saved triggers point at different conditions. Add new members at the
        /// end.
        /// </summary>
        OnClick,            //也就是原来的OnButtonUp,	——当在碰撞体上单击并释放鼠标时使用的（只有Collider碰撞体，OnClick只支持鼠标，不支持触摸）
        OnHover,         //鼠标经过在物体上时 （包含Collider碰撞体，和Collider2D碰撞体）
        OnPress,        //也就是原来的OnButtonDown,		——鼠标在物体上点击鼠标时调用一次函数（在物体上任意点一下鼠标），不过在UI上，点下和松开都会触发事件。（包含Collider碰撞体，和Collider2D碰撞体）
        /// <summary>
        /// From here each True/False member narrows the plain member above it to one state change.
        /// Keep them in this order, because their values depend on position.
        /// </summary>
        OnHoverTrue,    //鼠标开始经过时
        OnHoverFalse,   //鼠标离开经过时
        OnPressTrue,    //也就是原来的OnButtonDown,		——鼠标在物体上点击鼠标，并保持按下状态时调用一次函数（在物体上任意点一下鼠标，并按住）
        OnPressFalse,   //鼠标离开物体上的按下时调用（无论是何时离开）
        OnActivate,      //也就是原来的OnDrag,		——每帧都会被触发，持续触发一直到鼠标按键松开（必须鼠标在Collider碰撞体上按下，然后拖拽物体时，函数触发）
        OnActivateTrue,  //当开始拖拽时使用
        OnActivateFalse,//当拖拽结束并松开鼠标时使用
        OnDoubleClick,   //也就是原来的OnDoubleClick,		——当在碰撞体上双击并释放鼠标时使用的（需要倆次单击才算）
        OnSelect,            //当选中物体时候触发（包含NGUI中的UICamera。selection选中的物体）
        OnSelectTrue,       //当选中时
        OnSelectFalse,      //当离开选中
    }

    /// <summary>
    /// Direction that the tweens will play in.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Play the tween in reverse.
        /// </summary>

        Reverse = -1,

        /// <summary>
        /// Toggle between forward and reverse, depending on the current direction.
        /// </summary>

        Toggle = 0,

        /// <summary>
        /// Play the tween forward.
        /// </summary>

        Forward = 1,
    }

    /// <summary>
    /// For functions that take a boolean value -- true or false -- this determines how the new value is chosen.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// Do not modify the 'enabled' state of the target.
        /// </summary>

        DoNothing = 0,

        /// <summary>
        /// Enable the target prior to executing the action, like playing a tween.
        /// </summary>

        EnableThenPlay = 1,
    }

    /// <summary>
    /// For functions that take a boolean value -- true or false -- this determines how the new value is chosen.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Disable the target is if the action being performed was done in reverse.
        /// </summary>

        DisableAfterReverse = -1,

        /// <summary>
        /// Do not modify the 'enabled' state of the target.
        /// </summary>

        DoNotDisable = 0,

        /// <summary>
        /// Disable the target if the action being performed was done forward.
        /// </summary>

        DisableAfterForward = 1,
    }
}
