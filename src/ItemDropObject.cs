using UnityEngine;

/// <summary>
/// The item box (barrel) of a section. The first player attack breaks it: it drops one thing by a
/// weighted roll over "Item Drop Object Stats" and goes away.
/// </summary>
public class ItemDropObject : MonoBehaviour
{
	public int minGold;
	public int maxGold;

	// Item Drop Object Stats [2]..[7]
	private static readonly string[] _itemNames = { "Jewelry", "PotionHp", "PotionMp", "Apple", "Bread", "Meat" };

	private bool _isBroken = false;

	public int level { get; private set; }

	// COLLISION EVENT
	void OnTriggerEnter2D(Collider2D collider_)
	{
		if(_isBroken == true)
		{
			return;
		}

		if(collider_.gameObject.tag == "PlayerAttack")
		{
			_isBroken = true;

			// [0] gold growth per level, [1] gold percent, [2]..[7] item percents.
			ProtectFloat[] value = Main.I.settingTable.list.dic["Item Drop Object Stats"].value;

			// Weighted pick as StageManager.CreateSectionEnemy: the first entry whose running total
			// exceeds the roll drops. If the percents add up to no more than the roll, nothing drops.
			float percent = Util.GetPercent();
			float total = 0.0f;

			for(int i = 1; i < 8; ++i)
			{
				total += value[i].value;

				if(total > percent)
				{
					if(i == 1)
					{
						DropGold(value[0].value);
					}
					else
					{
						DropItem(_itemNames[i - 2]);
					}

					break;
				}
			}

			SoundManager.I.PlaySound("FX_Crash01");

			Destroy(gameObject);
		}
	}

	// 골드 드랍: ThiefObject와 같은 레벨, 아티팩트 보정
	private void DropGold(float level_factor)
	{
		BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();

		int gold = Util.RandomMinMax(minGold, maxGold);
		float posX = transform.position.x;
		float posY = transform.position.y + boxCollider.size.y * 0.5f;

		gold += (int)((gold * (level - 1)) * level_factor + 0.5f);

		int addGold = (int)(gold * GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.GOLD_UP) + 0.5f);
		int multiplyGold = (int)(gold * Mathf.Max(0.0f, GameManager.I.player.userPlayerData.GetArtifactValue(ArtifactType.GOLD_DOUBLE_P) - 1.0f));

		gold += addGold + multiplyGold;

		ObjectManager.I.CreateGold(posX, posY, gold);
	}

	// 아이템 드랍: ThiefObject의 보석처럼 던진다
	private void DropItem(string item_name)
	{
		BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();

		GameObject tempObj = ObjectManager.I.CreateObject(item_name);
		tempObj.transform.parent = transform.parent;

		PhysicsObject tempPhysicsObject = tempObj.GetComponent<PhysicsObject>();

		tempPhysicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-5, 10);

		Vector3 dir = new Vector3(UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1, UnityEngine.Random.Range(15, 30) * 0.1f, 0.0f);
		tempPhysicsObject.AddForce(dir.normalized * UnityEngine.Random.Range(10, 20));

		tempObj.transform.position = new Vector3(transform.position.x, transform.position.y + boxCollider.size.y * 0.5f, (tempPhysicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10.0f);
	}

	// 레벨 설정
	public void SetLevel(int level_)
	{
		level = level_;
	}
}
