/*
 * Sends a single HTML email through SMTP with SSL, using the sender, credentials, host and port
 * held in GlobalValues and read at the time of each call. It reports success as a bool instead of
 * throwing, and failures are only written to the console.
 */
using System;
using System.Net;
using System.Net.Mail;

namespace DairyDevelopmentApp.Common
{
    public class SendMail
    {
        /// <summary>
        /// Returns true only when client.Send completes; any exception, whether while building the
        /// message or while sending it, leaves result false.
        /// </summary>
        public bool SendMails(int code, string oTO, string oSUBJECT, string oBODY)
        {

            var result = false;

            try
            {
                String FROM = GlobalValues.FROM;
                String FROMNAME = GlobalValues.FROMNAME;
                String SMTP_USERNAME = GlobalValues.SMTP_USERNAME;
                String SMTP_PASSWORD = GlobalValues.SMTP_PASSWORD;
                String CONFIGSET = GlobalValues.CONFIGSET;
                String HOST = GlobalValues.HOST;
                Int32 PORT = GlobalValues.PORT;

                // Create and build a new MailMessage object
                MailMessage message = new MailMessage();
                message.IsBodyHtml = true;
                message.From = new MailAddress(FROM, FROMNAME);
                message.To.Add(new MailAddress(oTO));
                message.Subject = oSUBJECT;
                message.Body = oBODY;
                message.Priority = MailPriority.High;

                // This header names the Amazon SES configuration set that applies to the message;
                // with CONFIGSET unset, the header value is null.
                message.Headers.Add("X-SES-CONFIGURATION-SET", CONFIGSET);

                // The using block disposes the client even when the send fails.
                using (SmtpClient client = new SmtpClient(HOST, PORT))
                {
                    // Pass SMTP credentials
                    client.Credentials = new NetworkCredential(SMTP_USERNAME, SMTP_PASSWORD);

                    // Enable SSL encryption
                    client.EnableSsl = true;

                    // Try to send the message. Show status in console.
                    try
                    {
                        Console.WriteLine("Attempting to send email...");
                        client.Send(message);
                        result = true;
                    }
                    catch (Exception xx)
                    {
                        result = false;
                        Console.WriteLine("The email was not sent.");
                        Console.WriteLine("Error message: " + xx.Message);
                    }
                }
                message.Dispose();
            }
            catch (Exception xx)
            {
                // Reached when building the message throws, for example when MailAddress rejects
                // an empty or malformed oTO or FROM; result is still false at that point.
                Console.WriteLine("Device says: {0}", xx.Message);
            }

            return result;
        }
    }
}
