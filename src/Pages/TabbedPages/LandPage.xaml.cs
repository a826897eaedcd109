/*
 * Shows a farmer's leased and owned land for the selected period, keeps a running total, and saves
 * the figures to the web API. GetData fills the entries from GlobalDataSource.FarmerMasterData,
 * and each TextChanged event recomputes the total. Saving checks connectivity and builds a
 * FarmerMaster from the entries through GrabData. It then updates the record if global data
 * already exists, or inserts a new one if it does not, and runs ExecSecondaryMetrics after either
 * succeeds.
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
    public partial class LandPage : ContentPage
    {
        /// <summary>
        /// A single instance serves both the update and the insert calls for the life of the page.
        /// </summary>
        WebApiCalls oWebApiCalls = new WebApiCalls();
        public LandPage()
        {
            InitializeComponent();
            GetData();
        }

        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            base.OnAppearing();
            // Reloading on every appearance picks up any change made to
            // GlobalDataSource.FarmerMasterData since the page was built.
            GetData();
        }

        private async void GetData()
        {
            // When no record exists yet, the entries are left unchanged, and saving takes the
            // insert path.
            var data = GlobalDataSource.FarmerMasterData;
            if (data != null)
            {
                // Shown as stored, as GrabData parses these texts back on save.
                txtLeased.Text = Convert.ToDecimal(string.IsNullOrEmpty(data.LandLeased.ToString()) ? "0" : data.LandLeased.ToString()).ToString();
                txtOwned.Text = Convert.ToDecimal(string.IsNullOrEmpty(data.LandOwned.ToString()) ? "0" : data.LandOwned.ToString()).ToString();
                // The total is rebuilt from the stored leased and owned values rather than read
                // from TotalLand; for example, 2.5 leased plus 3 owned shows 5.5.
                decimal total = Convert.ToDecimal(string.IsNullOrEmpty(data.LandLeased.ToString()) ? "0" : data.LandLeased.ToString()) + Convert.ToDecimal(string.IsNullOrEmpty(data.LandOwned.ToString()) ? "0" : data.LandOwned.ToString());
                txtTotal.Text = total.ToString();
            }
        }
        private void txtOwned_TextChanged(object sender, EventArgs e)
        {
            Total();
        }

        private void txtLeased_TextChanged(object sender, EventArgs e)
        {
            Total();
        }
        private void Total()
        {
            // An empty or null entry counts as zero. Because GetData sets the Text of both
            // entries, it also runs this method through TextChanged.
            // Text that is not a number yet, such as a lone "-", is shown as an alert.
            try
            {
                decimal total = Convert.ToDecimal(txtLeased.Text == null || txtLeased.Text == string.Empty ? "0" : txtLeased.Text) +
                Convert.ToDecimal(txtOwned.Text == null || txtOwned.Text == string.Empty ? "0" : txtOwned.Text);
                // The running total is shown as the plain decimal sum.
                txtTotal.Text = total.ToString();
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            // The popup is removed at the end on the success, failure and no-connection paths
            // alike.
            await PopupNavigation.PushAsync(loadingPage);
            // The host must answer on port 80 within 5000 ms, and the device must also report a
            // connection, before anything is sent.
            var isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && isReachable != false)
            {
                try
                {
                    if (GlobalDataSource.FarmerMasterData != null)
                    {
                        // The global record is replaced before the update call, so it holds the
                        // edited values even if the update returns false.
                        GlobalDataSource.FarmerMasterData = GrabData();

                        if (oWebApiCalls.UpdateFarmerMaster(GlobalDataSource.FarmerMasterData))
                        {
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
                        FarmerMaster oFarmerMaster = GrabData();

                        if (oWebApiCalls.InsertFarmerMaster(oFarmerMaster))
                        {
                            // The global record is set only after a successful insert, so a failed
                            // insert leaves it null and the next save tries to insert again.
                            GlobalDataSource.FarmerMasterData = oFarmerMaster;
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
                    // GrabData throws a FormatException when an entry is empty or not a number,
                    // for example "" or "abc", and its message is shown here.
                    ShowMessage(MessageH: "Device says", ex.Message);
                }
            }
            else
            {
                ShowMessage(MessageH: "No Connection", MessagB: "Please Connect to the Internet");
            }
            await PopupNavigation.RemovePageAsync(loadingPage);
            return;
        }
        /// <summary>
        /// Both the Created and Modified fields get the same farmer, device and current time on
        /// every save. TotalLand is read from txtTotal, which Total keeps in step with the two
        /// entries.
        /// </summary>
        private FarmerMaster GrabData()
        {
            FarmerMaster FarmData = new FarmerMaster()
            {
                CompanyId = GlobalValues.CompanyId,
                Year = GlobalValues.SelectedYear,
                Month = GlobalValues.SelectedMonth,
                FarmerId = GlobalValues.FarmerId,
                LandLeased = Convert.ToDecimal(txtLeased.Text),
                LandOwned = Convert.ToDecimal(txtOwned.Text),
                TotalLand = Convert.ToDecimal(txtTotal.Text),
                CreatedBy = GlobalValues.FarmerId,
                CreatedDevice = GlobalValues.DeviceType,
                CreatedDateTime = DateTime.Now,
                ModifiedBy = GlobalValues.FarmerId,
                ModifiedDevice = GlobalValues.DeviceType,
                ModifiedDateTime = DateTime.Now
            };
            return FarmData;
        }
        /// <summary>
        /// Callers do not await this method, so code after a call, such as the popup removal in
        /// btnSave_Clicked, runs while the alert is still open.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
