/*
 * Menu buttons step the Hangar's car selection back or forward, and starting restores the owned
 * car before switching the garage view to the fighter shop.
 */
using UnityEngine;

public class FighterHangar : MenuComponent<FighterHangar> {

    public override void RebuildWidget()
    {

    }
#region Button Event

    void OnLeft()
    {
        Hangar.Instance.NextCar( -1 );
    }

    void OnRight()
    {
        Hangar.Instance.NextCar(1);
    }

    void OnStartGame()
    {

        Hangar.Instance.RestoreAlreadyHasCar();
        ViewGarage.Instance.SetUIState( ViewGarage.UIState.FIGHTER_SHOP );

    }
    void OnUpgrade()
    {
    }

#endregion
}
