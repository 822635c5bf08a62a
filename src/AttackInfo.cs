using UnityEngine;

/// <summary>
/// What an attack point or attack object hits with; set by the attacker, read by the one hit.
/// </summary>
public class AttackInfo : MonoBehaviour
{
	public enum AttakType
	{
		ATTACK,
		JUMP_ATTACK,
		SKILL,
		JUMP_SKLL,
	}

	public AttakType attackType = AttakType.ATTACK;
	public Vector3 position;		// 공격자 위치
	public float attack;
	public float critical;
	public float knockBack;
	public int attackDivision = 1;
	public bool disposable = false;	// 맞으면 사라짐
}
