/*
 * Tooltip box placed at a given point, with its background anchored on one side of that point. The
 * full Enable positions it and stores the requested size. Update then sizes the background every
 * frame, fitting the text when a stored size is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITooltipWindow : MonoBehaviour
{
	public enum Type
	{
		TOP = 0, BOTTON, LEFT, RIGHT
	}

	public RectTransform bg;
	public Text tooltipText;
	public Type type { get; private set; }

	float _width;
	float _height;

	void Start()
	{

	}

	void Update()
	{
		float width = _width;
		float height = _height;

		if (width == 0)
		{
			// Zero means fit the text with 30 padding and a minimum of 100: a preferred width of
			// 200 gives 230, and 50 gives 100.
			width = Mathf.Max(100, tooltipText.preferredWidth + 30);
		}

		if (height == 0)
		{
			height = Mathf.Max(100, tooltipText.preferredHeight + 30);
		}

		bg.sizeDelta = new Vector2(width, height);
	}

	public void Enable(bool enable_)
	{
		gameObject.SetActive(false);
	}

	public void Enable(bool enable_, Vector3 pos_, string tooltip_text, float width_, float height_, Type type_)
	{
		gameObject.SetActive(enable_);

		if (enable_ == true)
		{
			tooltipText.text = tooltip_text;
			type = type_;
			transform.position = pos_;

			switch (type)
			{
				case Type.TOP:
					{
						// A bottom-center pivot makes the box grow upward from the point; the
						// other cases grow down, left and right.
						bg.pivot = new Vector2(0.5f, 0);
						bg.anchoredPosition3D = Vector3.zero;
					}
					break;

				case Type.BOTTON:
					{
						bg.pivot = new Vector2(0.5f, 1);
						bg.anchoredPosition3D = Vector3.zero;
					}
					break;

				case Type.LEFT:
					{
						bg.pivot = new Vector2(1, 0.5f);
						bg.anchoredPosition3D = Vector3.zero;
					}
					break;

				case Type.RIGHT:
					{
						bg.pivot = new Vector2(0, 0.5f);
						bg.anchoredPosition3D = Vector3.zero;
					}
					break;
			}

			_width = width_;
			_height = height_;
			// Zeroed here; the next Update sets the real size.
			bg.sizeDelta = Vector2.zero;
		}
	}
}
