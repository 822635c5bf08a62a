// The example host: the stage scene (written next).
public static partial class Scenes
{
	static void BuildGame() { }
}
