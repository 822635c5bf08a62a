/*
 * Serves prefabs by name and spawns scattered gold drops. Its static accessor searches the scene
 * for an object named ObjectManager on every call and adds a new one when none is found, so
 * nothing is cached between calls. Start copies objectArray into a name-keyed dictionary.
 * CreateObject clones from that dictionary, and CreateGold calls it to split an amount into coin
 * pieces, each placed and launched with random force.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectManager : MonoBehaviour {
  private static ObjectManager _instance;

  public static ObjectManager I {
    get {
      return GetInstance();
    }
  }

  public Dictionary<string, GameObject> objectList = new Dictionary<string, GameObject>();
  public GameObject[] objectArray;

  /// <summary>
  /// Runs GameObject.Find on each access; if the found object has no ObjectManager component, the
  /// result is null.
  /// </summary>
  private static ObjectManager GetInstance() {
    GameObject obj = GameObject.Find("ObjectManager");

    if (obj != null) {
      _instance = obj.GetComponent<ObjectManager>();
    }
    else {
      _instance = new GameObject("ObjectManager").AddComponent<ObjectManager>();
    }

    return _instance;
  }

  // Use this for initialization
  void Start () {
    // Keys are prefab names, so two prefabs with the same name make Dictionary.Add throw, and name
    // lookups only work after Start has run.
    for (int i = 0; i < objectArray.Length; i++) {
      GameObject obj = objectArray[i];
      objectList.Add(obj.name, obj);
    }
  }
	
  // Update is called once per frame
  void Update () {
		
  }

  public GameObject CreateObject(string object_name) {
    if (!objectList.ContainsKey(object_name)) {
      return null;
    }

    return GameObject.Instantiate(objectList[object_name]);
  }

  /// <summary>
  /// Splits gold_ into pieces worth 100, 10 and 1, so 237 gives 2, 3 and 7 pieces; amounts of 1000
  /// or more stay in the first group, so 1234 gives 12 hundreds, 3 tens and 4 ones.
  /// </summary>
  public void CreateGold(float x_, float y_, int gold_) {
    int gold1000 = gold_ / 100;
    int gold100 = gold_ % 100 / 10;
    int gold10 = gold_ % 10;

    for (int i = 0; i < gold1000; i++) {
      GameObject obj = ObjectManager.I.CreateObject("Gold");
      obj.transform.parent = GameManager.I.objectParent.transform;
      obj.GetComponent<Animator>().SetInteger("Index", 3);
      obj.GetComponent<DropItemObject>().SetCount(100);

      PhysicsObject physicsObject = obj.GetComponent<PhysicsObject>();
      // Each piece gets its own ground line, from 5 below to 9 above the player's, because the
      // integer Range excludes its upper bound.
      physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-5, 10);

      // The horizontal sign is left or right with even odds and the upward part runs from 1.5 to
      // 2.9, so the launch angle varies before normalizing; the force magnitude is 10 to 19.
      Vector3 dir = new Vector3((UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1), UnityEngine.Random.Range(15, 30) * 0.1f, 0);
      physicsObject.AddForce(dir.normalized * UnityEngine.Random.Range(10, 20));

      // z is that ground offset times ten, from -50 to 90.
      obj.transform.position = new Vector3(x_, y_, (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10);
    }

    for (int i = 0; i < gold100; i++) {
      GameObject obj = ObjectManager.I.CreateObject("Gold");
      obj.transform.parent = GameManager.I.objectParent.transform;
      obj.GetComponent<Animator>().SetInteger("Index", 2);
      obj.GetComponent<DropItemObject>().SetCount(10);

      PhysicsObject physicsObject = obj.GetComponent<PhysicsObject>();
      physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-5, 10);

      Vector3 dir = new Vector3((UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1), UnityEngine.Random.Range(15, 30) * 0.1f, 0);
      physicsObject.AddForce(dir.normalized * UnityEngine.Random.Range(10, 20));

      obj.transform.position = new Vector3(x_, y_, (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10);
    }

    for (int i = 0; i < gold10; i++) {
      GameObject obj = ObjectManager.I.CreateObject("Gold");
      obj.transform.parent = GameManager.I.objectParent.transform;
      obj.GetComponent<Animator>().SetInteger("Index", 1);
      obj.GetComponent<DropItemObject>().SetCount(1);

      PhysicsObject physicsObject = obj.GetComponent<PhysicsObject>();
      physicsObject.groundYPos = GameManager.I.player.physicsObject.groundYPos + UnityEngine.Random.Range(-5, 10);

      Vector3 dir = new Vector3((UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1), UnityEngine.Random.Range(15, 30) * 0.1f, 0);
      physicsObject.AddForce(dir.normalized * UnityEngine.Random.Range(10, 20));

      obj.transform.position = new Vector3(x_, y_, (physicsObject.groundYPos - GameManager.I.player.physicsObject.groundYPos) * 10);
    }
  }
}
