using UnityEngine;

/// <summary>
/// Each value's comment names the event that grants the buffer.
/// </summary>
public enum BufferGainType
{
	BGT_NO2_DESTROY_CAR = 0,	//氮气加速撞毁车辆
	BGT_MAGNETIC_GOLD = 1,		//获得磁铁
	BGT_MACHINEGUN_DESTROY_CAR = 2,	//机关炮撞毁车辆
	BGT_ENERGYBOMB_DESTROY_CAR = 3,	//能量炸弹撞毁车辆
	BGT_GHOST_PASS	=	4,		//获得幽灵
	BGT_LARGER_TRANS_DESTROY_CAR = 5,	//机甲变身撞毁车辆
	BGT_CRAZYRUSH_DESTROY_CAR = 6,	//疯狂冲顶撞毁车辆
};
