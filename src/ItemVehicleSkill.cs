/*
 * Shows one vehicle skill: Init asks the player profile for the skill's description text and icon
 * sprite name, then puts each on its widget.
 */
using UnityEngine;
using Protocol;

public class ItemVehicleSkill : MonoBehaviour {
    public UISprite vehicleSkillIcon;
    public UILabel vehicleSkillDesc;

    public void Init(Protocol.VehicleSkill _skill)
    {
        string _skillDesc = string.Empty;
        string _spriteSkillIcon = string.Empty;

        ssPlayerProfile.GetVehicleSkillDesc(_skill, ref _skillDesc, ref _spriteSkillIcon);
        vehicleSkillDesc.text = _skillDesc;
        vehicleSkillIcon.spriteName = _spriteSkillIcon;
    }
}
