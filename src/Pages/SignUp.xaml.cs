/*
 * Runs a sign-up page that collects a supplier's country, ID, title, names, mobile, email and a
 * four-digit PIN. It checks them one field at a time and, when all pass, emails a random
 * confirmation code and swaps the app's main page to CodeConfirmation. Reference data comes from
 * WebApiCalls: the country list and the Title enum fill the pickers, and the full supplier list is
 * cached in GlobalValues.suppliers so the supplier-ID box can flag IDs already in use as the user
 * types. On submit, the Suppliers and User records, token, company ID, farmer ID, email and
 * recovery code are written into shared GlobalValues state, which outlives this page. Loading
 * popups are pushed and removed around the network calls, and caught errors are shown as alerts
 * through ShowMessage.
 */
using DairyDevelopmentApp.Common;
using Title = DairyDevelopmentApp.Common.@enum.Title;
using DairyDevelopmentApp.Models;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUp : ContentPage
    {
        /// <summary>
        /// Client for this page's remote calls (token, country list, supplier list); one instance
        /// lives as long as the page.
        /// </summary>
        private readonly WebApiCalls oWebApiCalls = new WebApiCalls();
        private readonly Common.Common oCommon = new Common.Common();
        /// <summary>
        /// Records the platform name in GlobalValues.DeviceType, which is later stamped into the
        /// created and modified device fields of both records. On any platform other than iOS or
        /// Android, the value already held in GlobalValues is kept. GetSupplierData is started
        /// without being awaited, so the constructor returns while the supplier list is still
        /// loading.
        /// </summary>
        public SignUp()
        {
            InitializeComponent();
            switch (Device.RuntimePlatform)
            {
                case "iOS":
                    GlobalValues.DeviceType = "iOS"; break;
                case "Android":
                    GlobalValues.DeviceType = "Android"; break;
            }
            GetSupplierData();
        }
        /// <summary>
        /// Builds one RegionInfo per distinct region name from every specific culture, because
        /// several cultures can share a region (en-US and es-US both give US). The first culture
        /// seen for a name wins, and the result is sorted by English name.
        /// </summary>
        public static List<RegionInfo> GetCountriesByIso3166()
        {
            var regions = new List<RegionInfo>();
            foreach (var ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                var country = new RegionInfo(ci.LCID);

                if (regions.Where(p => p.Name == country.Name).Count() == 0)
                    regions.Add(country);
            }
            return regions.OrderBy(p => p.EnglishName).ToList();
        }
        /// <summary>
        /// The reachability probe runs before any field is checked, so a tap can wait up to the
        /// five-second timeout. Fields are then checked in form order, and only the first failing
        /// one is shaken, focused and given an error message; the long name is never required. The
        /// loading popup is shown only when every check passes.
        /// </summary>
        private async void btnContinue_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();


            bool result = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, port: 80, msTimeout: 5000);
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (result)
                    {
                        // Index -1 means nothing is selected and index 0 is the -Select-
                        // placeholder added by LoadDropDown, so both count as no country.
                        if (this.ddlCountry.SelectedIndex != -1)
                        {
                            if (this.ddlCountry.SelectedIndex != 0)
                            {
                                if (!string.IsNullOrEmpty(this.txtSupplierId.Text))
                                {
                                    if (this.ddlTitle.SelectedIndex != -1)
                                    {
                                        // Index 0 is rejected just like -1, so the first entry of
                                        // the title list counts as no choice.
                                        if (this.ddlTitle.SelectedIndex != 0)
                                        {
                                            if (!string.IsNullOrEmpty(this.txtShortName.Text))
                                            {
                                                if (!string.IsNullOrEmpty(this.txtMobile.Text))
                                                {
                                                    if (!string.IsNullOrEmpty(this.txtEmail.Text))
                                                    {
                                                        if (!string.IsNullOrEmpty(this.txtPassword.Text))
                                                        {
                                                            // The PIN must be exactly four characters; a three-
                                                            // or five-character entry both fall to the Invalid
                                                            // PIN Length branch.
                                                            if (this.txtPassword.Text.Length == 4)
                                                            {
                                                                await PopupNavigation.PushAsync(loadingPage, true);
                                                                GlobalValues.FarmerId = txtSupplierId.Text;
                                                                // GetToken is called synchronously here, and its
                                                                // token replaces the one GetSupplierData stored.
                                                                GlobalValues.Token = oWebApiCalls.GetToken().access_token;
                                                                Suppliers oSuppliers = new Suppliers();
                                                                User oUser = new User();
                                                                // The company ID is the CountryId of the country
                                                                // whose name equals the picker text. If no name
                                                                // matches, Find returns null, the CountryId access
                                                                // throws, and the catch below shows the message and
                                                                // removes the popup.
                                                                GlobalValues.CompanyId = GlobalValues.countries.Find(x => x.CountryName == this.ddlCountry.SelectedItem.ToString()).CountryId;
                                                                oSuppliers.CompanyId = GlobalValues.CompanyId;
                                                                GlobalValues.FarmerId = this.txtSupplierId.Text;
                                                                oSuppliers.SupplierId = this.txtSupplierId.Text;
                                                                // The picker position, not its text, is stored as
                                                                // the title.
                                                                oSuppliers.Title = this.ddlTitle.SelectedIndex;
                                                                oSuppliers.ShortName = this.txtShortName.Text;
                                                                oSuppliers.LongName = this.txtLongName.Text;
                                                                oSuppliers.DateOfJoin = DateTime.Now;
                                                                oSuppliers.Mobile = this.txtMobile.Text;
                                                                oSuppliers.Email = this.txtEmail.Text;
                                                                oSuppliers.CreatedBy = this.txtShortName.Text;
                                                                oSuppliers.CreatedDateTime = DateTime.Now;
                                                                oSuppliers.CreatedDevice = GlobalValues.DeviceType;
                                                                oSuppliers.ModifiedBy = this.txtShortName.Text;
                                                                oSuppliers.ModifiedDateTime = DateTime.Now;
                                                                oSuppliers.ModifiedDevice = GlobalValues.DeviceType;
                                                                //User
                                                                oUser.CompanyId = GlobalValues.CompanyId;
                                                                oUser.FarmerId = this.txtSupplierId.Text;
                                                                oUser.Name = this.txtShortName.Text;
                                                                oUser.MobileNo = this.txtMobile.Text;
                                                                // New users start in the email confirmation status,
                                                                // and the PIN is copied into the record as typed.
                                                                oUser.Status = (int)@enum.Status.Email_Confirmation;
                                                                oUser.Password = this.txtPassword.Text;
                                                                oUser.UserType = 1;
                                                                oUser.LastLogin = DateTime.Now;
                                                                oUser.CreatedBy = this.txtShortName.Text;
                                                                oUser.CreatedDateTime = DateTime.Now;
                                                                oUser.CreatedDevice = GlobalValues.DeviceType;
                                                                oUser.ModifiedBy = this.txtShortName.Text;
                                                                oUser.ModifiedDateTime = DateTime.Now;
                                                                oUser.ModifiedDevice = GlobalValues.DeviceType;
                                                                //Global
                                                                GlobalValues.supplierUserMaintain.oSuppliers = oSuppliers;
                                                                GlobalValues.supplierUserMaintain.oUser = oUser;
                                                                // With these bounds the code lies between 111111 and
                                                                // 999998, as traced in NextRecoveryCode.
                                                                GlobalValues.RecoveryCode = NextRecoveryCode(111111, 999999);
                                                                // SendMail already switches the main page when it
                                                                // succeeds. After it returns true, the form is
                                                                // cleared, the confirmation mode is set and a new
                                                                // CodeConfirmation page is assigned. On false, the
                                                                // entered data stays so the user can try again.
                                                                if (SendMail(GlobalValues.RecoveryCode))
                                                                {
                                                                    ClearData();
                                                                    GlobalValues.CodeConfirmationMode = (int)@enum.CodeConfirmationMode.EmailConfirmation;
                                                                    Application.Current.MainPage = new CodeConfirmation();
                                                                }
                                                                // This is reached for both send outcomes, so the
                                                                // popup is removed whether or not the mail went out.
                                                                await PopupNavigation.RemovePageAsync(loadingPage, true);

                                                            }
                                                            else
                                                            {
                                                                GlobalValues.Shake(this.txtPassword);
                                                                this.lblErrorPassword.Text = "Invalid PIN Length!";
                                                                this.txtPassword.Focus();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            GlobalValues.Shake(this.txtPassword);
                                                            this.lblErrorPassword.Text = "This field required!";
                                                            this.txtPassword.Focus();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        GlobalValues.Shake(this.txtEmail);
                                                        lblErrorEmail.Text = "This field required!";
                                                        this.txtEmail.Focus();
                                                    }
                                                }
                                                else
                                                {
                                                    GlobalValues.Shake(this.txtMobile);
                                                    lblErrorMobile.Text = "This field required!";
                                                    this.txtMobile.Focus();
                                                }
                                            }
                                            else
                                            {
                                                GlobalValues.Shake(this.txtShortName);
                                                lblErrorShortName.Text = "This field required!";
                                                txtShortName.Focus();
                                            }
                                        }
                                        else
                                        {
                                            GlobalValues.PickerShake(this.ddlTitle);
                                            lblErrorTitle.Text = "This field required!";
                                            this.ddlTitle.Focus();
                                        }
                                    }
                                    else
                                    {
                                        GlobalValues.PickerShake(this.ddlTitle);
                                        lblErrorTitle.Text = "This field required!";
                                        this.ddlTitle.Focus();
                                    }
                                }
                                else
                                {
                                    GlobalValues.Shake(this.txtSupplierId);
                                    lblErrorSupplierId.Text = "This field required!";
                                    this.txtSupplierId.Focus();
                                }

                            }
                            else
                            {
                                GlobalValues.PickerShake(this.ddlCountry);
                                this.lblErrorCountry.Text = "This field required!";
                                this.ddlCountry.Focus();
                            }
                        }
                        else
                        {
                            GlobalValues.PickerShake(this.ddlCountry);
                            this.lblErrorCountry.Text = "This field required!";
                            ddlCountry.Focus();
                        }
                    }
                    else
                    {
                        ShowMessage("No Connection", "Please Connect to the Internet");
                    }

                }
                else
                {
                    ShowMessage("No Connection", "Please Connect to the Internet");
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown after the popup was pushed end here, so the popup is removed
                // again. "Code -01" is appended straight onto the exception text with no
                // separator.
                ShowMessage("Device says", ex.Message + "Code -01");
                await PopupNavigation.RemovePageAsync(loadingPage, true);
            }
        }
        /// <summary>
        /// Draws four bytes from the cryptographic generator, reads them as an unsigned 32-bit
        /// value and folds it into range with a modulo of maxValue - minValue, so results run from
        /// minValue up to maxValue - 1. For example, a value of 1,000,000 with bounds 111111 and
        /// 999999 gives 1,000,000 % 888,888 = 111,112, plus 111,111 = 222,223. Since no result
        /// falls below 111111, every code has six digits.
        /// </summary>
        private static int NextRecoveryCode(int minValue, int maxValue)
        {
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                uint value = BitConverter.ToUInt32(bytes, 0);
                return (int)(minValue + value % (uint)(maxValue - minValue));
            }
        }
        /// <summary>
        /// Fills the title picker from the Title enum through PickerDataBind. It fills the country
        /// picker with a -Select- placeholder at index 0 followed by the country names from
        /// GetCountries, then selects index 0 in both. The fetched list is also kept in
        /// GlobalValues.countries, which btnContinue_Clicked and txtSupplierId_TextChanged search
        /// by name for the company ID, so those lookups rely on this having run.
        /// </summary>
        private async void LoadDropDown()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                await PopupNavigation.PushAsync(loadingPage, true);
                List<PickerDTO> pickerDTO = oCommon.PickerDataBind(typeof(Title));
                foreach (PickerDTO item in pickerDTO)
                {
                    ddlTitle.Items.Add(item.Text);
                }
                ddlTitle.SelectedIndex = 0;


                // The placeholder shifts every country down by one, so picker index i shows
                // countries[i - 1]; the lookups match by name instead of by index.
                ddlCountry.Items.Add("-Select-");
                GlobalValues.countries = oWebApiCalls.GetCountries();
                foreach (Country item in GlobalValues.countries)
                {
                    ddlCountry.Items.Add(item.CountryName);
                }
                ddlCountry.SelectedIndex = 0;
                await PopupNavigation.RemovePageAsync(loadingPage, true);


            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
            }
        }
        /// <summary>
        /// Empties the form, then replaces the whole main page with a new LoginPage instead of
        /// popping navigation.
        /// </summary>
        private void btnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                ClearData();
                Application.Current.MainPage = new LoginPage();

            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        /// <summary>
        /// Text fields are emptied before the error labels because emptying a field fires its
        /// TextChanged handler, which can set a message. Clearing the labels afterwards wipes those
        /// messages. The title returns to index 0, and the country picker and its error label are
        /// left as they are.
        /// </summary>
        private void ClearData()
        {
            this.txtSupplierId.Text = string.Empty;
            this.ddlTitle.SelectedIndex = 0;
            this.txtShortName.Text = string.Empty;
            this.txtLongName.Text = string.Empty;
            this.txtMobile.Text = string.Empty;
            this.txtEmail.Text = string.Empty;
            this.txtPassword.Text = string.Empty;
            this.lblErrorPassword.Text = string.Empty;
            this.lblErrorEmail.Text = string.Empty;
            this.lblErrorMobile.Text = string.Empty;
            this.lblErrorShortName.Text = string.Empty;
            this.lblErrorTitle.Text = string.Empty;
            this.lblErrorSupplierId.Text = string.Empty;
        }

        /// <summary>
        /// Only a real title choice (index above 0) removes the error highlight and message. Moving
        /// back to index 0 leaves them as they were.
        /// </summary>
        private void ddlTitle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (ddlTitle.SelectedIndex > 0)
                {
                    ddlTitle.BackgroundColor = Color.Default;
                    lblErrorTitle.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }
        /// <summary>
        /// Requires both a connected device and a reachable token host on port 80 within five
        /// seconds. The probe is awaited first but is only read after IsConnected. It then fetches
        /// a token and caches every supplier in GlobalValues.suppliers, which
        /// txtSupplierId_TextChanged searches for duplicates. If either check fails, the cache
        /// keeps its previous contents and only a message is shown.
        /// </summary>
        private async void GetSupplierData()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                bool result = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, port: 80, msTimeout: 5000);
                if (CrossConnectivity.Current.IsConnected)

                {
                    if (result)
                    {
                        await PopupNavigation.PushAsync(loadingPage, true);
                        GlobalValues.Token = oWebApiCalls.GetToken().access_token;
                        GlobalValues.suppliers = oWebApiCalls.GetSuppliers();
                        await PopupNavigation.RemovePageAsync(loadingPage, true);
                    }
                    else
                    {
                        ShowMessage("Connection", "Please Connect to the Internet");
                    }
                }
                else
                {
                    ShowMessage("Connection", "Please Connect to the Internet");
                }

            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
            }
        }
        /// <summary>
        /// Runs the shared EmailValidation pattern on every keystroke and puts focus back on the
        /// box while the text does not match. A null Text makes Regex.IsMatch throw, which the
        /// catch turns into an alert.
        /// </summary>
        private void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!Regex.IsMatch(txtEmail.Text, GlobalValues.EmailValidation))
                {
                    lblErrorEmail.Text = "Email not valied!";
                    this.txtEmail.Focus();

                }
                else
                {
                    lblErrorEmail.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }
       
        /// <summary>
        /// Recomputes GlobalValues.CompanyId from the country picker on each keystroke: the
        /// placeholder gives 0, and any other name is looked up in GlobalValues.countries. With no
        /// country chosen, the picker is shaken and focused. Otherwise, the typed ID is compared
        /// with the cached suppliers by exact, case-sensitive equality on SupplierId alone. Any
        /// match marks the ID as taken, and no match clears the message. If the cache is empty, no
        /// check is made and the label keeps its last text.
        /// </summary>
        private void txtSupplierId_TextChanged(object sender, TextChangedEventArgs e)
        {
            List<Suppliers> suppliers = new List<Suppliers>();
            try
            {
                // With nothing selected, SelectedItem is null and ToString throws, which ends in
                // the catch.
                GlobalValues.CompanyId = ddlCountry.SelectedItem.ToString() == "-Select-" ? 0 : GlobalValues.countries.Find(x => x.CountryName == this.ddlCountry.SelectedItem.ToString()).CountryId;
                if (GlobalValues.CompanyId != 0)
                {
                    if (GlobalValues.suppliers.Count != 0)
                    {
                        string SupplierId = this.txtSupplierId.Text;
                        suppliers.AddRange(GlobalValues.suppliers.FindAll(x => x.SupplierId == SupplierId));
                        if (suppliers.Count == 0)
                        {
                            this.lblErrorSupplierId.Text = string.Empty;
                        }
                        else
                        {
                            this.lblErrorSupplierId.Text = "Supplier Id not awailable!";
                        }
                    }

                }
                else
                {
                    GlobalValues.PickerShake(this.ddlCountry);
                    this.ddlCountry.Focus();
                    this.lblErrorCountry.Text = "Please select a country first!";

                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }
        /// <summary>
        /// Runs each time the page is shown. LoadDropDown and GetSupplierData return void, so they
        /// cannot be awaited. They start and each pushes and removes its own loading popup, while
        /// this method removes its popup right after starting them. GetSupplierData therefore runs
        /// here as well as from the constructor.
        /// </summary>
        protected async override void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            base.OnAppearing();
            LoadDropDown();
            GetSupplierData();
            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        /// <summary>
        /// Stores the typed address in GlobalValues.Email, builds an HTML body that embeds the
        /// address and the code, and hands it to SendMail.SendMails. On success it shows a notice
        /// and replaces the main page with CodeConfirmation. On failure or an exception it shows a
        /// message and returns false, so the caller learns the outcome only from the return value.
        /// </summary>
        private bool SendMail(int code)
        {
            bool isSent = false;
            try
            {
                string to = this.txtEmail.Text;
                GlobalValues.Email = this.txtEmail.Text;
                string subject = "Dairy Farm Email Confirmation";
                string body = "<h1><center>Email verification!!</center></h1><p>You have selected " + this.txtEmail.Text + " as your <b>Dairy Farm Account</b>. To verify this address belongs to you, enter the code below on the email verification page.</p><p> <b>" + code + " </b></p><p>For further information please contact <a href='https://www.greenfield-apps.example'>Greenfield Apps (Pvt)Ltd.</a> </p><p>❤️ by Greenfield Apps.</p>";
                SendMail sendMail = new SendMail();
                isSent = sendMail.SendMails(code, to, subject, body);
                if (isSent)
                {
                    ShowMessage("Successful", "Email verification code was successfully sent, Check your mail.!");
                    Application.Current.MainPage = new CodeConfirmation();
                }
                else
                {
                    ShowMessage("Oops!", "Email verification code was not sent, try again!");
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
            return isSent;
        }
        /// <summary>
        /// Returns to the caller at the first await, without waiting for Close, so code after a
        /// ShowMessage call keeps running while the alert is open.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
