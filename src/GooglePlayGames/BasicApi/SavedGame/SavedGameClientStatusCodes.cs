/*
 * Saved-game status codes: positive values report success or a user choice, negative values report
 * a kind of failure.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SelectUIStatus {
        SavedGameSelected = 1,
        UserClosedUI = 2,
        InternalError = -1,
        TimeoutError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public enum SavedGameRequestStatus {
        Success = 1,
        /// <summary>
        /// TimeoutError and InternalError have different numbers here than in SelectUIStatus.
        /// </summary>
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4
    }
}
