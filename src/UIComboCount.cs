/*
 * Animates the combo counter. SetComboCount lays out up to three digit images and, from a combo of
 * 2, starts a sequence that Update steps through. Step 1 slides the counter 300 units left over
 * 0.3 s, step 2 holds it for 1 s, and step 3 fades it over 0.3 s; Init then restores everything
 * and returns to idle step 0. A further combo during the sequence pops the digits and restarts the
 * hold.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIComboCount : MonoBehaviour
{
	public UIGraphicNumber[] number = new UIGraphicNumber[3];

	public RectTransform numberRectRransform;
	public Image text;

	RectTransform _rectTransform;

	Vector2 _originalPos;

	bool _scaleFlag = false;
	float _scaleTime = 0f;

    int _step = 0;
    float _stepTime = 0f;

	/// <summary>
	/// The last count passed in, kept unclamped even when the display shows 999.
	/// </summary>
	public int combo { get; private set; }

    // Use this for initialization
    void Start()
    {
		_rectTransform = GetComponent<RectTransform>();

		_originalPos = _rectTransform.anchoredPosition;

		combo = 0;
    }
    // Update is called once per frame
    void Update()
    {
        // While the game is paused no time accumulates, so the animations freeze in place.
        if (GameManager.I.isPause)
        {
            return;
        }

		Vector2 _destinationPos = new Vector3(_originalPos.x - 300f, _originalPos.y);
		Vector3 toScale = new Vector3(1.2f, 1.2f, 1f);

        _stepTime += Time.deltaTime;

		if(_scaleFlag)
		{
			_scaleTime += Time.deltaTime;

			// The pop runs for 0.3 s: the scale rises from 1 to 1.2 in the first half and falls
			// back in the second.
			float ratio = _scaleTime / 0.3f;

			if(ratio < 0.5f)
			{
				numberRectRransform.localScale = Vector3.Lerp(Vector3.one, toScale, ratio / 0.5f);
			}
			else if(ratio < 1f)
			{
				numberRectRransform.localScale = Vector3.Lerp(toScale, Vector3.one, (ratio - 0.5f) / 0.5f);
			}
			else
			{
				numberRectRransform.localScale = Vector3.one;
			}
		}

        switch (_step)
        {
            case 1:
                {
                    float ratio = _stepTime / 0.3f;

                    if (ratio < 1f)
                    {
                        _rectTransform.anchoredPosition = Vector3.Lerp(_originalPos, _destinationPos, ratio);
                    }
                    else
                    {
                        _rectTransform.anchoredPosition = _destinationPos;

                        SetStep(2);
                    }
                }
                break;

            case 2:
                {
                    if(_stepTime >= 1f)
                    {
                        SetStep(3);
                    }
                }
                break;

            case 3:
                {
                    float ratio = _stepTime / 0.3f;

                    if (ratio < 1f)
                    {
                        // Lerping toward alpha 1 - ratio by ratio gives alpha 1 - ratio squared,
                        // for example 0.75 at the halfway point.
                        Color fade = Color.Lerp( Color.white, new Color( 1f, 1f, 1f, 1f - ratio ), ratio ); 

						number[0].image.color = fade;
						number[1].image.color = fade;
						number[2].image.color = fade;
						text.color = fade;
                    }
                    else
                    {
						Init();
                    }
                }
                break;

			default: break;
        }
    }


	void Init()
	{
		_rectTransform.anchoredPosition = _originalPos;
		numberRectRransform.localScale = Vector3.one;
		
		number[0].image.color = Color.white;
		number[1].image.color = Color.white;
		number[2].image.color = Color.white;
		text.color = Color.white;
		
		_scaleFlag = false;
		_scaleTime = 0f;

		SetStep(0);
	}

    public void SetComboCount(int combo_count)
    {
		combo = combo_count;

		int cipher = Util.GetCipher(combo_count);

		// Counts with more digits than there are images show 999 on all three.
		if(cipher > number.Length)
		{
			combo_count = 999;
			cipher = 3;
		}

		float pixel_width = 78f; 
		// Digits are centred on zero and spaced 78 units apart. With 3 digits, i=0 sits at 78, i=1
		// at 0 and i=2 at -78; with 2 digits they sit at 39 and -39.
		float start_pos = pixel_width * (cipher - 1) * 0.5f;
		
		for(int i = 0;i < 3;i++)
		{
			RectTransform rt = number[i].GetComponent<RectTransform>();
			Vector3 pos = rt.anchoredPosition;
			pos.x = start_pos - i * pixel_width;
			rt.anchoredPosition = pos;
		
			if(i < cipher)
			{
				uint num = (uint)Util.GetCipherNum(combo_count, i + 1);
				number[i].SetNumber(num);
				number[i].gameObject.SetActive(true);
			}
			else
			{
				number[i].SetNumber(0);
                number[i].gameObject.SetActive(false);
			}
		}

        // If the counter is already animating, a new combo resets scale and colour and starts the
        // pop. From the hold or fade it jumps back to the start of the hold, while a running slide
        // continues.
        if (combo >= 2)
        {
            if (_step == 0)
            {
                SetStep(1);
            }
            else
            {
				numberRectRransform.localScale = Vector3.one;
				number[0].image.color = Color.white;
				number[1].image.color = Color.white;
				number[2].image.color = Color.white;
				text.color = Color.white;
		
                _scaleFlag = true;
                _scaleTime = 0f;

                if (_step > 1)
                {
                    SetStep(2);
                }
            }
        }
    }


	/// <summary>
	/// Every step change restarts the step timer.
	/// </summary>
	void SetStep( int step_ )
	{
		_step = step_;
		_stepTime = 0f;
	}
}
