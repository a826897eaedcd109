/*
 * Lets the user type a six-digit code received by email, one digit per entry box, and checks it
 * against GlobalValues.RecoveryCode. The same page serves the forgot-password flow and the
 * email-confirmation flow, chosen by GlobalValues.CodeConfirmationMode. It reads all its inputs
 * from GlobalValues, so the caller must set the mode, RecoveryCode, Email and account values
 * before constructing it. Boxes move focus forward as they fill, and filling the sixth box or
 * pressing validate runs CodeValidation behind a loading popup. On a match the app root is
 * replaced with the next page, and the resend button mails the same code again and rebuilds this
 * page.
 */
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages
{

    //This is common page for Forgot password and Email confirmation
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CodeConfirmation : ContentPage
    {
        /// <summary>
        /// Web API client used by EmailVerifiedSuccess for the supplier insert and the email
        /// authorisation calls.
        /// </summary>
        WebApiCalls oWebApiCalls = new WebApiCalls();
        /// <summary>
        /// The header text depends on the mode, which is read once here; an unrecognised mode
        /// leaves the header as declared in the XAML.
        /// </summary>
        public CodeConfirmation()
        {
            InitializeComponent();
            // set focus to code1 control
            txtCode1.Focus();

            // Get Screen Mode Value
            switch (GlobalValues.CodeConfirmationMode)
            {
                case (int)@enum.CodeConfirmationMode.ForgotPassword:
                    //Forget your password
                    lblCodeHeader.Text = "Account Recovery";
                    txtCode1.Focus();
                    break;
                case (int)@enum.CodeConfirmationMode.EmailConfirmation:
                    //Email confirmation
                    lblCodeHeader.Text = "Email Confirmation";
                    txtCode1.Focus();
                    break;
                default:
                    break;
            }
            //Focus the cursor to code1 text box
            txtCode1.Focus();
        }

        #region Common methods
        /// <summary>
        /// Sends the subject and HTML body to GlobalValues.Email through SendMail.SendMails and
        /// returns its result. Any exception is shown in an alert and turns into false, so callers
        /// only ever see a boolean.
        /// </summary>
        private bool SendMail(Int32 code, String oSUBJECT, String oBODY)
        {
            Boolean oIsSuccess = false;

            try
            {
                //get desination mail
                String oTO = GlobalValues.Email;

                SendMail oSendMail = new SendMail();
                oIsSuccess = oSendMail.SendMails(code, oTO, oSUBJECT, oBODY);
            }

            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
            return oIsSuccess;
        }
        /// <summary>
        /// Joins the six boxes into one string, converts it to an int and compares it with
        /// GlobalValues.RecoveryCode, then routes by mode. For boxes 0,4,2,1,9,7 the string
        /// "042197" becomes 42197, so a stored code of 42197 matches. If every box is empty or any
        /// box holds a non-digit, Convert.ToInt32 throws, and the catch shows an alert instead of
        /// the "Invalid Code" message.
        /// </summary>
        private void CodeValidation()
        {
            try
            {
                String code = txtCode1.Text
                    + txtCode2.Text
                    + txtCode3.Text
                    + txtCode4.Text
                    + txtCode5.Text
                    + txtCode6.Text;

                // The error label is cleared only on a match, before routing, so an earlier
                // "Invalid Code" does not stay on screen.
                if (GlobalValues.RecoveryCode == Convert.ToInt32(code))
                {
                    //Common property
                    lblErrCode.Text = String.Empty;
                    switch (GlobalValues.CodeConfirmationMode)
                    {
                        case (int)@enum.CodeConfirmationMode.ForgotPassword:
                            //if this is from forgot password
                            ShowMessage("Success", "Code Submited!");
                            // Stored before ResetPassword is constructed on the next line, so it
                            // is already set when that page is created.
                            GlobalValues.PasswordResetMode = (int)@enum.PasswordResetMode.ForgotPassword;
                            // Assigning MainPage replaces the whole navigation root, so there is
                            // no back navigation to this page.
                            Application.Current.MainPage = new ResetPassword();
                            break;
                        // The success alert and the switch to LoginPage happen only when both
                        // server calls in EmailVerifiedSuccess return true. Otherwise the user
                        // stays here with a generic error.
                        case (int)@enum.CodeConfirmationMode.EmailConfirmation:
                            //if this is from email verification
                            if (EmailVerifiedSuccess())
                            {
                                ShowMessage("Success", "Email Submited!");

                                Application.Current.MainPage = new LoginPage();
                            }
                            else
                            {
                                ShowMessage("Oops!", "Somthing went wrong!");
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    //Shake text box cotrols
                    GlobalValues.Shake(txtCode1);
                    GlobalValues.Shake(txtCode2);
                    GlobalValues.Shake(txtCode3);
                    GlobalValues.Shake(txtCode4);
                    GlobalValues.Shake(txtCode5);
                    GlobalValues.Shake(txtCode6);
                    // A wrong code leaves the digits in place. Changing the sixth box or pressing
                    // validate runs the check again.
                    lblErrCode.Text = "Invalid Code";
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }
        /// <summary>
        /// Makes a two-step server update. It first posts GlobalValues.supplierUserMaintain through
        /// InsertSupplierDetails and then sends a User built from the GlobalValues account fields
        /// to EmailAuthorise. Any exception is shown and yields false.
        /// </summary>
        private Boolean EmailVerifiedSuccess()
        {
            Boolean oIsSuccess = false;
            try
            {
                // Apply data
                User oUsers = new User();
                oUsers.CompanyId = GlobalValues.CompanyId;
                oUsers.FarmerId = GlobalValues.FarmerId;
                oUsers.Status = (int)@enum.Status.Pending;
                oUsers.ModifiedBy = GlobalValues.FarmerId;
                oUsers.ModifiedDateTime = DateTime.Now;
                oUsers.ModifiedDevice = GlobalValues.DeviceType;

                oIsSuccess = oWebApiCalls.InsertSupplierDetails(GlobalValues.supplierUserMaintain);
                // The && short-circuit skips EmailAuthorise when the supplier insert returned
                // false.
                oIsSuccess = oIsSuccess && oWebApiCalls.EmailAuthorise(oUsers);
            }

            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
               
            }

            return oIsSuccess;
        }
        /// <summary>
        /// Callers cannot await this async void method, so they keep running while the alert is
        /// open. For example, CodeValidation raises the success alert and then replaces MainPage
        /// right away.
        /// </summary>
        public async void ShowMessage(String MessageH, String MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
        #endregion

        #region Events
        /// <summary>
        /// Each of the first five handlers moves focus to the next box once its own box holds any
        /// text, so the digits advance automatically. Deleting text does not move focus back.
        /// </summary>
        private void txtCode1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtCode1.Text.Length > 0)
                {
                    txtCode2.Focus();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        private void txtCode2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtCode2.Text.Length > 0)
                {
                    txtCode3.Focus();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        private void txtCode3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtCode3.Text.Length > 0)
                {
                    txtCode4.Focus();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        private void txtCode4_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtCode4.Text.Length > 0)
                {
                    txtCode5.Focus();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        private void txtCode5_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtCode5.Text.Length > 0)
                {
                    txtCode6.Focus();
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        /// <summary>
        /// Shows the loading popup around the synchronous CodeValidation call and removes it on
        /// both the normal path and the exception path.
        /// </summary>
        private async void btnValidate_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                await PopupNavigation.PushAsync(loadingPage);
                CodeValidation();
                await PopupNavigation.RemovePageAsync(loadingPage);
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage); ;
            }
        }

        /// <summary>
        /// Filling the last box runs the same validation as the validate button. The length test
        /// keeps a cleared box from triggering a check.
        /// </summary>
        private async void txtCode6_TextChanged(object sender, TextChangedEventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                if (txtCode6.Text.Length > 0)
                {
                    await PopupNavigation.PushAsync(loadingPage);
                    CodeValidation();
                    await PopupNavigation.RemovePageAsync(loadingPage);
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage); ;
            }
        }

        /// <summary>
        /// Mails the current GlobalValues.RecoveryCode again. No new code is generated here, so the
        /// mailed value is the same one CodeValidation compares against.
        /// </summary>
        private async void btnResend_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                await PopupNavigation.PushAsync(loadingPage);
                switch (GlobalValues.CodeConfirmationMode)
                {
                    case (int)@enum.CodeConfirmationMode.ForgotPassword:
                        {
                            //Forget your password
                            String email_body;
                            String email_tittle = "Dairy Farm Email Confirmation";
                            // The HTML body embeds the recovery code in bold, and SendMail also
                            // receives the code as a separate argument.
                            email_body = "<h1><center>Account Recovery!!</center></h1>" +
                                "<p>" + "Your Dairy Farm PIN recovery code is <b>" + GlobalValues.RecoveryCode + "</b> " + "</p>" +
                                "<p>" + "For further information please contact <a href='https://www.sample-software.example'>Sample Software Co. (Pvt)Ltd.</a> " + "</p>" +
                                "<p>" + "❤️ by Sample Software Co." + "</p>";

                            if (SendMail(GlobalValues.RecoveryCode, email_tittle, email_body))
                            {
                                ShowMessage("Successful", "Password recovery code was successfully sent, Check your mail.!");

                                // On success the page is rebuilt as a new CodeConfirmation, which
                                // empties the digit boxes. The mode in GlobalValues is unchanged,
                                // so the same header appears.
                                Application.Current.MainPage = new CodeConfirmation();
                            }
                            // The popup is removed inside each case after the send attempt,
                            // whether or not the mail went out.
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            break;
                        }
                    case (int)@enum.CodeConfirmationMode.EmailConfirmation:
                        {
                            //Email confirmation
                            String email_body;
                            String email_tittle = "Dairy Farm Email Confirmation";
                            // Uses the same layout as the recovery mail, but names
                            // GlobalValues.Email as the address being verified and puts the code
                            // on its own line.
                            email_body = "<h1><center>Email verification!!</center></h1>" +
                                "<p>" + "You have selected " + GlobalValues.Email + " as your <b>Dairy Farm Account</b>. To verify this address belongs to you, enter the code below on the email verification page." + "</p>" +
                                "<p> " + "<b>" + GlobalValues.RecoveryCode + " </b>" + "</p>" +
                                "<p>" + "For further information please contact <a href='https://www.sample-software.example'>Sample Software Co. (Pvt)Ltd.</a> " + "</p>" +
                                "<p>" + "❤️ by Sample Software Co." + "</p>";

                            if (SendMail(GlobalValues.RecoveryCode, email_tittle, email_body))
                            {
                                ShowMessage("Successful", "Email verification code was successfully sent, Check your mail.!");

                                Application.Current.MainPage = new CodeConfirmation();
                            }
                            await PopupNavigation.RemovePageAsync(loadingPage);
                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage); ;
            }
        }
        #endregion
    }
}
