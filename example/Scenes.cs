// The example host: the scenes the Unity editor would have built, made of the game's own components.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Clip names for audioArray; changing this list changes which blank clips exist.
	/// </summary>
	public static readonly string[] Sounds = { "FX_Alive", "FX_Arrow", "FX_Attack00", "FX_Attack01", "FX_Attack02", "FX_Attack03",
		"FX_Boss", "FX_BossSkill", "FX_Chains", "FX_Complete", "FX_Crash01", "FX_Cries00", "FX_Fireball", "FX_GameOver",
		"FX_GetArtifact", "FX_GetDiamond", "FX_GetGold", "FX_GetPotion", "FX_Go", "FX_Gold", "FX_Hit00", "FX_Hit02", "FX_Hit03",
		"FX_LevelUp", "FX_PlayerDeath", "FX_Poison", "FX_Recovery-Hp", "FX_Recovery-Mp", "FX_Skill", "FX_Thief", "UI_ButtonClick" };

	/// <summary>
	/// The names given here are the ones LoadScene takes, such as "Title" at startup.
	/// </summary>
	public static void Register()
	{
		UnityHost.RegisterScene("Title", BuildTitle);
		UnityHost.RegisterScene("Main", BuildMain);
		UnityHost.RegisterScene("Game", BuildGame);
	}

	static void BuildTitle()
	{
		Camera();
		Sound("BGM_Title");
		GameObject go = new GameObject("Title");
		// Setting Index to 1, 2 or 3 selects Eye1 to Eye3, and 0 goes back to Idle; each eye state
		// raises EyeAnimationEnd at 0.99.
		go.AddComponent<Animator>().runtimeAnimatorController = new AnimatorController("Idle")
			.State("Eye1", 0.5f).State("Eye2", 0.5f).State("Eye3", 0.5f)
			.Event("Eye1", 0.99f, "EyeAnimationEnd").Event("Eye2", 0.99f, "EyeAnimationEnd").Event("Eye3", 0.99f, "EyeAnimationEnd")
			.Rule("Index", 1, "Eye1").Rule("Index", 2, "Eye2").Rule("Index", 3, "Eye3").Rule("Index", 0, "Idle");
		go.AddComponent<global::Title>();
		// Runs after Title is added, so Title's empty serialized references get blank children.
		Placeholders.Fill(go);
	}

	public static GameObject Camera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<UnityEngine.Camera>();
		go.transform.position = new Vector3(640, 360, -10);
		return go;
	}

	/// <summary>
	/// The SoundManager with a blank clip for every sound the code plays, and the scene's music.
	/// </summary>
	public static GameObject Sound(string bgm_name)
	{
		GameObject go = new GameObject("SoundManager");
		AudioSource source = go.AddComponent<AudioSource>();
		// One blank clip named after the music serves as both the source's clip and the only
		// bgmArray entry.
		source.clip = AudioClip.Create(bgm_name);
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.bgmArray = new AudioClip[] { source.clip };
		// Gives audioArray one blank clip per Sounds name, in the same order.
		sound.audioArray = System.Array.ConvertAll(Sounds, AudioClip.Create);
		return go;
	}
}
