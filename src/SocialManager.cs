/*
 * Maps leaderboard keys to ids from the serialized leaderBoards list; GetLeaderBoardID returns the
 * id of the first entry whose key matches, or null when none matches.
 */
using System;
using System.Collections.Generic;

namespace WelbeVel
{
    public class SocialManager : Singleton<SocialManager>
    {
        [Serializable]
        public class LeaderBoard
        {
            public string key;
            public string id;
        }

        public List<LeaderBoard> leaderBoards;

        public string GetLeaderBoardID(string key)
        {
            foreach (LeaderBoard leaderBoard in leaderBoards)
            {
                if (leaderBoard.key == key)
                    return leaderBoard.id;
            }
            return null;
        }
    }
}
