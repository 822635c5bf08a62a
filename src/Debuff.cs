/*
 * Runs at most one timed status effect on its object. StartDebuff arms it and, for poison,
 * attaches a particle and plays a sound. Each Update advances the total and per-tick timers and
 * deals poison damage through the sibling GamePlayer on each tick. Once the total time is
 * exceeded, Update calls EndDebuff, which clears the timers and the particle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debuff : MonoBehaviour
{
	private float _activeTime; 
	private float _currentTime;
	private float _effectTime;
	private float _curretnEffectTime;
	/// <summary>
	/// Number of ticks: active time divided by the tick interval, so 5 s with 1 s ticks gives 5.
	/// Each tick's damage is divided by this number, so the whole effect adds up to about one hit.
	/// </summary>
	private float _effectDivision = 1.0f;
	private GameObject _effectObject; 
	public DebuffType debuffType { get; private set; }
	public float effectValue { get; private set; }

	void Start()
	{
		debuffType = DebuffType.NONE;
	}
	
	void Update () 
	{
		if (debuffType == DebuffType.NONE)
			return;

		_currentTime += Time.deltaTime;
		if(_currentTime > _activeTime)
		{
			EndDebuff();
		}
		else
		{
			_curretnEffectTime += Time.deltaTime;
			if(_curretnEffectTime >= _effectTime)
			{
				if(debuffType == DebuffType.POISON)
				{
					GamePlayer player = GetComponent<GamePlayer>();
					// Half of effectValue less half the defence, and at least 1. For example,
					// effectValue 20 with defence 8 gives (20 - 4) / 2 = 8.
					float damage = Mathf.Max(1, (effectValue - (player.userPlayerData.defence.value / 2.0f)) / 2.0f);
					float dev = damage / 10.0f;
					// Adds up to ±10% noise and then splits the hit over the ticks: 8 ± 0.8 over 5
					// ticks is about 1.6 per tick.
					float realDamage = (damage + Util.RandomMinMax(-dev, dev)) / _effectDivision;
					player.Damage(realDamage, 0.0f, new Vector3(Random.Range(0, 100) < 50 ? -1 : 1, 0, 0), 0, false);
				}

				// Subtracting instead of zeroing keeps the overshoot, so ticks stay on schedule
				// when frame times vary.
				_curretnEffectTime -= _effectTime;
			}
		}
	}

	public void StartDebuff(DebuffType debuff_type, float active_time, float effect_time, float effect_value, GameObject parent_object)
	{
		// Reapplying the active type only restarts the duration; the tick timer, strength and
		// particle are kept.
		if(debuffType == debuff_type) // 중복
		{
			_activeTime = active_time;
			_currentTime = 0;
		}
		else
		{
			debuffType = debuff_type;
			_activeTime = active_time;
			_currentTime = 0;
			_effectTime = effect_time;
			_curretnEffectTime = 0;
			effectValue = effect_value;
			_effectDivision = _activeTime / _effectTime;

			if(_effectObject != null)
			{
				Destroy(_effectObject);
				_effectObject = null; 
			}

			if(debuffType == DebuffType.POISON)
			{
				_effectObject = EffectManager.I.CreateParticle("Particle-Poison") as GameObject;
				_effectObject.transform.parent = parent_object.transform;
				_effectObject.transform.localPosition = Vector3.one;

				SoundManager.I.PlaySound("FX_Poison");
			}
		}
	}
	
	public void EndDebuff()
	{
		debuffType = DebuffType.NONE;
		_activeTime = 0.0f;
		_currentTime = 0;
		_effectTime = 0.0f;
		_curretnEffectTime = 0;
		effectValue = 0.0f;

		if(_effectObject != null)
		{
			Destroy(_effectObject);
			_effectObject = null; 
		}
	}
}
