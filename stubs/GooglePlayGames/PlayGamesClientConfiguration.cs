// Stand-in for the Google Play Games plugin: the sign-in configuration that the game builds before
// activating the platform. Only whether a server auth code was requested matters here; the
// stand-in user always shares profile and e-mail.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool RequestsServerAuthCode;

        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

            public Builder AddOauthScope(string scope)
            {
                return this;
            }

            // forceRefresh asks for a new refresh token each time; the stand-in has none to refresh.
            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                config.RequestsServerAuthCode = true;
                return this;
            }

            public Builder RequestEmail()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return config;
            }
        }
    }
}
