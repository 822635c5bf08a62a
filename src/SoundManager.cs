/*
 * Plays background music and sound effects by clip name through one AudioSource. The static
 * accessor finds or creates an object named SoundManager on every call. Start fills the two
 * name-keyed dictionaries, fetches the AudioSource and plays whatever clip it already holds. The
 * play methods play only when the matching option flag in Main equals 1, and they silently ignore
 * unknown names.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
  private static SoundManager _instance;

  public static SoundManager I {
    get {
      return GetInstance();
    }
  }

  public AudioSource audioSource { get; private set; }
  public Dictionary<string, AudioClip> bgmList = new Dictionary<string, AudioClip>();
  public Dictionary<string, AudioClip> audioList = new Dictionary<string, AudioClip>();
  public AudioClip[] bgmArray;
  public AudioClip[] audioArray;

  private static SoundManager GetInstance() {
    GameObject obj = GameObject.Find("SoundManager");

    if (obj != null) {
      _instance = obj.GetComponent<SoundManager>();
    }
    else {
      _instance = new GameObject("SoundManager").AddComponent<SoundManager>();
    }

    return _instance;
  }

  // Use this for initialization
  void Start () {
    for (int i = 0; i < bgmArray.Length; i++) {
      AudioClip clip = bgmArray[i];
      // Clip names are keys, so two clips with the same name make Add throw.
      bgmList.Add(clip.name, clip);
    }

    for (int i = 0; i < audioArray.Length; i++) {
      AudioClip clip = audioArray[i];
      audioList.Add(clip.name, clip);
    }

    // audioSource is set only here, so the play and stop methods depend on Start having run.
    audioSource = GetComponent<AudioSource>();
    PlayBgm();
	}
	
  // Update is called once per frame
  void Update () {
		
  }

  public void PlayBgm(string bgm_name) {
    if (!bgmList.ContainsKey(bgm_name)) {
      return;
    }

    audioSource.clip = bgmList[bgm_name];

    if (Main.I.optionData.bgmOn == 1) {
      audioSource.Play();
    }
  }

  public void PlayBgm() {
    if (Main.I.optionData.bgmOn == 1) {
      audioSource.Play();
    }
  }

  public void StopBgm() {
    audioSource.Stop();
  }

  public void PlaySound(string audio_name) {
    if (!audioList.ContainsKey(audio_name)) {
      return;
    }

    if (Main.I.optionData.fxSoundOn == 1) {
      // PlayOneShot layers the effect over the current music clip on the same source.
      audioSource.PlayOneShot(audioList[audio_name]);
    }
  }
}
