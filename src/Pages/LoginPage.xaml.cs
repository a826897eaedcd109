/*
 * Runs the login screen by binding a LoginViewModel and subscribing to its events, whose handlers
 * show alerts, shake or focus the entries, or swap Application.Current.MainPage for another page.
 * The constructor also records the platform name in GlobalValues.DeviceType. It starts a
 * mail-settings fetch that copies values into GlobalValues when the token host answers on port 80
 * within 5000 ms. Pressing return in the id entry moves focus to the password entry, and pressing
 * return there executes the view model's SubmitCommand.
 */
using System;
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using DairyDevelopmentApp.ViewsModel;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        WebApiCalls oWebApiCalls = new WebApiCalls();
        public LoginPage()
        {
            InitializeComponent();
            // GetMailData is async void and not awaited, so the constructor carries on without
            // waiting for the connectivity check or the settings copy.
            GetMailData();
            // On any platform other than iOS or Android, DeviceType keeps whatever value it
            // already had.
            if (Device.RuntimePlatform == "iOS")
            {
                GlobalValues.DeviceType = "iOS";
            }
            else if (Device.RuntimePlatform == "Android")
            {
                GlobalValues.DeviceType = "Android";
            }

            TapGestureRecognizer TapGestureRecognizerForCreateAccount = new TapGestureRecognizer();
            TapGestureRecognizer TapGestureRecognizerForForgotPassword = new TapGestureRecognizer();

            LoginViewModel LoginVM = new LoginViewModel();

            this.BindingContext = LoginVM;


            //Showing Alert if invalid login user credentials
            LoginVM.DisplayInvalidLoginPrompt += () =>
            {
                DisplayAlert("Oops!", "Invalid Login, try again", "OK");
            };

            //Showing Alert if login is pending
            LoginVM.DisplayPandingLoginPrompt += () =>
            {
                DisplayAlert("Information", "Wait for confirmation", "OK");
            };
            // The version text is prefixed with "V", so a reported "1.2" shows as "V1.2". This
            // needs an IAppVersionAndBuild implementation registered with DependencyService.
            lblVersionNumber.Text = "V" + DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();
            LoginVM.DisplayNoConnectivityPrompt += () =>
            {
                DisplayAlert("Connection", "Please Connect to the Internet", "OK");
            };
            LoginVM.DisplayErrorPrompt += message =>
            {
                ShowMessage("Device says", message);
            };
            //Command to move to Sign Up page
            TapGestureRecognizerForCreateAccount.Tapped += (s, e) => {
                // Navigation here replaces the whole MainPage instead of pushing onto a stack, so
                // this login page is dropped rather than kept underneath.
                Application.Current.MainPage = new SignUp();
            };
            btnSignUp.GestureRecognizers.Add(TapGestureRecognizerForCreateAccount);
            //Command to move to ForgotPwd page
            TapGestureRecognizerForForgotPassword.Tapped += (s, e) => {
                Application.Current.MainPage = new ForgotPwd();
            };
            btnForgotPwd.GestureRecognizers.Add(TapGestureRecognizerForForgotPassword);

            LoginVM.FarmerIdShake += () =>
            {
                GlobalValues.Shake(FarmerId);
            };

            LoginVM.FarmerIdFocus += () =>
            {
                FarmerId.Focus();
            };

            LoginVM.PasswordShake += () =>
            {
                GlobalValues.Shake(Password);
            };
            LoginVM.PasswordFocus += () =>
            {
                Password.Focus();
            };
            LoginVM.SuccessfullyLogin += () =>
            {
                Application.Current.MainPage = new MainPage();
            };

            LoginVM.SuccessfullyLoginWithNotification += () =>
            {
                Application.Current.MainPage = new Notifications();
            };
            LoginVM.PasswordResetPermition += () =>
            {
                // The reset mode is stored before ResetPassword is constructed, so the value is
                // already in place when that page is created.
                GlobalValues.PasswordResetMode = (int)@enum.PasswordResetMode.PasswordReset;
                Application.Current.MainPage = new ResetPassword();
            };
            // Finishing the id entry shakes the password box and moves focus to it, leading the
            // user to the next field.
            FarmerId.Completed += delegate
            {
                GlobalValues.Shake(Password);
                Password.Focus();
            };
            Password.Completed += delegate
            {
                // The command is run with a null parameter, the same as an unparameterised
                // command.
                LoginVM.SubmitCommand.Execute(null);
            };
        }

        private async void GetMailData()
        {
            // The check waits at most 5000 ms on port 80. Both a device connection and a reachable
            // host are required before any settings are fetched.
            bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && isReachable != false)
            {
                // The settings call is synchronous and returns a MailData whose fields are copied
                // one by one into GlobalValues.
                MailData oMailData = oWebApiCalls.GetMailData(0);
                GlobalValues.FROM = oMailData.FROM;
                GlobalValues.FROMNAME = oMailData.FROMNAME;
                GlobalValues.SMTP_USERNAME = oMailData.SMTP_USERNAME;
                GlobalValues.SMTP_PASSWORD = oMailData.SMTP_PASSWORD;
                GlobalValues.CONFIGSET = oMailData.CONFIGSET;
                GlobalValues.HOST = oMailData.HOST;
                GlobalValues.PORT = oMailData.PORT;
            }
            else
            {
                ShowMessage("Connection", "Please Connect to the Internet");
            }
        }
        /// <summary>
        /// This is async void, so callers return before the user closes the alert.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
