using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIGraphicNumber : MonoBehaviour {
	[HideInInspector] public Image image;
	public Sprite[] numberSprite = new Sprite[10];

	void Awake() {
		image = GetComponent<Image> ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetNumber(uint number_){
		// Unsigned input needs only an upper bound; out-of-range values leave the current sprite
		// showing.
		if (number_ >= numberSprite.Length) {
			return;
		}
		image.sprite = numberSprite [number_];
	}
}
