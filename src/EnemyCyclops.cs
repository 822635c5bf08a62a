/*
 * Adds a Cyclops boss skill to the enemy base: the skill's end is detected from the animator, and
 * CreateStalagmite shakes the camera and drops stalagmites at distinct, randomly chosen screen
 * columns.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyCyclops : EnemyBase
{
	public int stalagmiteCount;
	public GameObject[] stalagmitePrefab = new GameObject[4];

	/// <summary>
	/// After the base cooldown check, a running skill ends once 0.2 s have passed and the animator
	/// has left "Skill". The enemy then returns to WAIT.
	/// </summary>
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

	private void CreateStalagmite()
	{
		GameManager.I.gameShake.Shake(new Vector3(0, 0, 0), new Vector3(5, 5, 0), 1);
		SoundManager.I.PlaySound("FX_Attack03");

		// The 1280-wide span is split into 10 slots 128 apart, starting at the camera's left
		// screen edge.
		int create_point = 10;
		float interval = 1280.0f / create_point;

		List<float> create_points = new List<float>();

		for (int i = 0; i < create_point; i++)
		{
			create_points.Add(i * interval);
		}
		for (int i = 0; i < stalagmiteCount; i++)
		{
			int prefab_index = Random.Range(0, stalagmitePrefab.Length);
			GameObject stalagmite = Instantiate(stalagmitePrefab[prefab_index]);
			stalagmite.transform.parent = transform.parent;

			StalagmiteObject stalagmite_ = stalagmite.GetComponent<StalagmiteObject>();
			// Each stalagmite falls after a random 0.3–0.6 s, onto a ground line within 25 of the
			// player's. Its z is derived from that offset for depth sorting.
			stalagmite_.dropTime = 0.3f + Util.RandomMinMax(0.0f, 0.3f);
			PhysicsObject ph = stalagmite.GetComponent<PhysicsObject>();
			ph.groundYPos = GameManager.I.player.physicsObject.groundYPos + Random.Range(-25, 25);

			int point_index = Random.Range(0, create_points.Count);
			Vector3 pos = stalagmite.transform.position;
			pos.x = Camera.main.transform.position.x - Util.SCREEN_WIDTH / 2.0f + create_points[point_index];
			pos.y = 800;
			pos.z = (ph.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10;
			stalagmite.transform.position = pos;

			// Removing the used slot gives every stalagmite its own column.
			create_points.RemoveAt(point_index);
			AttackInfo attack_point = stalagmite.GetComponent<AttackInfo>();
			attack_point.attackType = AttackInfo.AttakType.ATTACK;
			attack_point.position = transform.position;
			// Stalagmites hit for twice the Cyclops's attack.
			attack_point.attack = attack.value * 2.0f;
		}

		create_points.Clear();
	}
}
