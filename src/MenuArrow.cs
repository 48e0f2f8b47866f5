/*
 * Handles the garage car selector: direct picks, the left and right arrows, and swipes. Each car
 * change plays the click sound and asks MenuTopNav, whose instance must exist, to play its effect.
 * A tap, or the view button, opens the car view.
 */
using System;
using UnityEngine;

public class MenuArrow : MenuComponent<MenuArrow>
{
    public UISprite m_Class;
    public UILabel m_CarName;
    public GameObject m_ClassTitle;
	public AudioClip audioClip;
    public override void RebuildWidget()
    {
    }

    /// <summary>
    /// Pointer position recorded by OnStart and compared against the end position in OnEnd.
    /// </summary>
    Vector3 m_StartPos = Vector3.zero;
    public void OnSelectCar(UInt32 ID)
    {
		NGUITools.PlaySound(audioClip);
        Garage.Instance.SelectCar(Garage.Instance.GetCarIndex(ID));
        MenuComponent<MenuTopNav>.Instance.PlayEffect();
    }

    void OnLeft()
    {
		NGUITools.PlaySound(audioClip);
        Garage.Instance.NextCar(-1);
        MenuComponent<MenuTopNav>.Instance.PlayEffect();
    }

    void OnRight()
    {
		NGUITools.PlaySound(audioClip);
        Garage.Instance.NextCar(+1);
        MenuComponent<MenuTopNav>.Instance.PlayEffect();
    }

    void OnViewCar()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.CAR_VIEW);
    }

    void OnStart()
    {
        m_StartPos = Input.mousePosition;
    }

    /// <summary>
    /// A move under 10 px on both axes counts as a tap and opens the car view. A horizontal move
    /// over 20 px that is wider than it is tall changes the car: from (100,200) to (160,210) gives
    /// dx 60 and dy 10, so the next car (+1) is chosen. Anything else, such as a 15 px drag or a
    /// mostly vertical one, does nothing.
    /// </summary>
    void OnEnd()
    {
        Vector3 endPos = Input.mousePosition;
        float dx = Mathf.Abs(endPos.x - m_StartPos.x);
        float dy = Mathf.Abs(endPos.y - m_StartPos.y);

        if (dx < 10 && dy < 10)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.CAR_VIEW);
        }
        else if (dx > dy && dx > 20)
        {
            if (endPos.x > m_StartPos.x)
            {
                OnRight();
            }
            else
            {
                OnLeft();
            }
        }
    }
}
