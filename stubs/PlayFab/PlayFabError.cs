// Stand-in for the PlayFab client SDK: the error that a failed call answers with.
namespace PlayFab
{
    public class PlayFabError
    {
        public string ApiEndpoint;
        public int HttpCode;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return ApiEndpoint + ": HTTP " + HttpCode + ": " + ErrorMessage;
        }
    }
}
