/*
 * Creates the shared social platform lazily, on the first read of Instance. It installs the Steam
 * platform singleton as UnityEngine.Social.Active, so Unity's own Social API and this code use one
 * object. It also exposes optional achievement and leaderboard ID mappers, which callers must
 * check for null.
 */
using UnityEngine.SocialPlatforms;
using ZENRIVAN.Social.Steam;

namespace ZENRIVAN.Social
{
    public static class SocialPlatformFactory
    {
        private static ISocialPlatform _instance;

        public static ISocialPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    setupInstance();
                }

                return _instance;
            }
        }
        
        public static IPlatformIdMapping AchievementMapperInstance { get; private set; }
        public static IPlatformIdMapping LeaderboardMapperInstance { get; private set; }

        private static void setupInstance()
        {
            UnityEngine.Social.Active = SteamSocialPlatform.Instance;
            
            _instance = UnityEngine.Social.Active;
        }

        private static IPlatformIdMapping LoadMapping(string name)
        {
            return new PlatformIdMapping(name);
        }
    }
}
