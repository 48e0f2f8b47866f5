// Stand-in for NGUI's UISlicedSprite: a UISprite drawn nine-sliced (nothing is drawn here).
public class UISlicedSprite : UISprite
{
}
