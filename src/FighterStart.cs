/*
 * Start button for the fighter flow: it steps the garage UI from hangar to shop to relay and plays
 * the heart-spending effect.
 */
using UnityEngine;

public class FighterStart : MenuComponent<FighterStart>
{
    public GameObject m_FlyHeartAnim;
    public GameObject m_Effect3;
    public AudioClip m_Deplete;

    /// <summary>
    /// Plays the heart-flying animation and the depletion sound, then schedules ShowEffect3 one
    /// second later by name, so that method's name must match the Invoke string.
    /// </summary>
    public void FlyHeartToStartButton()
    {
        Vector3 pos = MenuComponent<MenuTopNav>.Instance.GetCurrentHeartWorldPos();
        m_FlyHeartAnim.SetActiveRecursively(true);
        Invoke("ShowEffect3", 1.0f);
        NGUITools.PlaySound(m_Deplete, 1.0f, 1.0f);

    }

    public void ShowEffect3()
    {
        m_Effect3.SendMessage("Play");
    }

    public override void RebuildWidget()
    {

    }

    /// <summary>
    /// Each press advances one step: hangar to shop (restoring the owned car first), then shop to
    /// relay; in relay it only sets the race mode to GM_DF and resets the selected match ID to 0.
    /// </summary>
    void OnQuickStart()
    {
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_HANGAR)
        {
            Hangar.Instance.RestoreAlreadyHasCar();
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.FIGHTER_SHOP);

        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_SHOP)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.FIGHTER_RELAY);

        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_RELAY)
        {
            ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_DF;
            ssPrixData.m_CurrentSelectedMatchID = 0;
        }
    }

}
