namespace DairyDevelopmentApp.Models
{
    /// <summary>
    /// The mail server settings the service hands the app for sending codes.
    /// </summary>
    public class MailData
    {
        public string FROM { get; set; }
        public string FROMNAME { get; set; }
        public string SMTP_USERNAME { get; set; }
        public string SMTP_PASSWORD { get; set; }
        public string CONFIGSET { get; set; }
        public string HOST { get; set; }
        public int PORT { get; set; }
    }
}
