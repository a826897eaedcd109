namespace DairyDevelopmentApp.Models
{
    /// <summary>
    /// The answer of the service's token call.
    /// </summary>
    public class TokenModel
    {
        public string access_token { get; set; }
    }
}
