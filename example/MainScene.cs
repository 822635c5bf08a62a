// The example host: the lobby scene (written next).
public static partial class Scenes
{
	static void BuildMain() { }
}
