/*
 * Declares callback types: one receives a turn-based match with an auto-launch flag, the other an
 * invitation with an auto-accept flag.
 */
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, 
            bool shouldAutoAccept);
}
