/*
 * Shows a portal whose subStageId picks both its animation state and its destination. Teleport
 * marks the current stage cleared and saves before loading a level: id 0 returns to Main, and any
 * other id advances the sub-stage index and reloads Game.
 */
using UnityEngine;

public class PortalObject : MonoBehaviour {
  public Animator animator { get; protected set; }
  [HideInInspector] public int subStageId;

  void Awake() {
    animator = GetComponent<Animator>();
  }

  // Use this for initialization
  void Start () {
    if (subStageId == 0) {
      animator.SetInteger("Index", 2);
    }
    else {
      animator.SetInteger("Index", 1);
    }
  }
  
  // Update is called once per frame
  void Update () {
		
  }

  public void Teleport() {
    GameManager.I.player.userPlayerData.ClearStage(Main.I.playStageId, Main.I.playSubStageIndex);
    UserInfo.I.SaveData();

    if (subStageId == 0) {
      GameManager.I.LoadLevel("Main");
    }
    else {
      Main.I.playSubStageIndex++;
      GameManager.I.LoadLevel("Game");
    }
  }
}
