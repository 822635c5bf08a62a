/*
 * Keeps a shadow under its host. LateUpdate, which runs after movement, pins the shadow to the
 * host's x and the physics ground line and shrinks it as the host rises above the gap measured at
 * Start.
 */
using UnityEngine;

public class ShadowObject : MonoBehaviour {
  public PhysicsObject physicsObject;
  public Transform host;
  public Vector3 scale = Vector3.one;

  private float _originalDistance;
  public float limitDistance = 400;
  public Vector3 minScale = new Vector3(0.5f, 0.5f, 1);
	// Use this for initialization
	void Start () {
    scale = transform.localScale;
    _originalDistance = host.localPosition.y - transform.localPosition.y;
  }
	
	// Update is called once per frame
	void Update () {
		
  }

  void LateUpdate() {
    Vector3 localPos = transform.position;
    localPos.x = host.transform.position.x;
    localPos.y = physicsObject.groundYPos;
    transform.position = localPos;

    Vector3 localScale = transform.localScale;
    float current = (host.localPosition.y - transform.localPosition.y);
    // Only the rise beyond the starting gap counts: with scale 1 and limit 400, a rise of 200
    // gives 0.5, and higher rises clamp to minScale.
    float elapse = Mathf.Max(0, current - _originalDistance);
    localScale.x = Mathf.Max(minScale.x, scale.x * (1 - (elapse / limitDistance)));
    localScale.y = Mathf.Max(minScale.y, scale.y * (1 - (elapse / limitDistance)));
    transform.localScale = localScale;
  }
}
