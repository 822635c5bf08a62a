/*
 * Destroys its GameObject once a chosen condition is met: elapsed time, the end of a non-looping
 * animation, touching the ground, or leaving the screen. For the first three, a 0-to-1 progress
 * ratio past actionValue blends scale and sprite alpha toward the targets. The full targets are
 * applied just before destruction. Subclasses extend Start and Update and read the protected
 * state.
 */
using UnityEngine;

/// <summary>
/// 일정시간/에니메이션이 종류되면 파괴시점, 파괴되기전에 크기나 알파값을 조절
/// </summary> 
public class DestroyObject : MonoBehaviour
{
	public enum DestroyType
	{
		TIME, // 시간
		ANI, // 애니메이션이 끝나면
		SCREEN, // 화면을 벗어나면
		GROUND // 땅에 다으면
	}
	
	public DestroyType destroyType;
	public float destroyTime = 1.0f;
	/// <summary>
	/// Fraction of progress after which the scale and alpha blend begins.
	/// </summary>
	[Range(0.0f, 1.0f)]
	public float actionValue = 0.5f;
	public bool enableScale = true;
	public Vector3 scale = Vector3.one;
	public bool enableAlpha = true;
	public float alpha = 1.0f;
	 
	protected Vector3 _originalScale;
	protected Color _originalColor;
	protected Animator _animator;
	protected SpriteRenderer _spriteRenderer;
	protected float _activeTime;

	protected virtual void Start () 
	{
		_animator = GetComponent <Animator>();
		_spriteRenderer = GetComponent <SpriteRenderer>();
	
		_originalScale = transform.localScale;
		if(_spriteRenderer != null)
			_originalColor = _spriteRenderer.color;
	}
	
	protected virtual void Update() 
	{
		// Paused frames add no time, so a pause lengthens the lifetime.
		if (GameManager.I.isPause)
			return;
					
		_activeTime += Time.deltaTime;
		float ratio = 0;

		if(destroyType == DestroyType.TIME)
		{
			ratio = _activeTime / destroyTime;
		}
		else if(destroyType == DestroyType.ANI)
		{
			AnimatorStateInfo aniState = _animator.GetCurrentAnimatorStateInfo(0);
			// A looping state leaves ratio at 0, so the object is never destroyed by this branch.
			if (aniState.loop == false)
			{
				ratio = aniState.normalizedTime;

				// From 0.99 on, the clip counts as finished.
				if(ratio >= 0.99f)
					ratio = 1.0f;
			}
		}
		else if(destroyType == DestroyType.GROUND)
		{
			float groundY = GetComponent<PhysicsObject>().groundYPos;
			// The collider's lower edge at or below the PhysicsObject's groundYPos jumps ratio
			// straight to 1, with no blend.
			if(transform.position.y - GetComponent<Collider2D>().bounds.extents.y <= groundY)
				ratio = 1.0f;
		}
		else
		{
			// Destroys at once when the centre leaves the screen rectangle. Ratio stays 0 here, so
			// scale and alpha are never changed.
			Vector3 scrPos = Camera.main.WorldToScreenPoint(transform.position);
			Rect rect = new Rect(0, 0, Screen.width, Screen.height);
			if(rect.Contains(scrPos) == false)
				Destroy(gameObject);
		}

		if (ratio > actionValue && ratio < 1)
		{
			// Remaps progress past actionValue to 0..1. For example, actionValue 0.5 and ratio
			// 0.75 give r = 0.5.
			float r = (ratio - actionValue) / (1.0f - actionValue);
			if(enableScale)
				transform.localScale = Vector3.Lerp (_originalScale, scale, r);

			if(enableAlpha && _spriteRenderer != null)
				_spriteRenderer.color = Color.Lerp(_originalColor, new Color(_originalColor.r, _originalColor.g, _originalColor.b, alpha), r);
		}
		else if(ratio >= 1)
		{
			if(enableScale)
				transform.localScale = scale;

			if(enableAlpha && _spriteRenderer != null)
				_spriteRenderer.color = new Color(_originalColor.r, _originalColor.g, _originalColor.b, alpha);

			Destroy(gameObject);
		}
	}
}
