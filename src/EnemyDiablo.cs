/*
 * Adds a Diablo boss skill to the enemy base: the skill ends when the animator leaves "Skill", and
 * CreateFireball launches a projectile from the attack point along the current facing at double
 * attack.
 */
using UnityEngine;

public class EnemyDiablo : EnemyBase
{
	public GameObject fireballPrefab;

	protected override void Update_Skill()
	{
		base.Update_Skill();

		if (isSkill)
		{
			_skillTime += Time.deltaTime;

			if (_skillTime >= 0.2f)
			{
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Skill"))
				{
					isSkill = false;
					_skillTime = 0.0f;
					SetSkillStep(0);
					SetState(State.WAIT);
				}
			}
		}
	}

	private void CreateFireball()
	{
		GameObject fireball = Instantiate(fireballPrefab);
		fireball.transform.parent = transform.parent;
		fireball.transform.position = attackPoint.transform.position;
		// The fireball travels along the enemy's current direction at the moment it is created.
		fireball.GetComponent<MoveObject>().direction = direction;

		AttackInfo attack_point = fireball.GetComponent<AttackInfo>();
		attack_point.attackType = AttackInfo.AttakType.ATTACK;
		attack_point.position = transform.position;
		attack_point.attack = attack.value * 2.0f;

		SoundManager.I.PlaySound("FX_Fireball");
	}
}
