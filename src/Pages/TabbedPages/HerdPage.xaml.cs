/*
 * Displays one farmer's monthly herd counts and saves the edited values back through a web API.
 * When the page appears, the counts in the cached record GlobalDataSource.FarmerHerdData are
 * written into text fields with thousands separators. On save, the fields are parsed back into a
 * new FarmerHerd, stamped with ids and the selected year and month from GlobalValues. The record
 * is then sent as an update when a cached record exists, or as an insert when none does. Each load
 * or save first checks the network and shows a loading popup until it finishes.
 */
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages.TabbedPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HerdPage : ContentPage
    {
        /// <summary>
        /// Shared client used by the save handler for the update, insert and secondary-metrics
        /// calls.
        /// </summary>
        private WebApiCalls oWebApiCalls = new WebApiCalls();

        public HerdPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);

            base.OnAppearing();
            GetData();

            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        private async void GetData()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);

            // Probes the token host on port 80 and gives up after 5000 ms.
            bool isReachable =
                    await CrossConnectivity.Current.IsRemoteReachable(
                        GlobalValues.BaseTokenUrl, 80, 5000);

            // Fields are filled only when the device is connected and the host answers; otherwise
            // only the alert is shown.
            if (CrossConnectivity.Current.IsConnected && isReachable)
            {
                FarmerHerd herd = GlobalDataSource.FarmerHerdData;
                // With no cached record, the fields keep whatever they already hold.
                if (herd != null)
                {
                    // A value whose string form is empty shows as "0". Otherwise "N0" rounds to a
                    // whole number with group separators, so 1234 becomes "1,234" in an en-US
                    // culture.
                    txtMCPregnent.Text = Convert.ToDecimal(string.IsNullOrEmpty(herd.MilkingCowsPregnant.ToString()) ? "0": herd.MilkingCowsPregnant.ToString()).ToString("N0");
                    txtMCEmpty.Text = Convert.ToDecimal(string.IsNullOrEmpty(herd.MilkingCowsEmpty.ToString()) ? "0" : herd.MilkingCowsEmpty.ToString()).ToString("N0");
                    txtDCPregnent.Text = Convert.ToDecimal(string.IsNullOrEmpty(herd.DryCowsPregnant.ToString()) ? "0" : herd.DryCowsPregnant.ToString()).ToString("N0");
                    txtDCEmpty.Text = Convert.ToDecimal(string.IsNullOrEmpty(herd.DryCowsEmpty.ToString()) ? "0" : herd.DryCowsEmpty.ToString()).ToString("N0");
                    txtYSPregnent.Text = Convert.ToDecimal(string.IsNullOrEmpty(herd.YoungStockPregnant.ToString()) ? "0" : herd.YoungStockPregnant.ToString()).ToString("N0");
                    txtYSEmpty.Text = Convert.ToDecimal(string.IsNullOrEmpty(herd.YoungStockEmpty.ToString()) ? "0" : herd.YoungStockEmpty.ToString()).ToString("N0");
                    // The milk volume and calves-born counts go into the fields named
                    // txtMVPregnent and txtCBPregnent.
                    txtMVPregnent.Text = Convert.ToDecimal(string.IsNullOrEmpty(herd.MonthlyMilkVolume.ToString()) ? "0": herd.MonthlyMilkVolume.ToString() ).ToString("N0");
                    txtCBPregnent.Text = Convert.ToDecimal(string.IsNullOrEmpty(herd.CalvesBorn.ToString()) ? "0": herd.CalvesBorn.ToString() ).ToString("N0");
               }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }

            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        private static int ParseCount(string text)
        {
            // Null text counts as 0. AllowThousands with the current culture reads the "N0" form
            // back, so "1,234" gives 1234. Text that is empty or not a whole number throws
            // FormatException, which the save handler's catch turns into an alert.
            return text == null ? 0 : int.Parse(text, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
        }

        private FarmerHerd GrabData()
        {
            // Both the created and the modified fields get the farmer id, the device type and the
            // current local time, on updates as well as inserts.
            FarmerHerd userRecord = new FarmerHerd()
            {

                CompanyId = GlobalValues.CompanyId,
                Year = GlobalValues.SelectedYear,
                Month = GlobalValues.SelectedMonth,
                FarmerId = GlobalValues.FarmerId,
                DryCowsPregnant = ParseCount(txtDCPregnent.Text),
                DryCowsEmpty = ParseCount(txtDCEmpty.Text),
                MilkingCowsEmpty = ParseCount(txtMCEmpty.Text),
                MilkingCowsPregnant = ParseCount(txtMCPregnent.Text),
                YoungStockEmpty = ParseCount(txtYSEmpty.Text),
                YoungStockPregnant = ParseCount(txtYSPregnent.Text),
                MonthlyMilkVolume = ParseCount(txtMVPregnent.Text),
                CalvesBorn = ParseCount(txtCBPregnent.Text),
                CreatedBy = GlobalValues.FarmerId,
                CreatedDevice = GlobalValues.DeviceType,
                CreatedDateTime = DateTime.Now,
                ModifiedBy = GlobalValues.FarmerId,
                ModifiedDevice = GlobalValues.DeviceType,
                ModifiedDateTime = DateTime.Now


            };
            return userRecord;
        }


        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);

            bool isReachable =
                    await CrossConnectivity.Current.IsRemoteReachable(
                        GlobalValues.BaseTokenUrl, 80, 5000);

            if (CrossConnectivity.Current.IsConnected && isReachable)
            {
                try
                {
                    if (GlobalDataSource.FarmerHerdData != null)
                    {
                        // The cache is replaced with the page's values before the update call, so
                        // it holds them whether or not the update succeeds.
                        GlobalDataSource.FarmerHerdData = GrabData();

                        if (oWebApiCalls.UpdateFarmerHerd(GlobalDataSource.FarmerHerdData))
                        {
                            // ExecSecondaryMetrics runs only after a successful write.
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
                        FarmerHerd oFarmerHerd = GrabData();

                        if (oWebApiCalls.InsertFarmerHerd(oFarmerHerd))
                        {
                            GlobalDataSource.FarmerHerdData = oFarmerHerd;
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
                    // Any exception thrown by parsing or the web calls is shown as an alert with
                    // its message. The loading popup is still removed afterwards.
                    this.ShowMessage("Device says", ex.Message);
                }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }

            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        public async void ShowMessage(string MessageH, string MessagB)
        {
            // The alert has a single "Close" button. Callers do not wait for it to be dismissed,
            // so they carry on while it is open.
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
