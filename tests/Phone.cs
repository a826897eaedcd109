using System;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DairyDevelopmentApp.Host;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DairyDevelopmentApp.Tests
{
    /// <summary>What a user does on the host again and again: log in, read a mailed code, read a chart.</summary>
    static class Phone
    {
        public static readonly int Year = DateTime.Today.Year;
        public static readonly string MonthName = CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(DateTime.Today.Month);

        public static string LogIn(this PhoneHost host, string farmerId, string pin)
        {
            host.Run("type FarmerId " + farmerId);
            host.Run("type Password " + pin);
            return host.Run("press Login");
        }

        /// <summary>On Farm Data: opens the tab, types into its entries, saves and closes the message; returns the screen with the message.</summary>
        public static string SaveTab(this PhoneHost host, string tab, params string[] typings)
        {
            host.Run("tab " + tab);
            foreach (var typing in typings)
                host.Run("type " + typing);
            string saved = host.Run("press Save");
            host.Run("answer Close");
            return saved;
        }

        /// <summary>On Create account: fills in each field and presses Continue; returns the screen.</summary>
        public static string SignUp(this PhoneHost host, string country, string supplierId, string title, string name, string mobile, string email, string pin)
        {
            host.Run("press Create account");
            host.Run("pick ddlCountry " + country);
            host.Run("type txtSupplierId " + supplierId);
            host.Run("pick ddlTitle " + title);
            host.Run("type txtShortName " + name);
            host.Run("type txtMobile " + mobile);
            host.Run("type txtEmail " + email);
            host.Run("type txtPassword " + pin);
            return host.Run("press Continue");
        }

        public static string TypeCode(this PhoneHost host, string code)
        {
            string screen = null;
            for (int i = 0; i < code.Length; i++)
                screen = host.Run("type txtCode" + (i + 1) + " " + code[i]);
            return screen;
        }

        /// <summary>The six-digit code of the newest mail to the address, read from the mail server's Maildir (stubs/.run/mail/new/).</summary>
        public static string MailedCode(string address)
        {
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(root.FullName, "stubs")))
                root = root.Parent;
            for (int i = 0; i < 100; i++)
            {
                var mail = Directory.GetFiles(Path.Combine(root.FullName, "stubs", ".run", "mail", "new")).OrderByDescending(File.GetLastWriteTimeUtc)
                    .Select(File.ReadAllText).FirstOrDefault(text => Regex.IsMatch(text, @"(?m)^To: .*" + Regex.Escape(address)));
                if (mail != null)
                    return Regex.Match(Encoding.UTF8.GetString(Convert.FromBase64String(new Regex(@"\r?\n\r?\n").Split(mail, 2)[1])), @"\b\d{6}\b").Value;
                Thread.Sleep(100);
            }
            throw new TimeoutException("no mail to " + address);
        }

        /// <summary>A point of a chart series on the screen, e.g. Point(screen, "Income", "Dec").</summary>
        public static decimal Point(string screen, string series, string month)
        {
            string line = screen.Split('\n').First(l => l.Trim().StartsWith(series + ":"));
            return decimal.Parse(Regex.Match(line, @"\b" + month + @" (-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
        }
    }
}
