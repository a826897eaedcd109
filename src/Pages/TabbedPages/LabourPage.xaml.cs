/*
 * Shows and saves a farmer's labour and finance figures for the selected company, year and month.
 * When the page appears, GetData copies the cached record in GlobalDataSource.LabourAllocationData
 * into seven text boxes. On Save, GrabData builds a fresh LabourFinance from those boxes, which
 * either updates the cached record or is inserted as a new one through WebApiCalls, followed by
 * the secondary metrics call. Whether that cache is null decides insert versus update. Both
 * loading and saving first show a loading popup and require a connection plus a reachable token
 * host (port 80, 5000 ms timeout).
 */
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages.TabbedPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabourPage : ContentPage
    {
        /// <summary>
        /// One helper per page instance, used only by the save handler.
        /// </summary>
        WebApiCalls oWebApiCalls = new WebApiCalls();
        public LabourPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            base.OnAppearing();
            // GetData is async void and is not awaited, so the next line runs as soon as GetData
            // reaches an await that does not complete at once; GetData's own popup and load may
            // still be in progress when this popup is removed.
            GetData();
            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        private async void GetData()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            var reachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            // Both checks are needed: IsConnected alone only reports a network, while the
            // reachability probe confirms the token host answers.
            if (CrossConnectivity.Current.IsConnected && reachable != false)
            {
                var dt = GlobalDataSource.LabourAllocationData;

                // With no cached record the boxes keep whatever they already hold.
                if (dt != null)
                {
                    // Shown as stored, so the next save keeps the fractional part.
                    txtBankRePayments.Text = Convert.ToDecimal(string.IsNullOrEmpty(dt.BankRePayments.ToString()) ? "0" : dt.BankRePayments.ToString()).ToString();
                    // Each field follows the same pattern: empty text becomes "0", then it goes
                    // through decimal and back to text, so a stored 1250.50 keeps its scale and
                    // shows as "1250.50".
                    txtCapitalExpendture.Text = Convert.ToDecimal(string.IsNullOrEmpty(dt.CapitalExpendture.ToString()) ? "0" : dt.CapitalExpendture.ToString()).ToString();
                    txtInsurance.Text = Convert.ToDecimal(string.IsNullOrEmpty(dt.Insurance.ToString()) ? "0" : dt.Insurance.ToString()).ToString();
                    txtLandRentalCost.Text = Convert.ToDecimal(string.IsNullOrEmpty(dt.LandRentalCost.ToString()) ? "0" : dt.LandRentalCost.ToString()).ToString();
                    txtOwnerLabourValue.Text = Convert.ToDecimal(string.IsNullOrEmpty(dt.OwnerLabourValue.ToString()) ? "0" : dt.OwnerLabourValue.ToString()).ToString();
                    txtPaidLabour.Text = Convert.ToDecimal(string.IsNullOrEmpty(dt.PaidLabour.ToString()) ? "0" : dt.PaidLabour.ToString()).ToString();
                    txtOther.Text = Convert.ToDecimal(string.IsNullOrEmpty(dt.OtherLabour.ToString()) ? "0" : dt.OtherLabour.ToString()).ToString();
                }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }
            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            var reachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && reachable != false)
            {
                try
                {
                    if (GlobalDataSource.LabourAllocationData != null)
                    {
                        // The cache is replaced with the values from the boxes before the update
                        // call, so it holds them even if the update returns false.
                        GlobalDataSource.LabourAllocationData = GrabData();
                        if (oWebApiCalls.UpdateLabourAllocation(GlobalDataSource.LabourAllocationData))
                        {
                            // Runs only after a successful update or insert, and its result is not
                            // checked.
                            oWebApiCalls.ExecSecondaryMetrics();
                            ShowMessage("Success", "Updated Successfully!");
                        }
                        else
                        {
                            ShowMessage("Oops!", "Something went wrong!");
                        }
                    }
                    else
                    {
                        // The cache is set only once the insert succeeds, so a failed insert is
                        // tried again as an insert.
                        LabourFinance oLabourFinance = GrabData();
                        if (oWebApiCalls.InsertLabourFinance(oLabourFinance))
                        {
                            GlobalDataSource.LabourAllocationData = oLabourFinance;
                            oWebApiCalls.ExecSecondaryMetrics();
                            ShowMessage("Success", "Inserted Successfully!");
                        }
                        else
                        {
                            ShowMessage("Oops!", "Something went wrong!");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Also catches a FormatException from GrabData when a box holds non-numeric or
                    // empty text.
                    ShowMessage("Device says", ex.Message);
                }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }
            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }


        /// <summary>
        /// Reads every amount from the text boxes, so it must run on the UI thread after the page
        /// is built. Created and Modified fields both get the farmer id and the current time, even
        /// when the record is sent as an update.
        /// </summary>
        private LabourFinance GrabData()
        {
            return new LabourFinance
            {
                CompanyId = GlobalValues.CompanyId,
                Year = GlobalValues.SelectedYear,
                Month = GlobalValues.SelectedMonth,
                FarmerId = GlobalValues.FarmerId,
                PaidLabour = Convert.ToDecimal(txtPaidLabour.Text),
                BankRePayments = Convert.ToDecimal(txtBankRePayments.Text),
                CapitalExpendture = Convert.ToDecimal(txtCapitalExpendture.Text),
                Insurance = Convert.ToDecimal(txtInsurance.Text),
                LandRentalCost = Convert.ToDecimal(txtLandRentalCost.Text),
                OwnerLabourValue = Convert.ToDecimal(txtOwnerLabourValue.Text),
                OtherLabour = Convert.ToDecimal(txtOther.Text),
                CreatedBy = GlobalValues.FarmerId,
                CreatedDevice = GlobalValues.DeviceType,
                CreatedDateTime = System.DateTime.Now,
                ModifiedBy = GlobalValues.FarmerId,
                ModifiedDevice = GlobalValues.DeviceType,
                ModifiedDateTime = System.DateTime.Now
            };
        }

        /// <summary>
        /// Async void and not awaited by its callers, so the alert can still be open when the
        /// caller removes its loading popup.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
