/*
 * Each test drives a fresh PhoneHost with text commands, directly or through the Phone helpers,
 * and checks the screen text each command returns. In that text a bracketed name is the open page,
 * lines such as "label name: text" show controls, and "alert Title: message" is a dialog that
 * "answer" closes. The tests depend on farmer ids and PINs the host already knows, on today's year
 * and month through Phone.Year and Phone.MonthName, and on codes read back from mail with
 * Phone.MailedCode.
 */
using System.Linq;
using DairyDevelopmentApp.Host;
using Xunit;

namespace DairyDevelopmentApp.Tests
{
    /// <summary>One test for each job the app offers, run as a user runs it on the host.</summary>
    public class JobTests
    {
        [Fact]
        public void LogIn_ActiveFarmerReachesTheDashboard()
        {
            // The using declaration disposes the host when the test ends. The login page is the
            // first screen.
            using var host = new PhoneHost();
            Assert.Contains("[LoginPage]", host.Screen());
            // LogIn types the id and PIN, presses Login and returns the screen that follows.
            string screen = host.LogIn("1001", "1234");
            Assert.Contains("[MainPage]", screen);
            Assert.Contains("[Dashboard Dashboard]", screen);
        }

        [Fact]
        public void CreateAccount_MailsACodeThenStoresThePendingFarmer()
        {
            using var host = new PhoneHost();
            string screen = host.SignUp("India", "3001", "Mrs", "Lakshmi", "0779876543", "lakshmi@farm.example", "2468");
            // The header shows that Continue opened the code page in its email-confirmation mode.
            Assert.Contains("label lblCodeHeader: Email Confirmation", screen);
            string code = Phone.MailedCode("lakshmi@farm.example");

            // Each digit is raised by one modulo 10, so "123459" becomes "234560": every digit
            // differs, and the wrong code can never match the mailed one.
            string wrongCode = new string(code.Select(digit => (char)('0' + (digit - '0' + 1) % 10)).ToArray());
            Assert.Contains("label lblErrCode: Invalid Code", host.TypeCode(wrongCode));
            // TypeCode types one digit into each box txtCode1, txtCode2 and so on, and returns the
            // screen after the last digit.
            screen = host.TypeCode(code);
            Assert.Contains("[LoginPage]", screen);
            Assert.Contains("alert Success: Email Submited!", screen);

            host.Run("answer Close");
            // The new farmer is stored but still pending, so logging in shows the waiting message
            // rather than the dashboard.
            Assert.Contains("alert Information: Wait for confirmation", host.LogIn("3001", "2468"));
        }

        [Fact]
        public void ForgotPin_MailsACodeThenStoresTheNewPin()
        {
            using var host = new PhoneHost();
            host.Run("press Forgot Password?");
            host.Run("type txtSupplierId 1005");
            string screen = host.Run("press Validate");
            // Only the first and last letters of the address's local part are shown, so "ravi"
            // appears as "r••i"; the full address must be typed to continue.
            Assert.Contains("label lblEmail: r••i@farm.example", screen);
            host.Run("type txtEmail ravi@farm.example");
            screen = host.Run("press Continue");
            Assert.Contains("label lblCodeHeader: Account Recovery", screen);

            screen = host.TypeCode(Phone.MailedCode("ravi@farm.example"));
            Assert.Contains("[ResetPassword]", screen);
            host.Run("type txtNewPwd 5678");
            host.Run("type txtConfirmPwd 5678");
            Assert.Contains("[LoginPage]", host.Run("press Continue"));

            // A wrong PIN is refused. Answering OK closes that alert, and the new PIN then gets as
            // far as the pending farmer's waiting message.
            Assert.Contains("Invalid Login", host.LogIn("1005", "5555"));
            host.Run("answer OK");
            Assert.Contains("Wait for confirmation", host.LogIn("1005", "5678"));
        }

        [Fact]
        public void ChangePin_FromTheMenuChecksTheCurrentPinThenStoresTheNewOne()
        {
            using var host = new PhoneHost();
            host.LogIn("1006", "6666");
            host.Run("press Password Reset");
            host.Run("type txtCurrentPwd 6666");
            // Leaving the entry checks the typed PIN against the stored one.
            Assert.Contains("label lblErrCurrentPwd: PIN OK", host.Run("leave txtCurrentPwd"));
            host.Run("type txtNewPwd 1357");
            host.Run("type txtConfirmPwd 1357");
            Assert.Contains("[LoginPage]", host.Run("press Continue"));

            host.Run("answer Close");
            // After the change the old PIN fails, which shows the new PIN was stored.
            Assert.Contains("Invalid Login", host.LogIn("1006", "6666"));
            host.Run("answer OK");
            Assert.Contains("Wait for confirmation", host.LogIn("1006", "1357"));
        }

        [Fact]
        public void ConfirmCountry_StoresTheCompanyThenOpensTheMenu()
        {
            using var host = new PhoneHost();
            // This farmer is asked to confirm a country instead of reaching the main page.
            Assert.Contains("label lblHeader: Country Confirmation", host.LogIn("1002", "2222"));
            host.Run("pick ddlCountry India");
            string screen = host.Run("press Continue");
            Assert.Contains("[MainPage]", screen);
            Assert.Contains("alert Success: Thank you!!", screen);

            host.Run("answer Close");
            host.Run("press Log Out");
            // The second login goes straight to the main page, so the chosen country was kept, and
            // the next assert ties it to company id 2.
            Assert.Contains("[MainPage]", host.LogIn("1002", "2222"));
            Assert.Equal(2, Common.GlobalValues.CompanyId);
        }

        [Fact]
        public void Menu_OpensEachPage()
        {
            using var host = new PhoneHost();
            string screen = host.LogIn("1001", "1234");
            Assert.Contains("list navigationDrawerList: Dashboard | Farm Data | Annual P & L | Password Reset | Log Out", screen);
            Assert.Contains("[FarmData]", host.Run("press Farm Data"));
            Assert.Contains("[AnualPNL]", host.Run("press Annual P & L"));
            Assert.Contains("[ResetPassword]", host.Run("press Password Reset"));
            Assert.Contains("[Dashboard Dashboard]", host.Run("press Dashboard"));
            Assert.Contains("[LoginPage]", host.Run("press Log Out"));
        }

        [Fact]
        public void Dashboard_ShowsSevenChartTabsForTheChosenYear()
        {
            using var host = new PhoneHost();
            string screen = host.LogIn("1001", "1234");
            // The asterisk marks the selected tab. There are seven tabs, and the first one's chart
            // is shown at login.
            Assert.Contains("tabs: *MIAE | MCDMIMP | MPPC | MPL | MMPMY | YTDMP | YTDPL", screen);
            Assert.Contains("chart: Monthly Income & Expenses", screen);
            foreach (var tab in new[] { "MCDMIMP", "MPPC", "MPL", "MMPMY", "YTDMP", "YTDPL" })
                Assert.Contains("  chart: ", host.Run("tab " + tab));

            // Pressing the year shown on the toolbar opens a sheet of years. Answering with Y+4
            // chooses that year.
            Assert.Contains("sheet Year: [", host.Run("press " + Phone.Year));
            host.Run("answer " + (Phone.Year + 4));
            screen = host.Run("tab MMPMY");
            Assert.Contains("toolbar: Period : | " + (Phone.Year + 4), screen);
            // After picking Y+4, the MMPMY chart also has a series for Y+3 starting at Jan.
            Assert.Contains("    " + (Phone.Year + 3) + ": Jan", screen);
        }

        [Fact]
        public void FarmData_InsertsThenUpdatesEachTabAndShowsTheSavedMonth()
        {
            using var host = new PhoneHost();
            host.LogIn("1008", "8888");
            host.Run("press Farm Data");
            var entries = new[] { ("LandPage", "txtOwned"), ("HerdPage", "txtMCPregnent"), ("FeedPage", "txtConcentrateM"),
                ("IncomePage", "txtMilk"), ("ExpencesPage", "txtElectricity"), ("LabourPage", "txtPaidLabour") };
            foreach (var (tab, entry) in entries)
            {
                // The first save inserts the month's record. The second save updates the same
                // record instead of adding another.
                Assert.Contains("alert Success: Inserted Successfully!", host.SaveTab(tab, entry + " 12"));
                Assert.Contains("alert Success: Updated Successfully!", host.SaveTab(tab, entry + " 15"));
            }
            host.Run("tab LandPage");
            // A lone "-" in the leased field raises a device alert, which must be closed before
            // saving.
            Assert.Contains("alert Device says:", host.Run("type txtLeased -"));
            host.Run("answer Close");
            Assert.Contains("alert Success: Updated Successfully!", host.SaveTab("LandPage", "txtLeased 2.5"));

            // Any month other than the current one works. June is used only when the current month
            // is May.
            string otherMonth = Phone.MonthName == "May" ? "June" : "May";
            host.Run("press " + Phone.MonthName);
            // The other month has no record, so the entry is blank. The pattern accepts either
            // line ending.
            Assert.Matches(@"entry txtOwned: \r?\n", host.Run("answer " + otherMonth));
            host.Run("press " + otherMonth);
            host.Run("answer " + Phone.MonthName);
            foreach (var (tab, entry) in entries)
                Assert.Matches("entry " + entry + @": 15(\.0)?\r?\n", host.Run("tab " + tab));
            Assert.Contains("entry txtLeased: 2.5", host.Run("tab LandPage"));

            // Invoke runs the lambda on the host's UI thread. Under German culture, reopening the
            // page and choosing the year again shows 2.5 as "2,5".
            host.Invoke(() => System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"));
            host.Run("press Farm Data");
            host.Run("press " + Phone.Year);
            Assert.Contains("entry txtLeased: 2,5", host.Run("answer " + Phone.Year));
        }

        [Fact]
        public void AnnualPnl_ShowsTheYearsTotals()
        {
            using var host = new PhoneHost();
            host.LogIn("1009", "9999");
            host.Run("press Farm Data");
            foreach (var (month, milk) in new[] { ("January", 1000), ("February", 2500) })
            {
                // On the first pass the month button shows the current month. After January is
                // chosen it shows January, so that is the label pressed the second time.
                host.Run("press " + (month == "January" ? Phone.MonthName : "January"));
                host.Run("answer " + month);
                host.SaveTab("IncomePage", "txtMilk " + milk);
            }
            string screen = host.Run("press Annual P & L");
            // 1000 in January plus 2500 in February gives 3500. The total label formats the same
            // sum with a thousands separator and one decimal.
            Assert.Contains("label lblMilkIncome: 3500", screen);
            Assert.Contains("label lblTotalIncome: 3,500.0", screen);
        }

        [Fact]
        public void ChartPages_EachShowsItsChartWhenCreated()
        {
            using var host = new PhoneHost();
            host.LogIn("1001", "1234");
            foreach (var page in new[] { "CPL", "FMFP", "MCFHQMP", "MMP", "MPM", "OPAPPC", "MFE" })
                Assert.Matches(@"\[" + page + @"\]\r?\n(.*\r?\n)?  chart: \w", host.Run("open " + page));
            host.Run("press " + Phone.MonthName);
            // The page left open last still has a month picker, and choosing January updates its
            // toolbar.
            Assert.Contains("toolbar: January", host.Run("answer January"));

            // One CommonChartModel page is opened for each name in ChartTypes.
            foreach (var chart in System.Enum.GetNames(typeof(Common.@enum.ChartTypes)))
                Assert.Matches(@"\[CommonChartModel\]\r?\n  chart: \w", host.Run("open CommonChartModel " + chart));
        }
    }
}
