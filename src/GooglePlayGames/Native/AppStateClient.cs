/*
 * Internal contract to load a numbered slot's state, or update it with bytes, reporting through a
 * listener.
 */
namespace GooglePlayGames.Native
{
    internal interface AppStateClient
    {
        void LoadState(int slot, GooglePlayGames.BasicApi.OnStateLoadedListener listener);

        void UpdateState(int slot, byte[] data, GooglePlayGames.BasicApi.OnStateLoadedListener listener);
    }
}
