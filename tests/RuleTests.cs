/*
 * These tests check the rules behind the jobs: what each login status leads to, field checks on
 * sign-up and PIN change, and chart points and totals computed from typed records. Like the job
 * tests, each test uses its own PhoneHost and reads the returned screen text. Some steps run on
 * the UI thread through Invoke, either to watch control properties or to switch culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DairyDevelopmentApp.Host;
using Xamarin.Forms;
using Xunit;

namespace DairyDevelopmentApp.Tests
{
    /// <summary>The rules and error paths the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// The rows cover four outcomes: a wrong PIN, a pending farmer, a farmer sent to country
        /// confirmation on the Notifications page, and one sent straight to the PIN reset page.
        /// </summary>
        [Theory]
        [InlineData("1001", "1111", "alert Oops!: Invalid Login, try again")]
        [InlineData("1004", "4444", "alert Information: Wait for confirmation")]
        [InlineData("1011", "1111", "[Notifications]")]
        [InlineData("1003", "3333", "[ResetPassword]")]
        public void LogIn_StatusDecidesWhatTheFarmerSees(string farmerId, string pin, string expected)
        {
            using var host = new PhoneHost();
            Assert.Contains(expected, host.LogIn(farmerId, pin));
        }

        [Fact]
        public void LogIn_EmptyFieldShakesAndStays()
        {
            using var host = new PhoneHost();
            var shaken = new List<string>();
            // The handlers record a shake whenever an entry's TranslationX moves away from 0. The
            // lambda returns 0 only to give Invoke a value.
            host.Invoke(() =>
            {
                foreach (var name in new[] { "FarmerId", "Password" })
                {
                    var entry = host.Find<Entry>(name);
                    entry.PropertyChanged += (s, e) => { if (e.PropertyName == "TranslationX" && entry.TranslationX != 0) shaken.Add(name); };
                }
                return 0;
            });

            string screen = host.Run("press Login");
            Assert.Contains("[LoginPage]", screen);
            Assert.DoesNotContain("alert", screen);
            // Distinct is needed because one shake changes TranslationX many times. With both
            // fields empty only FarmerId shakes, and no alert is shown.
            Assert.Equal(new[] { "FarmerId" }, shaken.Distinct());

            shaken.Clear();
            host.Run("type FarmerId 1001");
            Assert.Contains("[LoginPage]", host.Run("press Login"));
            Assert.Equal(new[] { "Password" }, shaken.Distinct());
            // Once the shake ends, the Password entry is back at its resting position.
            Assert.Equal(0, host.Invoke(() => host.Find<Entry>("Password").TranslationX));
        }

        [Fact]
        public void CreateAccount_RejectsMissingAndBadInput()
        {
            using var host = new PhoneHost();
            host.Run("press Create account");
            // Typing a supplier id before choosing a country is flagged on the country.
            Assert.Contains("label lblErrorCountry: Please select a country first!", host.Run("type txtSupplierId 4001"));
            host.Run("pick ddlCountry Kenya");
            Assert.Contains("label lblErrorSupplierId: Supplier Id not awailable!", host.Run("type txtSupplierId 1001"));
            // A free id clears the label. Removing "\r" lets "\n" match on either line ending.
            Assert.Contains("label lblErrorSupplierId: \n", host.Run("type txtSupplierId 4001").Replace("\r", ""));
            Assert.Contains("label lblErrorEmail: Email not valied!", host.Run("type txtEmail not-an-address"));
            host.Run("type txtEmail kiprop@farm.example");

            // Missing fields are reported one at a time, the title first and then the short name.
            Assert.Contains("label lblErrorTitle: This field required!", host.Run("press Continue"));
            host.Run("pick ddlTitle Mr");
            Assert.Contains("label lblErrorShortName: This field required!", host.Run("press Continue"));
            host.Run("type txtShortName Kiprop");
            host.Run("type txtMobile 0712345678");
            host.Run("type txtPassword 123");
            string screen = host.Run("press Continue");
            // A three-digit PIN is refused and the page stays on sign-up.
            Assert.Contains("label lblErrorPassword: Invalid PIN Length!", screen);
            Assert.Contains("[SignUp]", screen);

            host.Run("type txtPassword 1234");
            host.Run("type txtEmail kiprop-at-farm");
            screen = host.Run("press Continue");
            Assert.Contains("[SignUp]", screen);
            // When the code cannot be mailed, the page stays put and shows an alert.
            Assert.Contains("alert Oops!: Email verification code was not sent, try again!", screen);
        }

        [Fact]
        public void CreateAccount_WithATakenSupplierIdStoresNothing()
        {
            using var host = new PhoneHost();
            host.SignUp("Sri Lanka", "1007", "Mr", "Kamal", "0771111111", "kamal.new@farm.example", "2468");
            // A code is mailed and typed correctly for id 1007, but storing fails and the code
            // page stays open with an error alert.
            string screen = host.TypeCode(Phone.MailedCode("kamal.new@farm.example"));
            Assert.Contains("[CodeConfirmation]", screen);
            Assert.Contains("alert Oops!: Somthing went wrong!", screen);
        }

        [Fact]
        public void ChangePin_RejectsAWrongCurrentPinAndAMismatchedConfirmation()
        {
            using var host = new PhoneHost();
            host.LogIn("1001", "1234");
            host.Run("press Password Reset");
            host.Run("type txtCurrentPwd 0000");
            // The wrong current PIN is flagged as soon as focus leaves the field.
            Assert.Contains("label lblErrCurrentPwd: Incorrect PIN!", host.Run("leave txtCurrentPwd"));
            host.Run("type txtNewPwd 1111");
            string screen = host.Run("type txtConfirmPwd 2222");
            Assert.Contains("label lblErrConfirmPwd: This PIN don't match. Try again?", screen);
            Assert.Contains("button btnContinue: Continue (disabled)", screen);

            host.Run("type txtConfirmPwd 1111");
            // The match is checked again whenever the new PIN changes, so editing either field
            // after a match disables Continue again.
            Assert.Contains("button btnContinue: Continue (disabled)", host.Run("type txtNewPwd 1112"));
            host.Run("type txtNewPwd 1111");
            // Continue checks the current PIN again; while it is wrong the page stays and the
            // error returns.
            screen = host.Run("press Continue");
            Assert.Contains("[ResetPassword]", screen);
            Assert.Contains("label lblErrCurrentPwd: Incorrect PIN!", screen);
        }

        [Fact]
        public void ConfirmCountry_WithoutAChoiceStaysOnThePage()
        {
            using var host = new PhoneHost();
            host.LogIn("1011", "1111");
            string screen = host.Run("press Continue");
            Assert.Contains("[Notifications]", screen);
            // Pressing Continue with no country chosen raises a device alert and the page stays.
            Assert.Contains("alert Device says:", screen);
        }

        [Fact]
        public void Charts_AndTotalsAreComputedFromTheEnteredRecords()
        {
            using var host = new PhoneHost();
            host.LogIn("1010", "1010");
            host.Run("press Farm Data");
            // Pregnant 10 plus empty 5 gives 15 milking cows.
            Assert.Contains("Inserted Successfully!", host.SaveTab("HerdPage", "txtMCPregnent 10", "txtMCEmpty 5", "txtMVPregnent 4650"));
            host.SaveTab("FeedPage", "txtConcentrateM 2", "txtConcentrateS 100");
            host.SaveTab("IncomePage", "txtMilk 93000", "txtStock 1000", "txtOther 500");
            host.SaveTab("ExpencesPage", "txtElectricity 1500");
            host.SaveTab("LabourPage", "txtPaidLabour 3000", "txtOther 1000", "txtLandRentalCost 2000");

            decimal days = DateTime.DaysInMonth(Phone.Year, DateTime.Today.Month);
            string month = CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(DateTime.Today.Month);
            string screen = host.Run("press Dashboard");
            // Income is 93000 + 1000 + 500 = 94500.
            Assert.Equal(94500, Phone.Point(screen, "Income", month));
            // Feed is 2 per cow per day times 15 cows times the month's days times the 100 price;
            // a 30-day month gives 90000.
            Assert.Equal(2 * 15 * days * 100, Phone.Point(screen, "Feed", month));
            // Labour is paid 3000 plus that tab's other 1000, and Other is electricity 1500 plus
            // land rent 2000.
            Assert.Equal(4000, Phone.Point(screen, "Labour", month));
            Assert.Equal(3500, Phone.Point(screen, "Other", month));
            // 4650 / 15 cows / days; in a 31-day month that is exactly 10. The comparison uses 10
            // decimal places.
            Assert.Equal(4650 / 15m / days, Phone.Point(host.Run("tab MCDMIMP"), "Litres / Cow", month), 10);
            host.Invoke(() => CultureInfo.CurrentCulture = new CultureInfo("de-DE"));
            // The chart's lone series has an empty name, hence "". Under German culture the
            // Electricity point must still read 1500.
            Assert.Equal(1500, Phone.Point(host.Run("open MFE"), "", "Electricity"));
            // The invariant culture is restored so the later labels use "." for decimals.
            host.Invoke(() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture);

            screen = host.Run("press Annual P & L");
            // The one month of records averages 15 milking cows.
            Assert.Contains("label lblAvgMilkingCows: 15.0", screen);
            // The concentrate label equals the feed cost, 2 × 15 × 100 × days = 3000 × days.
            Assert.Contains("label lblConcentrate: " + (3000 * days).ToString("N1"), screen);
        }

        [Fact]
        public void YearPicker_ListsTheYearsWithRecordsAndTheNextFour()
        {
            using var host = new PhoneHost();
            host.LogIn("1001", "1234");
            host.Run("press Farm Data");
            string years = string.Join(" | ", Enumerable.Range(Phone.Year, 5));
            // With records only in year Y, the sheet lists Y through Y+4, then Cancel.
            Assert.Contains("sheet Year: [" + years + " | Cancel]", host.Run("press " + Phone.Year));
            host.Run("answer " + (Phone.Year + 2));
            Assert.Contains("Inserted Successfully!", host.SaveTab("LandPage", "txtOwned 1"));

            host.Run("press Dashboard");
            years = string.Join(" | ", Enumerable.Range(Phone.Year + 2, 5));
            // With a record now in Y+2, the list starts at Y+2 and runs four years past it, so Y
            // and Y+1 drop out.
            Assert.Contains("sheet Year: [" + years + " | Cancel]", host.Run("press " + Phone.Year));
        }
    }
}
