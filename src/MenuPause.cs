/*
 * Pause menu that shows the button set for tutorial or normal play and handles continuing and the
 * two exit choices. Each exit branches on guest play and on race mode.
 */
using UnityEngine;

public class MenuPause : MenuComponent<MenuPause>
{
    public GameObject[] m_normalBtns;
    public GameObject[] m_tutBtns;

    public override void RebuildWidget()
    {
        // Only one set stays visible: a tutorial hides the normal buttons, and otherwise the
        // tutorial buttons are hidden.
        if (ssGame.bTutorial)
        {
            for (int i = 0; i < m_normalBtns.Length; ++i)
            {
                m_normalBtns[i].SetActiveRecursively(false);
            }
        }
        else
        {
            for (int i = 0; i < m_tutBtns.Length; ++i)
            {
                m_tutBtns[i].SetActiveRecursively(false);
            }
        }

        // m_normalBtns needs at least three entries here, and guests get its third button
        // disabled.
        if (ssGame.bGuest && m_normalBtns[2] != null)
        {
            m_normalBtns[2].GetComponent<UIButton>().isEnabled = false;
        }
    }

    public void OnContinue()
    {
        // Clears disableUpdateWhenPause on the in-game panel before the pause menu is hidden and
        // the countdown starts.
        if (MenuInGame.HasInstance)
        {
            MenuInGame.Instance.GetComponent<UIPanel>().disableUpdateWhenPause = false;
        }

        ViewInGame.Instance.ShowPauseMenu(false);
        MenuInGame.Instance.ShowCountDown3S();
    }

    public void OnBreakGameToHome()
    {
        if (ssGame.bGuest)
        {
            // Guests leave by unpausing coroutines and the game, then loading the entry scene
            // directly.
            CoroutineManager.SetPause(false);
            ssGame.Instance.PauseImmediatelly(false);
            ssSceneLoader.LoadEntryScene(null, null);
        }
        else
        {
            // Marks the tutorial as ended only during a tutorial whose ms_iTutorialFrom is 1.
            ssGame.bTutorialEnd = ssGame.bTutorial && ssGame.ms_iTutorialFrom == 1;
            // Station races outside Prix mode return to level selection, and all other races go
            // home.
            if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION
                && ssGameData.m_StartGameMode != ssGameData.StartGameMode.Prix)
            {
                ssGameData.RequestQuitGame();
                ViewGarage.m_CurrentUIState = ViewGarage.UIState.SELECT_LEVEL;
            }
            else
            {
                if (MenuInGame.HasInstance)
                {
                    MenuInGame.Instance.GetComponent<UIPanel>().disableUpdateWhenPause = false;
                }

                ssGameData.RequestQuitGame();
                ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
            }
        }
    }

    public void OnBreakGameToShop()
    {
        if (ssGame.bGuest)
        {
            ssGameData.StartGuestGame();
        }
        else
        {
            // Station races outside Prix open level info and the rest open the garage, while
            // guests start a new guest game instead.
            if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION
                && ssGameData.m_StartGameMode != ssGameData.StartGameMode.Prix)
            {
                ssGameData.RequestQuitGame();
                ViewGarage.m_CurrentUIState = ViewGarage.UIState.LEVEL_INFO;
            }
            else
            {
                ssGameData.RequestQuitGame();
                ViewGarage.m_CurrentUIState = ViewGarage.UIState.GARAGE;
            }
        }
    }
}
