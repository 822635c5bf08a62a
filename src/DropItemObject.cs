/*
 * A dropped pickup that flies to a UI marker picked by its item type in Awake, then vanishes.
 * Update sets enableGain only after the PhysicsObject's vertical acceleration turns negative and
 * then back to non-negative. After the optional lifetime, the sprite blinks for up to 3 s before
 * destruction. After Gain is called, Update only runs the flight. Types without a marker are
 * destroyed on the first update after Gain.
 */
using UnityEngine;

public class DropItemObject : MonoBehaviour 
{
	public ItemType itemType;
	/// <summary>
	/// Seconds before blinking starts; 0 or less means the item never expires.
	/// </summary>
	public float activeTime = 0.0f; 
	public ProtectInt count = new ProtectInt();
	
	GameObject _moveTarget;
	SpriteRenderer _spriteRenderer;
	PhysicsObject _physicsObject;
	int _enableGainStep = 0; // enablegain step pos.y up-> pos.y down-> pos.y up
	bool _isGain = false; // gain item
	Vector3 _gainPos = Vector3.zero; // start gain pos
	float _gainTime = 0.0f;
	bool _destroyEffectFlag = false; // blink destroy effect
	float _destroyEffectTime = 0.0f; // blink destroy effect time
	/// <summary>
	/// Counts unpaused seconds before Gain. It is reset to 0 when blinking starts, so the 3 s limit
	/// counts from then.
	/// </summary>
	float _activeTime = 0.0f;

	
	public int itemId { get; private set; }
	public bool enableGain { get; private set; }
	public bool isDestroy { get; private set; }

	void Awake()
	{
		if (itemType == ItemType.GOLD)
			_moveTarget = GameUIManager.I.gainGoldPoint;
		else if (itemType == ItemType.JEWELRY)
			_moveTarget = GameUIManager.I.gainJewelryPoint;
		else if (itemType == ItemType.POTION_HP)
			_moveTarget = GameUIManager.I.gainHpPotionPoint;
		else if (itemType == ItemType.POTION_MP)
			_moveTarget = GameUIManager.I.gainMpPotionPoint;
		else 
			_moveTarget = null;
		
		_spriteRenderer = GetComponent<SpriteRenderer>();
		_physicsObject = GetComponent<PhysicsObject>();
		itemId = 0;
		count.value = 1;
		enableGain = false;
		isDestroy = false;
	}

	void Start()
	{

	}

	void Update()
	{
		if (GameManager.I.isPause)
			return;
		
		// item gain
		if (_isGain)
		{
			if (_moveTarget != null)
			{
				Vector3 pos;
				// The target is the marker position plus the camera position less a fixed (640,
				// 360). It is recomputed each frame, so it follows a moving camera.
				pos.x = _moveTarget.transform.position.x + (Camera.main.transform.position.x - 640.0f);
				pos.y = _moveTarget.transform.position.y + (Camera.main.transform.position.y - 360.0f);
				pos.z = transform.position.z;

				_gainTime += Time.deltaTime;
				float gain_time = 0.6f;
				// The flight lasts 0.6 s; as r goes from 0 to 1, the item moves and grows to 1.5x.
				float r = _gainTime / gain_time;

				if (r < 1)
				{
					transform.position = Vector3.Lerp(_gainPos, pos, r);
					transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.5f, 1.5f, 1), r);

					// targetPos bound cross alpha decrease
					float degree_alpha_time = 0.6f;
					// The fade starts at 60% of the flight. At r = 0.9 the blend factor is (0.9 -
					// 0.6) / 0.6 = 0.5, giving alpha 0.5.
					if(r >= degree_alpha_time)
						_spriteRenderer.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), (r - degree_alpha_time) / degree_alpha_time);
				}
				else
				{
					Destroy(gameObject);
				}
			}
			else
			{
				Destroy(gameObject);
			}

			// Returning here stops the lifetime, gain-enable and blink logic during the flight.
			return;
		}
		else
		{
			// time active
			_activeTime += Time.deltaTime;
		}

		// enableGain
		switch (_enableGainStep)
		{
		case 0:
			// Step 0 waits for negative acceleration and step 1 waits for it to end. Step 2
			// matches no case, so enableGain is set true at most once.
			if(_physicsObject.acceleration.y < 0)
				_enableGainStep = 1;
			break;
		case 1:
			if(_physicsObject.acceleration.y >= 0)
			{
				enableGain = true;
				_enableGainStep = 2;
			}
			break;
		}

		// destroy effect
		if(isDestroy == false)
		{
			if (activeTime > 0 && _activeTime >= activeTime)
			{
				isDestroy = true;
				// Resetting the timer makes _activeTime measure time spent blinking.
				_activeTime = 0;
			}
		}
		else
		{
			// time over
			if(_activeTime >= 3.0f)
			{
				Destroy(gameObject);
				return;
			}

			_destroyEffectTime += Time.deltaTime;
			
			float destroy_time = 0.5f;
			// Each 0.5 s half-cycle fades alpha from 1 to 0.5 or back, then the flag flips
			// direction.
			float r = _destroyEffectTime / destroy_time;
			if (r < 1)
			{
				if (_destroyEffectFlag == false)
				{
					_spriteRenderer.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0.5f), r);
				}
				else
				{
					_spriteRenderer.color = Color.Lerp(new Color(1, 1, 1, 0.5f), Color.white, r);
				}
			}
			else
			{
				_destroyEffectTime = 0;
				_destroyEffectFlag = !_destroyEffectFlag;
			}
		}
	}

	/// <summary>
	/// Starts the flight from the current position. Setting white undoes any blink, and enableGain
	/// reads false from here on.
	/// </summary>
	public void Gain()
	{
		_isGain = true;
		_gainPos = transform.position;
		_gainTime = 0.0f;
		_spriteRenderer.color = Color.white;
		enableGain = false;
	}
	
	public void SetItemId(int item_id)
	{
		itemId = item_id;
	}
	
	public void SetCount(int count_)
	{
		count.value = count_;
	}	
}
