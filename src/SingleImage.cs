/*
 * Swaps an Image's sprite by integer id taken from an inspector list. Init mirrors the list into a
 * dictionary keyed by id, rebuilding only when the two counts differ, so edits that keep the count
 * are not picked up. SetImage rebuilds if needed and then looks up the id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SingleImage : MonoBehaviour {
  [System.Serializable]
  public class ImageData {
    public int id;
    public Sprite sprite;
  }
  public Image image;
  public bool randomStart = false;
  public List<ImageData> imageList = new List<ImageData>();
  public Dictionary<int, ImageData> imageDic = new Dictionary<int, ImageData>();
  public int currentId { get; private set; }
	
  void Awake() {
    Init();
  }
	// Use this for initialization
  void Start () {
    if (randomStart) {
      // The integer Range excludes its upper bound, so every entry can be chosen; an empty list
      // makes the indexer throw.
      int index = Random.Range(0, imageList.Count);
      SetImage(imageList[index].id);
    }
  }
	
  // Update is called once per frame
  void Update () {
		
  }

  public void SetImage(int id_) {
    Init();

    try {
      currentId = id_;
      // An unknown id leaves currentId set to it, and the lookup exception is logged with the
      // object name and rethrown.
      image.sprite = imageDic[currentId].sprite;
    }
    catch (System.Exception ex) {
      Debug.Log("Exception : " + id_ + " " + gameObject.name + " - " + ex.ToString());
      throw;
    }
  }

  private void Init() {
    if (imageDic.Count != imageList.Count) {
      imageDic.Clear();
      for (int i = 0; i < imageList.Count; i++) {
        // Duplicate ids make Add throw.
        imageDic.Add(imageList[i].id, imageList[i]);
      }
    }
  }
}
