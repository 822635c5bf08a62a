/// <summary>
/// Declares the game's enumerations. No values are assigned, so each starts at NONE = 0 and counts
/// up, and a default-initialized field of any of these types reads NONE.
/// </summary>
public enum ArtifactType
{
	NONE,
	ATK_UP,
	ATK_DOUBLE_P,
	CRT_ATK_MP_REGEN_P,
	CRT_ATK_HP_REGEN_P,
	MP_MAX_UP,
	JEWELRY_DROP_UP,
	HP_MAX_UP,
	DEF_UP,
	MP_REGEN_UP,
	GOLD_UP,
	EXP_UP_P,
	INVINCIBILE_P,
	MP_NOT_CONSUME_P,
	ENEMY_KILL_HP_REGEN,
	HP_POSION_DOUBLE_P,
	MP_POSION_DOUBLE_P,
	GOLD_DOUBLE_P,
	SP_CONSUME_DOWN,
	CRITICAL_UP,
	BOSS_KILL_POINT_DOUBLE,
}

public enum DebuffType
{
	NONE,
	POISON,
}

public enum EquipType
{
	NONE,
	HELMET,
	ARMOR,
	PANTS,
	SHOES,
	WEAPON,
}

public enum ItemType
{
	NONE,
	GOLD,
	JEWELRY,
	POTION_HP,
	POTION_MP,
	APPLE,
	BREAD,
	MEAT,
	ARTIFACT,
	AD_BOX,
}

public enum StatType1
{
	NONE,
	VIT,
	INT,
	STM,
	STR,
	CON,
	DEX,
	AGL,
}

public enum StatType2
{
	NONE,
	HP,
	MP,
	SP,
	ATK,
	DEF,
	CRT,
	SPD,
}
