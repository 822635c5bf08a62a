/*
 * Adds a colour fade to the base timed destruction for a GraphicNumberText. Past actionValue, the
 * text's colour blends from its starting colour toward color.
 */
using UnityEngine;

[RequireComponent (typeof (GraphicNumberText))]
public class DecreseHP : DestroyObject
{
	GraphicNumberText _graphicNumberText;
	public Color color = Color.white;

	protected override void Start () 
	{
		base.Start();
		_graphicNumberText = GetComponent< GraphicNumberText >();
		// Overwrites the sprite colour stored by the base Start, so the blend starts from the
		// text's own colour.
		_originalColor = _graphicNumberText.color;
	}
	
	protected override void Update () 
	{
		base.Update();

		// Always uses elapsed time over destroyTime, whatever destroyType the base is using.
		float ratio = _activeTime / destroyTime;
		if (ratio > actionValue && ratio < 1)
		{
			float r = (ratio - actionValue) / (1.0f - actionValue);
			_graphicNumberText.SetColor(Color.Lerp(_originalColor, color, r));
		}
		else if (ratio >= 1)
		{
			_graphicNumberText.SetColor(color);
		}
	}
}
