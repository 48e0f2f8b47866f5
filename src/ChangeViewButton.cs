/*
 * Shows a help button that stays hidden and ignores presses for a delay, then appears and pauses
 * the game. A press unpauses and, 0.1 seconds later, dismisses the help entry matching this
 * object's name. Awake targets the in-game menu and schedules EnablePress after 10 seconds in DF
 * boss mode, otherwise 4.
 */
using UnityEngine;

public class ChangeViewButton : UIButtonMessage 
{
    public UISlicedSprite[] sprte;
    public UILabel tips;
    private bool bEnablePress = false;
    public float EnablePressTime = 4f;

    void Awake()
    {
        if (MenuComponent<MenuInGame>.HasInstance)
        {
          this.target = MenuComponent<MenuInGame>.Instance.gameObject;
        }       
        tips.enabled = false;
        for (int nIdx = 0; nIdx < sprte.Length; nIdx++)
        {
            sprte[nIdx].enabled = false;
        }

        if (ssGameWorld.Instance.IsInDFBossMode)
        {
            EnablePressTime = 10f;
        }
        else
        {
            EnablePressTime = 4f;
        }
        // The value set in the inspector is overwritten above before scheduling.
        Invoke("EnablePress", EnablePressTime);
    }

    void EnablePress()
    {
        bEnablePress = true;
        for (int nIdx = 0; nIdx < sprte.Length; nIdx++)
        {
            sprte[nIdx].enabled = true;
        }
        tips.enabled = true;
        ssGame.Instance.PauseImmediatelly( true );
    }

    /// <summary>
    /// isPressed is not checked, so both press and release unpause and schedule killSelf once the
    /// button is enabled.
    /// </summary>
    protected override void OnPress(bool isPressed)
    {
        if (!bEnablePress)
        {
            return;
        }

        if (this.target == null && MenuComponent<MenuInGame>.HasInstance)
        {
            this.target = MenuComponent<MenuInGame>.Instance.gameObject;  
        }

        ssGame.Instance.PauseImmediatelly( false );  //防止双指点击，导致游戏无法恢复
        Invoke("killSelf", 0.1f);
    }

    void killSelf()
    {
        ssHelpManager.HelpRootCom.HelpNoPause(name);
    }
}
