/*
 * Read-only description of one saved game, from its name and open state to its play time and last
 * modification.
 */
using GooglePlayGames.OurUtils;
using System;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }

        string Filename { get; }

        string Description { get; }

        string CoverImageURL { get; }

        TimeSpan TotalTimePlayed { get; }

        DateTime LastModifiedTimestamp { get; }
    }
}
