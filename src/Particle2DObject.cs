/*
 * Puts a particle system's renderer on a configurable sorting layer and order in Awake, which also
 * runs in the editor, and in play mode destroys the object once the system and its children are no
 * longer alive.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Particle2DObject : MonoBehaviour {
  public string layerName = "Effect";
  public int sortingOrder = 1;

  // Use this for initialization
  void Awake () {
    GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = layerName;
    GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
  }
	
  void Start () {
		
  }

  // Update is called once per frame
  void Update () {
    if (Application.isPlaying) {
      if (!GetComponent<ParticleSystem>().IsAlive(true)) {
        Destroy(gameObject);
      }
    }
  }
}
