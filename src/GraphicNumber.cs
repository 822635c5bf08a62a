/*
 * Shows a single digit by setting the SpriteRenderer sprite to numberSprite[number_]; values at or
 * beyond the array length are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class GraphicNumber : MonoBehaviour {
	// field.
	private SpriteRenderer _spriteRenderer = null;
	public Sprite[] numberSprite = new Sprite[10];

	void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetNumber( uint number_ )
	{
		if( number_ >= numberSprite.Length )
			return;

		this._spriteRenderer.sprite = numberSprite[ number_ ];
	}
}
