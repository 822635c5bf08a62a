/*
 * Draws an integer as a row of GraphicNumber child objects, one per digit, built from a prefab.
 * SetNumber destroys the previous digits and rebuilds the row every time. SetColor and
 * SetSortingLayer change only the digits that exist when they are called. Awake builds an initial
 * zero and then applies the color.
 */
using UnityEngine;
using System.Collections;

public class GraphicNumberText : MonoBehaviour {
	public enum Alignment
	{
		LEFT = 0,
		CENTER,
		RIGHT
	};

	// field.
	private ArrayList _numberList = new ArrayList();

	public GameObject graphicNumberPrefab;

	public float numberGap = 55.0f;
	public Color color = Color.white;
	public Alignment alignment = Alignment.CENTER;

	void Awake()
	{
		this.SetNumber( 0, numberGap );
		this.SetColor( this.color );
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetNumber( int number_ )
	{
		this.SetNumber( number_, numberGap );
	}

	public void SetNumber( int number_, float number_gap )
	{
		for( int i = 0; i < this._numberList.Count; i++ )
		{
			GameObject go = (GameObject)this._numberList[i];
			Destroy( go );
		}
		this._numberList.Clear();

		int cipher = Util.GetCipher( number_ );

		// The gap is scaled by the object's x scale, so spacing stays correct when the whole
		// number is scaled.
		float gap = number_gap * transform.localScale.x;
		float sx = transform.position.x;

		// Layout starts at the rightmost digit and moves left by one gap per digit. With 3 digits,
		// a gap of 55 and scale 1: CENTER starts at x+82.5 and gives x+82.5, x+27.5 and x-27.5;
		// LEFT starts at x+165; RIGHT starts at x and gives x, x-55 and x-110.
		if( alignment == Alignment.CENTER ){
			sx += ( ( (float)cipher / 2.0f ) * gap );
		}else if( alignment == Alignment.LEFT ){
			sx += ( cipher * gap );
		}

		float sy = transform.position.y;

		for( int i = 0; i < cipher; i++ )
		{
			GameObject new_number = (GameObject)Instantiate( this.graphicNumberPrefab,
					new Vector3( sx, sy, transform.position.z ), Quaternion.identity );
			
			new_number.GetComponent<GraphicNumber>().SetNumber( (uint)Util.GetCipherNum( number_, i + 1 ) );
			new_number.transform.parent = this.transform;
			new_number.transform.localScale = Vector3.one;
			
			this._numberList.Add( new_number );
			
			sx -= gap;
		}

		// Storing the gap lets the one-argument SetNumber reuse it.
		this.numberGap = number_gap;
	}

	public void SetColor( Color color_ )
	{
		for( int i = 0; i < this._numberList.Count; i++ )
		{
			GameObject go = (GameObject)this._numberList[i];
			GraphicNumber gn = go.GetComponent<GraphicNumber>();
			SpriteRenderer sr = gn.GetComponent<SpriteRenderer>();

			sr.color = color_;
		}

		this.color = color_;
	}

	public void SetSortingLayer( string layer_name, int sorting_order )
	{
		for( int i = 0; i < this._numberList.Count; i++ )
		{
			GameObject go = (GameObject)this._numberList[i];
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			
			sr.sortingLayerName = layer_name;
			sr.sortingOrder = sorting_order;
		}
	}
}
