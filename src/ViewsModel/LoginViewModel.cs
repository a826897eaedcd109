/*
 * Runs the login screen. It holds the farmer id and password the view binds to. On submit it shows
 * a loading popup, checks the network, checks that both fields are filled in, then gets a token
 * and checks the credentials through WebApiCalls. It reports each outcome to the page through
 * Action delegates the page assigns, and stores the signed-in user's details in GlobalValues on
 * success. Each Action reached on a path is called with no null check, so the page must assign
 * them before SubmitCommand runs.
 */
using DairyDevelopmentApp.Common;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace DairyDevelopmentApp.ViewsModel
{
    class LoginViewModel : INotifyPropertyChanged
    {
        #region Url
        /// <summary>
        /// One WebApiCalls instance, used for both the token request and the credential check in
        /// OnSubmit.
        /// </summary>
        private WebApiCalls oWebApiCalls = new WebApiCalls();
        #endregion
        #region Property
        public ICommand SubmitCommand { get; protected set; }
        string farmerId;
        public string FarmerId
        {
            set
            {
                farmerId = value;
                PropertyChanged(this, new PropertyChangedEventArgs("FarmerId"));
            }
            get
            {
                return farmerId;
            }
        }

        string password;
        public string Password
        {
            set
            {
                password = value;
                PropertyChanged(this, new PropertyChangedEventArgs("Password"));
            }
            get
            {
                return password;
            }
        }
        #endregion

        #region Action
        /// <summary>
        /// Callbacks set by the page, through which OnSubmit asks for prompts, navigation, shaking
        /// and focus without touching UI elements itself.
        /// </summary>
        public Action DisplayInvalidLoginPrompt;
        public Action DisplayPandingLoginPrompt;
        public Action SuccessfullyLogin;
        public Action SuccessfullyLoginWithNotification;
        public Action PasswordResetPermition;
        public Action DisplayNoConnectivityPrompt;
        public Action<string> DisplayErrorPrompt;
        public Action FarmerIdShake;
        public Action PasswordShake;
        public Action FarmerIdFocus;
        public Action PasswordFocus;
        #endregion
        #region PropertyChanged
        /// <summary>
        /// Starting with an empty delegate lets the setters raise PropertyChanged with no null
        /// check, even when nothing is bound.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion

        #region Constructor
        public LoginViewModel()
        {
            // Binding SubmitCommand to OnSubmit lets a button run the login flow, and the awaited
            // work inside it is not awaited by the command.
            SubmitCommand = new Command(OnSubmit);
        }
        #endregion
        #region Main Methods
        /// <summary>
        /// async void, so no exception can reach the caller; the catch below handles them all.
        /// </summary>
        public async void OnSubmit()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                await PopupNavigation.PushAsync(loadingPage);
                // Probes the token server's host on port 80 with a 5000 ms timeout; both this
                // probe and IsConnected must pass before input is checked.
                bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
                if (CrossConnectivity.Current.IsConnected && isReachable)
                {
                    // Reads the field directly; Password below goes through its getter, which
                    // returns the same stored value.
                    if (!string.IsNullOrEmpty(farmerId))
                    {
                        if (!string.IsNullOrEmpty(Password))
                        {
                            // The id is written to GlobalValues before validation, so it stays set
                            // even if the login is refused.
                            GlobalValues.FarmerId = farmerId;
                            // GetToken and IsUserValid are called synchronously, and the token is
                            // stored before the credential check is made.
                            var oToken = oWebApiCalls.GetToken();
                            GlobalValues.Token = oToken.access_token;
                            var oUserViewModel = oWebApiCalls.IsUserValid(farmerId, password);
                            // Login status codes: 0 shows the invalid-login prompt, 1, 4 and 5 all
                            // show the pending prompt, and 8 is a successful login.
                            switch (oUserViewModel.LoginStatus)
                            {
                                case 0:
                                    DisplayInvalidLoginPrompt();
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                    break;
                                case 1:
                                    DisplayPandingLoginPrompt();
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                    break;
                                case 4:
                                    DisplayPandingLoginPrompt();
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                    break;
                                case 5:
                                    DisplayPandingLoginPrompt();
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                    break;
                                case 8:
                                    GlobalValues.FarmerId = farmerId;
                                    GlobalValues.CompanyId = oUserViewModel.CompanyId;
                                    GlobalValues.Name = oUserViewModel.Name;
                                    GlobalValues.Token = oToken.access_token;
                                    // After a successful login the notification status picks one
                                    // of three follow-ups: login with notifications, plain login,
                                    // or a password reset.
                                    switch (oUserViewModel.NotificationStatus)
                                    {
                                        case (int)@enum.NotificationStatus.ActiveNotifications:
                                            SuccessfullyLoginWithNotification();
                                            break;

                                        case (int)@enum.NotificationStatus.InactiveNotifications:
                                            SuccessfullyLogin();
                                            break;

                                        case (int)@enum.NotificationStatus.PasswordReset:
                                            PasswordResetPermition();
                                            break;
                                    }
                                    await PopupNavigation.RemovePageAsync(loadingPage);
                                    break;
                            }
                        }
                        else
                        {
                            // The popup is closed first so the shake and focus are visible on the
                            // login form.
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            PasswordShake();
                            PasswordFocus();
                        }
                    }
                    else
                    {
                        await PopupNavigation.RemovePageAsync(loadingPage);
                        FarmerIdShake();
                        FarmerIdFocus();
                    }

                }
                else
                {
                    await PopupNavigation.RemovePageAsync(loadingPage);
                    DisplayNoConnectivityPrompt();
                }
            }
            catch (Exception ex)
            {
                // Network, token and validation failures all end here: the popup is closed and the
                // exception's message is shown.
                await PopupNavigation.RemovePageAsync(loadingPage);
                DisplayErrorPrompt(ex.Message);
            }
        }


        #endregion
    }
}
