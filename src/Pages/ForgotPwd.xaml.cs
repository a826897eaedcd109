/*
 * Runs a two-step account recovery screen. First, a supplier ID is checked: if the device is
 * online and the token host answers, a token and the supplier record are fetched, and the record's
 * email is shown masked next to a new email entry. Second, the typed email must equal the stored
 * one before a six-digit random code is made, kept in GlobalValues and mailed, and the app then
 * switches to CodeConfirmation. Both steps share state through GlobalValues, so validation has to
 * succeed before Continue can work, since the Continue handler reads GlobalValues.supplier.
 */
using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DairyDevelopmentApp.Common;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;


namespace DairyDevelopmentApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPwd : ContentPage
    {
        /// <summary>
        /// One helper instance is reused by the validate step, whose GetToken and GetSupplierEmail
        /// calls are not awaited.
        /// </summary>
        WebApiCalls oWebApiCalls = new WebApiCalls();
        public ForgotPwd()
        {
            InitializeComponent();
            loadControls();
        }

        /// <summary>
        /// Starts on the supplier ID step, and Continue stays disabled until txtEmail_TextChanged
        /// sees an address that matches the pattern.
        /// </summary>
        void loadControls()
        {
            lblEmail.IsVisible = false;
            txtEmail.IsVisible = false;
            lblEmailMsg1.IsVisible = false;
            btnContinue.IsEnabled = false;
        }

        void btnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                ClearData();
                // Replacing MainPage, rather than popping a page, leaves no way back to this page.
                Application.Current.MainPage = new LoginPage();
            }
            catch (Exception exp)
            {
                ShowMessage("Device says", exp.Message);
            }
        }

        void ClearData()
        {

        }

        /// <summary>
        /// Callers don't wait for this alert, so the code after a ShowMessage call runs while it is
        /// still open.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, @"Close");
        }

        async void btnValidate_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            // The mode is set before any check, so it stays ForgotPassword even when validation
            // later fails.
            GlobalValues.CodeConfirmationMode = (int)@enum.CodeConfirmationMode.ForgotPassword;
            try
            {

                await PopupNavigation.PushAsync(loadingPage);
                // Probes BaseTokenUrl on port 80 with a 5000 ms timeout, and both this and the
                // connectivity flag must hold to go on.
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);

                if (CrossConnectivity.Current.IsConnected && (isReachable != false))
                {
                    if (!string.IsNullOrEmpty(txtSupplierId.Text))
                    {
                        // FarmerId is stored in GlobalValues before the token and supplier calls
                        // run.
                        GlobalValues.FarmerId = txtSupplierId.Text;
                        GlobalValues.Token = oWebApiCalls.GetToken().access_token;
                        GlobalValues.supplier = oWebApiCalls.GetSupplierEmail();
                        if (GlobalValues.supplier != null)
                        {
                            GlobalValues.CompanyId = GlobalValues.supplier.CompanyId;
                            // Each match of the HiedEmail pattern becomes as many bullets as it
                            // has characters, so the masked text keeps the length of the address.
                            string MaskEmail = Regex.Replace(GlobalValues.supplier.Email, GlobalValues.HiedEmail, m => new string('•', m.Length));

                            lblEmail.Text = MaskEmail;
                            lblEmail.IsVisible = true;
                            lblEmailMsg1.IsVisible = true;
                            txtEmail.IsVisible = true;
                            // Hides the ID controls and shows the email step, so validation can't
                            // be run again from this screen.
                            txtSupplierId.IsVisible = false;
                            btnValidate.IsVisible = false;
                            lblSupplierId.IsVisible = false;
                        }
                        else
                        {
                            ShowMessage("Oops!", "This Suppliere ID not exist! Try again!");
                            txtSupplierId.Focus();
                        }
                    }
                    else
                    {
                        GlobalValues.Shake(txtSupplierId);
                        lblErrorSupplierId.Text = "This field required!";
                        txtSupplierId.Focus();
                    }
                }
                else
                {
                    ShowMessage("No Connection", "Please Connect to the Internet");
                }
                // The popup is removed on the normal path and again in the catch, so a failure
                // anywhere in the try still closes it.
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
            catch (Exception exp)
            {
                ShowMessage("Device says", exp.Message);
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
        }

        async void btnContinue_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {

                await PopupNavigation.PushAsync(loadingPage);
                // An exact, case-sensitive compare with the email fetched during validation.
                if (txtEmail.Text == GlobalValues.supplier.Email)
                {

                    int recoveryCode;
                    using (var rng = RandomNumberGenerator.Create())
                    {
                        var bytes = new byte[4];
                        rng.GetBytes(bytes);
                        // The four random bytes are read as a uint, taken modulo 888888
                        // (0..888887) and offset by 111111, giving 111111..999998, which is always
                        // six digits. For example, 1000000 % 888888 = 111112, and adding 111111
                        // gives 222223.
                        recoveryCode = 111111 + (int)(BitConverter.ToUInt32(bytes, 0) % (999999 - 111111));
                    }
                    // The code is stored before mailing, so it is kept even if sending fails.
                    GlobalValues.RecoveryCode = recoveryCode;
                    SendMail(GlobalValues.RecoveryCode);
                }
                else
                {
                    ShowMessage("Oops!", "This email doesn't match the one you provided! Try again!");
                }
                await PopupNavigation.RemovePageAsync(loadingPage);

            }
            catch (Exception exp)
            {
                ShowMessage("Device says", exp.Message);
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
        }
        void SendMail(int code)
        {
            try
            {
                string _To = GlobalValues.supplier.Email;
                string _Subject = "Dairy Farm Account Recovery";
                // The code is placed in bold inside the HTML body.
                string _Message = "<h1><center>Account Recovery!!</center></h1>" + "<p>Your Dairy Farm PIN recovery code is <b>" + code + "</b> </p>" +

                "<p>For further information please contact <a href='https://www.contoso-devworks.example'>Contoso Devworks Co.</a> </p>" +

                "<p>❤️ by Contoso Devworks.</p>";

                SendMail mailServer = new SendMail();
                // Only a true result moves on to CodeConfirmation. On false the user stays here
                // and can press Continue again, which makes a new code.
                if (mailServer.SendMails(code, _To, _Subject, _Message))
                {
                    ShowMessage("Successful", "Password recovery code was successfully sent, Check your mail.!");
                    Application.Current.MainPage = new CodeConfirmation();
                }
                else
                {
                    ShowMessage("Oops!", "Password recovery code was not sent, try again!");
                }
            }
            catch (Exception exp)
            {
                ShowMessage("Device says", exp.Message);
            }

        }


        void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Runs on every keystroke, and Continue is enabled only while the whole text
                // matches EmailValidation.
                if (!Regex.IsMatch(txtEmail.Text, GlobalValues.EmailValidation))
                {
                    lblErrorEmail.Text = "Email not valied!";
                    btnContinue.IsEnabled = false;
                    txtEmail.Focus();
                }
                else
                {
                    lblErrorEmail.Text = string.Empty;
                    btnContinue.IsEnabled = true;
                }
            }
            catch (Exception exp)
            {
                ShowMessage("Device says", exp.Message);
            }
        }
    }
}
