// Stand-in for Google Play Games: empty types the SDK files in src/GooglePlayGames name, only so they compile.
namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
	}
}

namespace GooglePlayGames.Native.Cwrapper
{
	public static class Types
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}

	public class Invitation
	{
	}
}
