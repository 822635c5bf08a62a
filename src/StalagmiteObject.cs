/*
 * A falling hazard: physics stays disabled until dropTime seconds after Start, and then the object
 * falls. When its collider bottom reaches its ground line, it bursts into five stones and destroys
 * itself.
 */
using UnityEngine;

public class StalagmiteObject : MonoBehaviour
{
	[HideInInspector]
	public float dropTime = 0.0f;

	private PhysicsObject _physicsObject;
	private float _activeTime = 0.0f;

	// Use this for initialization
	void Start ()
	{
		_physicsObject = GetComponent<PhysicsObject>();
		_physicsObject.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_physicsObject.enabled == false)
		{
			_activeTime += Time.deltaTime;

			if(_activeTime >= dropTime)
			{
				_physicsObject.enabled = true;
			}
		}
		else
		{
			// 땅에 닿으면 파괴	
			if(transform.position.y - GetComponent<Collider2D>().bounds.extents.y <= GetComponent<PhysicsObject>().groundYPos)
			{
				// Each stone is Stone1 or Stone2, scaled between 0.4 and 0.2 and given its own
				// ground line within 25 units of the player's. It is launched upward and to a
				// random side with force 10 to 14.
				for(int i=0; i<5; ++i)
				{
					int index = 1 + UnityEngine.Random.Range(0, 2);


					GameObject obj = ObjectManager.I.CreateObject("Stone" + index);

					obj.transform.parent = transform.parent;

					obj.transform.position = transform.position + new Vector3(0.0f, -GetComponent<Collider2D>().bounds.extents.y, 0.0f);
					obj.transform.localScale = Vector3.Lerp(new Vector3(0.4f, 0.4f, 1.0f), new Vector3(0.2f, 0.2f, 1.0f), UnityEngine.Random.Range(0, 100) * 0.01f);

					PhysicsObject physicsObject = obj.GetComponent<PhysicsObject>();

					Vector3 dir = new Vector3(UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1, UnityEngine.Random.Range(15, 30) * 0.1f, 0.0f);
					physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-25, 25);
					physicsObject.AddForce(dir.normalized * UnityEngine.Random.Range(10,15));

					physicsObject.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10.0f);
				}

				Destroy(gameObject);
			}
		}
	}
}
