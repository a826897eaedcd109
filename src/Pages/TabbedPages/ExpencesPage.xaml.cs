/*
 * A Xamarin Forms page for viewing and saving one farmer's expense record for the year and month
 * held in GlobalValues. Loading and saving both show a loading popup and need the device to be
 * connected and the token URL to be reachable. GlobalDataSource.FarmerExpenseData is the shared
 * cache: GetData fills the nine text fields from it, and btnSave_Clicked updates the record when
 * the cache is set or inserts it when the cache is null. GrabData builds the record sent in both
 * cases, and ExecSecondaryMetrics runs only after a write succeeds.
 */
using System;
using System.Threading.Tasks;
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages.TabbedPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpencesPage : ContentPage
    {
        /// <summary>
        /// One WebApiCalls instance, created with the page, serves both the update and the insert
        /// calls.
        /// </summary>
        private WebApiCalls oWebApiCalls=new WebApiCalls();
        public ExpencesPage()
        {
            InitializeComponent();

        }

        /// <summary>
        /// This runs on every appearance, so the fields are refilled from the cache each time the
        /// tab is shown. The popup is pushed before base.OnAppearing, so it covers the page while
        /// data loads.
        /// </summary>
        protected override async void OnAppearing()
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            base.OnAppearing();
            // Awaited, so the popup stays until the fields are filled.
            await GetData();
            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }
        private async Task GetData()
        {
            // Both checks must pass; if either fails, only a message is shown and the fields keep
            // their current text.
            var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable(
                GlobalValues.BaseTokenUrl);
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected && isReachable)
            {
                var FarmerExpense = GlobalDataSource.FarmerExpenseData;
                // With no cached record the fields are left untouched, and the next save goes down
                // the insert path.
                if (FarmerExpense != null)
                {
                    // Shown as stored, as GrabData later parses this text back.
                    txtElectricity.Text = Convert.ToDecimal(FarmerExpense.Electricity.ToString()).ToString();
                    txtFuel.Text = Convert.ToDecimal(FarmerExpense.Fuel.ToString()).ToString();
                    txtFertilizer.Text = Convert.ToDecimal(FarmerExpense.Fertiliser.ToString()).ToString();
                    txtFarmSupplies.Text = Convert.ToDecimal(FarmerExpense.FarmSupplies.ToString()).ToString();
                    txtAIandBreeding.Text = Convert.ToDecimal(FarmerExpense.AlAndBreeding.ToString()).ToString();
                    txtAnimalHealth.Text = Convert.ToDecimal(FarmerExpense.AnimalHealth.ToString()).ToString();
                    txtMineralsSupplement.Text = Convert.ToDecimal(FarmerExpense.MineralsSupplement.ToString()).ToString();
                    txtRepairsandMaintenance.Text = Convert.ToDecimal(FarmerExpense.RepairsAndMaintenance.ToString()).ToString();
                    txtOther.Text = Convert.ToDecimal(FarmerExpense.OtherExpense.ToString()).ToString();
                }
            }
            else
            {
                // ShowMessage is not awaited, so OnAppearing goes on to remove the popup while the
                // alert is still open.
                ShowMessage("NO Connection", "Please Connect to the Internet");
            }
        }

        private async void btnSave_Clicked(object sender, EventArgs e)        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            var isReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable(
                    GlobalValues.BaseTokenUrl);
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected && isReachable)
            {
                try
                {
                    // A non-null cache selects update. The cache is replaced with the parsed field
                    // values before the call, so it holds them whether or not the update succeeds.
                    if (GlobalDataSource.FarmerExpenseData != null)
                    {
                        GlobalDataSource.FarmerExpenseData = GrabData();
                        if (oWebApiCalls.UpdateFarmerExpense(GlobalDataSource.FarmerExpenseData))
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
                        // The cache is set only once the insert succeeds, so a failed insert is
                        // tried again as an insert.
                        FarmerExpense oFarmerExpense = GrabData();
                        if (oWebApiCalls.InsertFarmerExpense(oFarmerExpense))
                        {
                            GlobalDataSource.FarmerExpenseData = oFarmerExpense;
                            oWebApiCalls.ExecSecondaryMetrics();
                            ShowMessage("Success", "Inserted Successfully!");
                        }
                        else
                        {
                            ShowMessage("Oops!", "Something went wrong!");
                        }
                    }

                }
                catch (Exception er)
                {
                    // Parse errors from GrabData land here as well as failures from the web calls.
                    // For example, an empty field makes Convert.ToDecimal throw a FormatException,
                    // and its message is shown.
                    ShowMessage("Device says", er.Message);
                }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }
            // This is reached after success, failure, a caught exception or a missing connection
            // alike, so the popup is closed in each of those cases.
            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        /// <summary>
        /// The method is async void, so callers cannot await it and their code carries on while the
        /// alert is still displayed.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }

        /// <summary>
        /// Builds a new record from the current field text and GlobalValues. The creation and
        /// modification fields both get the farmer id, the device type and the current time, for
        /// updates as well as inserts. Convert.ToDecimal parses with the current culture and throws
        /// on empty, non-numeric or out-of-range text.
        /// </summary>
        private FarmerExpense GrabData()
        {
            return new FarmerExpense
            {
                CompanyId = GlobalValues.CompanyId,
                Year = GlobalValues.SelectedYear,
                Month = GlobalValues.SelectedMonth,
                FarmerId = GlobalValues.FarmerId,
                AlAndBreeding = Convert.ToDecimal(txtAIandBreeding.Text),
                AnimalHealth = Convert.ToDecimal(txtAnimalHealth.Text),
                Electricity = Convert.ToDecimal(txtElectricity.Text),
                FarmSupplies = Convert.ToDecimal(txtFarmSupplies.Text),
                Fertiliser = Convert.ToDecimal(txtFertilizer.Text),
                Fuel = Convert.ToDecimal(txtFuel.Text),
                MineralsSupplement = Convert.ToDecimal(txtMineralsSupplement.Text),
                RepairsAndMaintenance = Convert.ToDecimal(txtRepairsandMaintenance.Text),
                OtherExpense = Convert.ToDecimal(txtOther.Text),
                CreatedBy = GlobalValues.FarmerId,
                CreatedDevice = GlobalValues.DeviceType,
                CreatedDateTime = DateTime.Now,
                ModifiedBy = GlobalValues.FarmerId,
                ModifiedDevice = GlobalValues.DeviceType,
                ModifiedDateTime = DateTime.Now
            };
        }
    }
}
