/*
 * Relays pointer enter, exit, down and up events on this object's Image to callbacks set by
 * SetAction, and greys the Image while pressed. Each handler calls its own callback if present,
 * then sets or clears a shared pressed flag only when its enter/exit or down/up pair has a
 * callback. Update reads that flag each frame to fade the colour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class UIJoypadButton : MonoBehaviour , IPointerEnterHandler , IPointerExitHandler , IPointerDownHandler , IPointerUpHandler{
	public Image image;
	bool _isButtonDown = false;

	System.Action _pointerEnterAction;
	System.Action _pointerExitAction;
	System.Action _pointerDownAction;
	System.Action _pointerUpAction;

	void Start(){
		image = GetComponent<Image>();
	}

	/// <summary>
	/// At 10 units per second red falls from 1.0 to the 0.4 floor in about 0.06 s; green and blue
	/// copy red, giving grey.
	/// </summary>
	void Update(){
		var col = image.color;
		if(_isButtonDown) {
			var a = 0.4f;
			if(col.a > a ) {
				col.r -= Time.deltaTime * 10;
				if(col.r < a) col.r = a;
				col.g = col.r;
				col.b = col.r;
				image.color = col;				
			}
			

		}else{			
			if(col.r < 1.0f) {
				col.r += Time.deltaTime * 10;
				if(col.r > 1.0f) col.r = 1.0f;
				col.g = col.r;
				col.b = col.r;
				image.color = col;
			}
		}

	}

	/// <summary>
	/// Null arguments are allowed; a null callback is skipped, and a pair left fully null leaves
	/// the pressed state untouched.
	/// </summary>
	public void SetAction(System.Action pointer_enter_action , System.Action pointer_exit_action , System.Action pointer_down_action , System.Action pointer_up_action ){
		_pointerEnterAction = pointer_enter_action;
		_pointerExitAction = pointer_exit_action;
		_pointerDownAction = pointer_down_action;
		_pointerUpAction = pointer_up_action;
	}

	public void OnPointerEnter(PointerEventData eventData) {
		if (_pointerEnterAction != null) {
			_pointerEnterAction(); 
		}
		if (_pointerEnterAction != null || _pointerExitAction != null) {
			_isButtonDown = true;
		}
	}

	public void OnPointerExit(PointerEventData eventData) {
		if (_pointerExitAction != null) {
			_pointerExitAction(); 
		}
		if (_pointerEnterAction != null || _pointerExitAction != null) {
			_isButtonDown = false;
		}
	}


	public void OnPointerDown(PointerEventData eventData) {
		if (_pointerDownAction != null) {
			_pointerDownAction(); 
		}
		if (_pointerDownAction != null || _pointerUpAction != null) {
			_isButtonDown = true;
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (_pointerUpAction != null) {
			_pointerUpAction(); 
		}
		if (_pointerDownAction != null || _pointerUpAction != null) {
			_isButtonDown = false;
		}
	}


}
