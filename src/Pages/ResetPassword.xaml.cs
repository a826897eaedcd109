/*
 * Drives a screen where a farmer changes their PIN. In one mode they must first prove the current
 * PIN, and in the forgot-password mode they don't need it; the mode is read from
 * GlobalValues.PasswordResetMode when the page is built. Leaving the current-PIN field calls
 * OnSubmit, which checks connectivity, fetches a token and validates the PIN against the web API,
 * storing company, name and token in GlobalValues on success. Text-change handlers enable Continue
 * only while the new and confirm entries match. Continue rechecks connectivity, sends a User model
 * through PasswordReset and, on success, clears the farmer id and returns to LoginPage, as Cancel
 * also does.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;

namespace DairyDevelopmentApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPassword : ContentPage
    {
        /// <summary>
        /// One instance per page, shared by OnSubmit and btnContinue_Clicked for the token,
        /// validation and reset calls.
        /// </summary>
        WebApiCalls oWebApiCalls = new WebApiCalls();

        public ResetPassword()
        {
            InitializeComponent();
            // LoadData has to run after InitializeComponent because it changes visibility and
            // enabled state on controls that the XAML creates.
            LoadData();
        }

        /// <summary>
        /// Clears only the farmer id; the company id, name and token that OnSubmit stores in
        /// GlobalValues are left as they were.
        /// </summary>
        private void ClearData()
        {
            GlobalValues.FarmerId = string.Empty;
        }

        /// <summary>
        /// Because this is async void, callers cannot await the alert and carry straight on. For
        /// example, btnContinue_Clicked shows "Success" and replaces MainPage on the next line.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }

        public void LoadData()
        {

            try
            {
                // A mode value other than the two handled here leaves the XAML defaults as they
                // are.
                switch (GlobalValues.PasswordResetMode)
                {
                    case (int)@enum.PasswordResetMode.PasswordReset://use current password to change to new. 
                        lblCurrentPwd.IsVisible = true;
                        lblErrCurrentPwd.IsVisible = true;
                        txtCurrentPwd.IsVisible = true;
                        // Continue starts disabled in both modes, and only
                        // txtConfirmPwd_TextChanged enables it. Cancel is disabled only in this
                        // mode, and nothing in this page enables it again.
                        btnContinue.IsEnabled = false;
                        btnCancel.IsEnabled = false;
                        break;
                    case (int)@enum.PasswordResetMode.ForgotPassword://Change or set new password after farmer reg. No need for current password

                        // The forgot-password flow never reads the current PIN, so its label,
                        // error label and entry are hidden.
                        lblCurrentPwd.IsVisible = false;
                        lblErrCurrentPwd.IsVisible = false;
                        txtCurrentPwd.IsVisible = false;
                        btnContinue.IsEnabled = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                this.ShowMessage("Device says", ex.Message);
            }
        }

        public async void OnSubmit()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            // The popup is pushed before the try, so an exception while pushing it is not caught
            // here. Every path inside the try removes it.
            await PopupNavigation.PushAsync(loadingPage);

            try
            {
                TokenModel tokenModel;
                UserViewModel AuthResult;
                // Reachability is probed on port 80 with a 5000 ms timeout against the token base
                // URL. Both this result and IsConnected must be true before any API call is made.
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);

                if (CrossConnectivity.Current.IsConnected)
                {
                    if (isReachable == true)
                    {
                        // The token is fetched and stored in GlobalValues before the validation
                        // call is made. It is stored again in case 8.
                        tokenModel = oWebApiCalls.GetToken();
                        GlobalValues.Token = tokenModel.access_token;
                        AuthResult = oWebApiCalls.IsUserValid(GlobalValues.FarmerId, txtCurrentPwd.Text);
                        // Status 0 shakes the field and marks the PIN as wrong, and 8 accepts it.
                        // Status 1, or any other value, only closes the popup and leaves the error
                        // label as it was.
                        switch (AuthResult.LoginStatus)
                        {
                            case 0:
                                GlobalValues.Shake(txtCurrentPwd);
                                lblErrCurrentPwd.Text = "Incorrect PIN!";
                                await PopupNavigation.RemovePageAsync(loadingPage);
                                break;
                            case 1:
                            default:
                                await PopupNavigation.RemovePageAsync(loadingPage);
                                break;
                            case 8://Successful login with current passwprd, allow reset
                                // The label stays green after this. A later case 0 or
                                // btnContinue_Clicked changes only the label's text, not its
                                // color.
                                lblErrCurrentPwd.TextColor = Color.Green;
                                lblErrCurrentPwd.Text = "PIN OK";
                                GlobalValues.CompanyId = AuthResult.CompanyId;
                                GlobalValues.Name = AuthResult.Name;
                                GlobalValues.Token = tokenModel.access_token;
                                await PopupNavigation.RemovePageAsync(loadingPage);
                                break;

                        }
                        // Returning here means the "No Connection" alert below only appears when
                        // the device is offline or the host is unreachable.
                        return;
                    }
                }
                ShowMessage("No Connection", "Please Connect to the Internet");
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
        }
        private async void btnContinue_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                await PopupNavigation.PushAsync(loadingPage);
                var isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
                User model = new User();
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (isReachable == true)
                    {
                        switch (GlobalValues.PasswordResetMode)
                        {
                            case (int)@enum.PasswordResetMode.PasswordReset://use current password to change to new. 
                                // In this mode the current PIN is validated again rather than
                                // relying on OnSubmit's result. The && skips the API call when the
                                // field is empty. Fields are checked in the order current, new,
                                // confirm, and only the first failing field is shaken and
                                // labelled.
                                if (!string.IsNullOrEmpty(txtCurrentPwd.Text) && oWebApiCalls.IsUserValid(GlobalValues.FarmerId, txtCurrentPwd.Text).LoginStatus == 8)
                                {
                                    if (!string.IsNullOrEmpty(txtNewPwd.Text))
                                    {
                                        if (!string.IsNullOrEmpty(txtConfirmPwd.Text))
                                        {
                                            model.CompanyId = GlobalValues.CompanyId;
                                            model.FarmerId = GlobalValues.FarmerId;
                                            model.Status = (int)@enum.Status.Reset_Password;
                                            // The confirm text is sent as the password. Its match
                                            // with the new PIN is enforced only because Continue
                                            // is enabled solely by txtConfirmPwd_TextChanged.
                                            model.Password = txtConfirmPwd.Text;
                                            // Only this mode sets NotificationStatus; the
                                            // forgot-password model leaves it at its default.
                                            model.NotificationStatus = (int)@enum.NotificationStatus.InactiveNotifications;
                                            model.ModifiedBy = GlobalValues.FarmerId;
                                            model.ModifiedDateTime = DateTime.Now;
                                            model.ModifiedDevice = GlobalValues.DeviceType;
                                            if (oWebApiCalls.PasswordReset(model))
                                            {
                                                ShowMessage("Success", "PIN Successfully Changed Please wait for comfirmation!");
                                                ClearData();
                                                App.Current.MainPage = new LoginPage();
                                            }
                                            else
                                            {
                                                ShowMessage("Oops!", "Something went wrong!");
                                            }
                                        }
                                        else
                                        {
                                            GlobalValues.Shake(txtConfirmPwd);
                                            lblErrConfirmPwd.Text = "This field required!";
                                        }
                                    }
                                    else
                                    {
                                        GlobalValues.Shake(txtNewPwd);
                                        lblErrNewPwd.Text = "This field required!";
                                    }
                                }
                                else
                                {
                                    GlobalValues.Shake(txtCurrentPwd);
                                    lblErrCurrentPwd.Text = string.IsNullOrEmpty(txtCurrentPwd.Text) ? "This field required!" : "Incorrect PIN!";
                                }
                                break;
                            // No field is checked in this mode before the request is sent. The
                            // only gate is Continue being enabled by matching entries.
                            case (int)@enum.PasswordResetMode.ForgotPassword://Change or set new password after farmer reg. No need for current password

                                model.CompanyId = GlobalValues.CompanyId;
                                model.FarmerId = GlobalValues.FarmerId;
                                model.Status = (int)@enum.Status.Forgot_Password;
                                model.Password = txtConfirmPwd.Text;
                                model.ModifiedBy = GlobalValues.FarmerId;
                                model.ModifiedDateTime = DateTime.Now;
                                model.ModifiedDevice = GlobalValues.DeviceType;
                                if (oWebApiCalls.PasswordReset(model))
                                {
                                    ShowMessage("Success", "PIN Successfully Changed Please wait for comfirmation!");
                                    ClearData();
                                    App.Current.MainPage = new LoginPage();
                                }
                                else
                                {
                                    ShowMessage("Oops!", "Something went wrong!");
                                }
                                break;
                        }
                    }
                }
                // This runs after every branch, including offline or unreachable. In those cases
                // the popup simply closes and no message is shown.
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
        }

        /// <summary>
        /// OnSubmit is async void and is not awaited. This handler's own popup is removed as soon
        /// as OnSubmit reaches its first await, while OnSubmit's popup stays up until OnSubmit
        /// finishes.
        /// </summary>
        private async void txtCurrentPwd_Unfocused(object sender, FocusEventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                await PopupNavigation.PushAsync(loadingPage);
                OnSubmit();
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
            catch (Exception ex)
            {
                this.ShowMessage("Device says", ex.Message);
            }
        }

        /// <summary>
        /// The match check reruns only once confirm has text. This way, typing the first PIN does
        /// not show a mismatch error before the user reaches the confirm field.
        /// </summary>
        private void txtNewPwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtConfirmPwd.Text))
                txtConfirmPwd_TextChanged(sender, e);
        }

        private void txtConfirmPwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Strings are compared by value. For example, new "1234" with confirm "123" turns
                // the label red and disables Continue, and changing confirm to "1234" turns it
                // green and enables Continue.
                if (txtNewPwd.Text != txtConfirmPwd.Text)
                {
                    lblErrConfirmPwd.TextColor = Color.Red;
                    btnContinue.IsEnabled = false;
                    lblErrConfirmPwd.Text = "This PIN don't match. Try again?";
                }
                else
                {
                    lblErrConfirmPwd.TextColor = Color.Green;
                    btnContinue.IsEnabled = true;
                    lblErrConfirmPwd.Text = "PIN confirmation OK";

                }
            }
            catch (Exception ex)
            {
                this.ShowMessage("Device says", ex.Message);
            }
        }
        /// <summary>
        /// Cancel makes no network call. It only clears the farmer id and swaps MainPage to a new
        /// LoginPage.
        /// </summary>
        private void btnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                ClearData();
                App.Current.MainPage = new LoginPage();
            }
            catch (Exception ex)
            {
                this.ShowMessage("Device says", ex.Message);
            }
        }
    }
}
