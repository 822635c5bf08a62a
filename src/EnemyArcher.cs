/*
 * Attack starts the attack animation only when the archer is not already attacking, has a
 * direction, and is on screen. CreateArrow spawns an arrow at attackPoint with the archer's
 * direction, position and attack value, and plays the arrow sound.
 */
using UnityEngine;

public class EnemyArcher : EnemyBase 
{
	public GameObject arrowObjectPrefab;

	public override void Attack()
	{
		if (isAttack)
			return;

		if (direction == Vector3.zero)
			return;

		Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		Rect rect = new Rect(0, 0, Screen.width, Screen.height);
		if (rect.Contains(screenPos) == false)
			return;

		isAttack = true;
		_attackTime = 0;
		animator.SetTrigger("isAttack");
	}

	public void CreateArrow()
	{
		GameObject obj = Instantiate(arrowObjectPrefab, attackPoint.transform.position, Quaternion.identity) as GameObject;
		// Parenting to the archer's parent means the arrow does not follow the archer's later
		// movement.
		obj.transform.parent = transform.parent;
		obj.GetComponent< MoveObject >().direction = direction;
		AttackInfo attackInfo = obj.GetComponent< AttackInfo >();
		attackInfo.position = transform.position;
		attackInfo.attack = attack.value;

		SoundManager.I.PlaySound("FX_Arrow");
	}
}
