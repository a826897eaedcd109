/*
 * Holds process-wide mutable state in static fields: shared model instances, the current selection
 * and session values, mail settings, validation patterns and service base addresses. Any page or
 * class can read and replace these fields, and every reader sees whatever was last assigned.
 * SendMail reads the mail fields at send time, so they must be filled before a message is sent. It
 * also offers helpers that shake an Entry or Picker and supplies fixed chart colours.
 */
using DairyDevelopmentApp.Models;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;

namespace DairyDevelopmentApp.Common
{
    #region Global Dynamic Data
    /// <summary>
    /// Each field is created once, when the class is first touched; the fields are not readonly, so
    /// a whole object can be swapped and every later reader gets the new instance.
    /// </summary>
    public static class GlobalDataSource
    {
        public static User UserData = new User();
        public static FarmerExpense FarmerExpenseData = new FarmerExpense();
        public static FarmerFeed FarmerFeedData = new FarmerFeed();
        public static FarmerHerd FarmerHerdData = new FarmerHerd();
        public static FarmerIncome FarmerIncomeData = new FarmerIncome();
        public static FarmerMaster FarmerMasterData = new FarmerMaster();
        public static LabourFinance LabourAllocationData = new LabourFinance();
        public static SecondaryMetrics SecondaryMetricsData = new SecondaryMetrics();
    }
    #endregion

    #region Global Variables
    public static class GlobalValues
    {
        #region Global_Variables
        public static int SelectedYear;
        public static int SelectedMonth;
        public static string FarmerId;
        public static int CompanyId;
        public static string Name;
        public static string Token;
        public static Thread GlobalThread;
        public static int RecoveryCode;
        public static int PasswordResetMode;
        public static int CodeConfirmationMode;
        public static string DeviceType;
        #endregion

        #region AWS_Email_Service_Credentials

        /// <summary>
        /// These fields start as null or 0 and are never assigned here, so they have to be set
        /// before SendMail builds a message.
        /// </summary>
        public static string Email;

        public static string FROM;
        public static string FROMNAME;
        public static string SMTP_USERNAME;
        public static string SMTP_PASSWORD;
        public static string CONFIGSET;
        public static string HOST;
        public static int PORT;
        public static string SUBJECT;
        #endregion

        #region Entry_Shake_Timeout
        /// <summary>
        /// Being async void, it returns to the caller at the first await and cannot be awaited; six
        /// moves of 50 ms each (about 300 ms) swing the view ±15, ±10, then ±5, and the last move
        /// leaves TranslationX at 5, which the final line resets to 0.
        /// </summary>
        public async static void Shake(Entry entry)
        {
            uint timeout = 50;

            await entry.TranslateTo(-15, 0, timeout);
            await entry.TranslateTo(15, 0, timeout);
            await entry.TranslateTo(-10, 0, timeout);
            await entry.TranslateTo(10, 0, timeout);
            await entry.TranslateTo(-5, 0, timeout);
            await entry.TranslateTo(5, 0, timeout);
            entry.TranslationX = 0;
        }
        #endregion

        #region Picker_Shake_Timeout
        /// <summary>
        /// Same shake sequence and timing as Shake, applied to a Picker.
        /// </summary>
        public async static void PickerShake(Picker picker)
        {
            uint timeout = 50;

            await picker.TranslateTo(-15, 0, timeout);
            await picker.TranslateTo(15, 0, timeout);
            await picker.TranslateTo(-10, 0, timeout);
            await picker.TranslateTo(10, 0, timeout);
            await picker.TranslateTo(-5, 0, timeout);
            await picker.TranslateTo(5, 0, timeout);
            picker.TranslationX = 0;
        }
        #endregion

        #region Chart_Colours
        /// <summary>
        /// Expression-bodied properties, so each read parses the hex string into a new Color value.
        /// </summary>
        public static Color ChartBlue => Color.FromHex("#4F81BD");
        public static Color ChartGreen => Color.FromHex("#9BBB59");
        public static Color ChartRed => Color.FromHex("#C0504D");
        public static Color ChartPurple => Color.FromHex("#8064A2");
        #endregion

        #region Loading
        public static bool isLoading = false;
        #endregion
        public static List<Suppliers> suppliers = new List<Suppliers>();
        public static Suppliers supplier = new Suppliers();
        public static List<Country> countries = new List<Country>();
        public static SupplierUserMaintain supplierUserMaintain = new SupplierUserMaintain();

        /// <summary>
        /// Accepts a local part that is either quoted or starts and ends with a letter or digit and
        /// has no consecutive dots, followed by a domain that is either a bracketed dotted IPv4
        /// form or labels ending in a 2 to 24 character top-level part.
        /// </summary>
        public static string EmailValidation =
                            @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                            @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
        /// <summary>
        /// Matches the characters between the first and last character of the local part; for
        /// "abcde@host" it matches "bcd", so replacing the match leaves "a" and "e" around the @
        /// visible.
        /// </summary>
        public static string HiedEmail =
                            @"(?<=[\w]{1})[\w-\._\+%]*(?=[\w]{1}@)";

        /// <summary>
        /// Differs from BaseTokenUrl only by an extra path segment; both end with a slash, so
        /// relative paths can be appended directly.
        /// </summary>
        public static string BaseUrl = "http://dairyservice.example/api/";

        public static string BaseTokenUrl = "http://dairyservice.example/";
    }
    #endregion
}
