// Stand-in for the PlayFab client SDK: the settings the game sets before its calls (the title id).
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;

        public static void Reset()
        {
            TitleId = null;
        }
    }
}
