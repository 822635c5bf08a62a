using System;
using UnityEngine;

public class ShakeObject : MonoBehaviour {
  [HideInInspector] public Vector3 originalPos;
  [HideInInspector] public Vector3 shakeValue;
  [HideInInspector] public float shakeTime;

  private bool _isShake = false;
  private float _actionTime = 0f;
  private float _currentTime = 0f;
  // Use this for initialization
  void Start () {
  }
	
  // Update is called once per frame
  void Update () {
    if (_isShake) {
      _currentTime += Time.deltaTime;
      if (_currentTime < shakeTime) {
        float action = 0.1f;

        _actionTime += Time.deltaTime;
        // Moves at most once per 0.1 s step; subtracting the step after a move keeps the timing
        // from drifting.
        if (_actionTime >= action) {
          Vector3 vec = originalPos;
          // Offsets range over about ±half of shakeValue on each axis; this repeats until the
          // position differs from the current one, so each step visibly moves (a zero shake stays put).
          do {
            // The float Range includes its max, so the offset spans -x/2 to +x/2.
            vec.x += UnityEngine.Random.Range(0, shakeValue.x) - shakeValue.x / 2;
            vec.y += UnityEngine.Random.Range(0, shakeValue.y) - shakeValue.y / 2;
          }
          while (vec == transform.localPosition && shakeValue != Vector3.zero);

          transform.localPosition = vec;

          _actionTime -= action;
        }
      }
      else {
        // When time runs out, it returns to the stored position and resets the timers so Shake can
        // start again cleanly.
        transform.localPosition = originalPos;
        _isShake = false;
        _actionTime = 0f;
        _currentTime = 0f;
      }
    }
  }

  /// <summary>
  /// Calling this again during a shake restarts it with the new values.
  /// </summary>
  public void Shake(Vector3 original_pos, Vector3 value_, float time_) {
    originalPos = original_pos;
    shakeValue = value_;
    shakeTime = time_;
    _isShake = true;
    _actionTime = 0f;
    _currentTime = 0f;
  }
}
