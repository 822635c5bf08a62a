/*
 * Swaps a SpriteRenderer's sprite by integer id taken from an inspector list. Init mirrors the
 * list into a dictionary keyed by id, rebuilding only when the two counts differ, so edits that
 * keep the count are not picked up. SetSprite rebuilds if needed and then looks up the id.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleSprite : MonoBehaviour {
  [System.Serializable]
  public class SpriteData {
    public int id;
    public Sprite sprite;
  }

  public SpriteRenderer spriteRenderer;
  public bool randomStart = false;
  public List<SpriteData> spriteList = new List<SpriteData>();
  public Dictionary<int, SpriteData> spriteDic = new Dictionary<int, SpriteData>();
  public int currentId { get; private set; }

  void Awake() {
    Init();
  }
	// Use this for initialization
  void Start () {
    if (randomStart) {
      // The integer Range excludes its upper bound, so every entry can be chosen; an empty list
      // makes the indexer throw.
      int index = Random.Range(0, spriteList.Count);
      SetSprite(spriteList[index].id);
    }
  }
	
  // Update is called once per frame
  void Update () {
		
  }

  public void SetSprite(int id_) {
    Init();

    try {
      currentId = id_;
      // An unknown id leaves currentId set to it, and the lookup exception is logged with the
      // object name and rethrown.
      spriteRenderer.sprite = spriteDic[currentId].sprite;
    }
    catch (System.Exception ex) {
      Debug.Log("Exception : " + id_ + " " + gameObject.name + " - " + ex.ToString());
      throw;
    }
  }

  private void Init() {
    if (spriteDic.Count != spriteList.Count) {
      spriteDic.Clear();
      for (int i = 0; i < spriteList.Count; i++) {
        // Duplicate ids make Add throw.
        spriteDic.Add(spriteList[i].id, spriteList[i]);
      }
    }
  }
}
