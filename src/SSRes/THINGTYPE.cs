namespace SSRes
{
/// <summary>
/// Thing.chType codes, as in SSResMacros.
/// </summary>
public enum THINGTYPE
{
	TT_VEHICLE = SSResMacros.TT_VEHICLE,
	TT_RACER = SSResMacros.TT_RACER,
	TT_ITEM = SSResMacros.TT_ITEM,
	TT_VIRTUAL = SSResMacros.TT_VIRTUAL,
	TT_PLAYER_WEAPON = SSResMacros.TT_PLAYER_WEAPON,
}

/// <summary>
/// Thing.chType code of a tricar thing; MenuGetPoint sells the commodities that pack one.
/// Kept in this file: a ThingType.cs beside THINGTYPE.cs is taken as the same file by the compiler.
/// </summary>
public enum ThingType
{
	TT_TRICAR = 8,
}
}
