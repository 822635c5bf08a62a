using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class GraphicText : MonoBehaviour {
	// field.
	private SpriteRenderer _spriteRenderer = null;
	public Sprite[] textSprite;

	void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Shows the text sprite of that index; indexes past the sprite array are ignored.
	/// </summary>
	public void SetText( int index_ )
	{
		if( index_ >= textSprite.Length )
			return;

		this._spriteRenderer.sprite = textSprite[ index_ ];
	}
}
