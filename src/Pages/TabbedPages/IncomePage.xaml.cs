/*
 * Fills three income fields (milk, stock, other) from the cached farmer income record when the
 * page appears, and saves the field values back through the web API, inserting when no record is
 * cached and updating otherwise. GlobalDataSource.FarmerIncomeData is the shared state deciding
 * insert versus update, while GlobalValues supplies the company, farmer, period and device. Each
 * load or save first checks for a connection and shows a loading popup around the work.
 * OnAppearing calls GetData without awaiting it, so GetData pushes and removes its own popup
 * independently.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages.TabbedPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomePage : ContentPage
    {
        WebApiCalls oWebApiCalls = new WebApiCalls();
        public IncomePage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage);

            base.OnAppearing();

            GetData();
            await PopupNavigation.RemovePageAsync(loadingPage);
        }

        private async void GetData()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage);

            // Probes the token host on port 80 with a 5000 ms timeout.
            var isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            // A save or load needs both a device connection and a reachable host, otherwise only
            // the no-connection alert appears.
            if (CrossConnectivity.Current.IsConnected && isReachable != false)
            {
                FarmerIncome data = GlobalDataSource.FarmerIncomeData;
                // With no cached record the fields keep whatever they already show.
                if (data != null)
                {
                    // Shown as stored, as GrabData later parses this text back into a decimal.
                    txtMilk.Text = Convert.ToDecimal(string.IsNullOrEmpty(data.MilkIncome.ToString()) ? "0" : data.MilkIncome.ToString()).ToString();
                    txtStock.Text = Convert.ToDecimal(string.IsNullOrEmpty(data.StockIncome.ToString()) ? "0" : data.StockIncome.ToString()).ToString();
                    txtOther.Text = Convert.ToDecimal(string.IsNullOrEmpty(data.OtherIncome.ToString()) ? "0" : data.OtherIncome.ToString()).ToString();
                }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }

            await PopupNavigation.RemovePageAsync(loadingPage);

        }

        /// <summary>
        /// Convert.ToDecimal uses the current culture and throws FormatException on empty or
        /// non-numeric text (for example "" or "12a"). In btnSave_Clicked that exception is caught
        /// and its message shown. Created and modified fields both get the farmer, the device and
        /// the current time, whether inserting or updating.
        /// </summary>
        private FarmerIncome GrabData()
        {
            return new FarmerIncome()
            {
                CompanyId = GlobalValues.CompanyId,
                Year = GlobalValues.SelectedYear,
                Month = GlobalValues.SelectedMonth,
                FarmerId = GlobalValues.FarmerId,
                MilkIncome = Convert.ToDecimal(txtMilk.Text),
                StockIncome = Convert.ToDecimal(txtStock.Text),
                OtherIncome = Convert.ToDecimal(txtOther.Text),
                CreatedBy = GlobalValues.FarmerId,
                CreatedDevice = GlobalValues.DeviceType,
                CreatedDateTime = DateTime.Now,
                ModifiedBy = GlobalValues.FarmerId,
                ModifiedDevice = GlobalValues.DeviceType,
                ModifiedDateTime = DateTime.Now
            };

        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage);

            var isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && isReachable != false)
            {
                try
                {
                    // A null cache means no income record exists yet for the selected period, so
                    // the insert branch runs.
                    if (GlobalDataSource.FarmerIncomeData != null)
                    {
                        // The cache is replaced before the call, so on a failed update it still
                        // holds the new, unsaved figures.
                        GlobalDataSource.FarmerIncomeData = GrabData();
                        if (oWebApiCalls.UpdateFarmerIncome(GlobalDataSource.FarmerIncomeData))
                        {
                            // Secondary metrics run only after a successful write.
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
                        FarmerIncome oFarmerIncome = GrabData();
                        if (oWebApiCalls.InsertFarmerIncome(oFarmerIncome))
                        {
                            // The cache is set only after a successful insert, so the next save
                            // takes the update branch.
                            GlobalDataSource.FarmerIncomeData = oFarmerIncome;
                            oWebApiCalls.ExecSecondaryMetrics();
                            ShowMessage("Success", "Inserted Successfully!");
                        }
                        else
                        {
                            ShowMessage("Oops!", "Something went wrong!");
                        }
                    }

                }
                catch (Exception EX)
                {
                    // This also catches parse failures from GrabData.
                    ShowMessage("Device says", EX.Message);
                }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }

            // Reached on every path because exceptions are caught above, so the popup is always
            // removed.
            await PopupNavigation.RemovePageAsync(loadingPage);
        }

        /// <summary>
        /// Being async void, callers continue without waiting for the alert to close.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
