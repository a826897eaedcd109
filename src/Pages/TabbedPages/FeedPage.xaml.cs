/*
 * Loads the farmer's feed record for the selected period from a shared in-memory holder into
 * seventeen entry fields, and writes the edited values back through the web API. Each time the
 * page appears it shows a loading popup, checks connectivity and fills the fields from
 * GlobalDataSource.FarmerFeedData when one exists. Saving parses every field with GrabData. It
 * then updates when a shared record exists and inserts otherwise, and after a successful call it
 * runs the secondary metrics step. Both paths need the device to be connected and the token host
 * reachable, and each reports its outcome with an alert.
 */
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages.TabbedPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedPage : ContentPage
    {
        /// <summary>
        /// One API helper per page instance, used for the insert, update and metrics calls in
        /// btnSave_Clicked.
        /// </summary>
        WebApiCalls oWebApiCalls = new WebApiCalls();
        public FeedPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The popup is pushed before anything else so that it covers the wait for the reachability
        /// probe and the filling of the fields.
        /// </summary>
        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);

            base.OnAppearing();
            // GetData is awaited, so the loading popup stays until the fields are filled.
            await GetData();
            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        private async Task GetData()
        {
            // Probes the token host on port 80 with a 5000 ms timeout. The page goes on only when
            // this probe and the general connection flag are both true, so a connected device that
            // cannot reach the host still gets the no-connection alert.
            bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && isReachable)
            {
                FarmerFeed farmerFeed = GlobalDataSource.FarmerFeedData;

                // With no shared record the entries keep whatever text they already hold, and a
                // later save takes the insert path.
                if (farmerFeed != null)
                {
                    // Shown as stored, so a reload keeps the stored precision.
                    txtConcentrateM.Text = Convert.ToDecimal(farmerFeed.ConcentrateMilking).ToString();
                    txtConcentrateD.Text = Convert.ToDecimal(farmerFeed.ConcentrateDry).ToString();
                    txtConcentrateY.Text = Convert.ToDecimal(farmerFeed.ConcentrateYoung).ToString();
                    txtConcentrateS.Text = Convert.ToDecimal(farmerFeed.ConcentrateCost).ToString();
                    txtByProductM.Text = Convert.ToDecimal(farmerFeed.ByProductMilking).ToString();
                    txtByProductD.Text = Convert.ToDecimal(farmerFeed.ByProductDry).ToString();
                    txtByProductY.Text = Convert.ToDecimal(farmerFeed.ByProductYoung).ToString();
                    txtByProductS.Text = Convert.ToDecimal(farmerFeed.ByProductCost).ToString();
                    txtFodderHQM.Text = Convert.ToDecimal(farmerFeed.FodderHighQMilking).ToString();
                    txtFodderHQD.Text = Convert.ToDecimal(farmerFeed.FodderHighQDry).ToString();
                    txtFodderHQY.Text = Convert.ToDecimal(farmerFeed.FodderHighQYoung).ToString();
                    txtFodderLQM.Text = Convert.ToDecimal(farmerFeed.FodderLowQMilking).ToString();
                    txtFodderLQD.Text = Convert.ToDecimal(farmerFeed.FodderLowQDry).ToString();
                    txtFodderLQY.Text = Convert.ToDecimal(farmerFeed.FodderLowQYoung).ToString();
                    txtConservedFoddM.Text = Convert.ToDecimal(farmerFeed.ConservedFodderMilking).ToString();
                    txtConservedFoddD.Text = Convert.ToDecimal(farmerFeed.ConservedFodderDry).ToString();
                    txtConservedFoddY.Text = Convert.ToDecimal(farmerFeed.ConservedFodderYoung).ToString();
                }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }
        }

        /// <summary>
        /// The popup stays up across the probe and the API call. Every branch, including the catch,
        /// falls through to the removal at the end, so the popup is dismissed in each handled
        /// outcome.
        /// </summary>
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage, true);
            bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && isReachable)
            {
                // GrabData throws a FormatException when an entry holds text that is not a number,
                // such as "abc". The catch shows that exception's message and no API call is made.
                // In the update branch the shared record is then left unchanged, because the
                // assignment never completes.
                try
                {
                    if (GlobalDataSource.FarmerFeedData != null)
                    {
                        // The shared record is replaced before the server call, so after a failed
                        // update it still holds the new form values.
                        GlobalDataSource.FarmerFeedData = GrabData();
                        if (oWebApiCalls.UpdateFarmerFeed(GlobalDataSource.FarmerFeedData))
                        {
                            // Runs only after the server accepts the update, matching the insert
                            // branch.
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
                        // Unlike the update branch, this branch puts the record into the shared
                        // holder only after the server accepts it. A failed insert therefore
                        // leaves FarmerFeedData null, and the next save tries an insert again.
                        FarmerFeed oFarmerFeed = GrabData();
                        if (oWebApiCalls.InsertFarmerFeed(oFarmerFeed))
                        {
                            GlobalDataSource.FarmerFeedData = oFarmerFeed;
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
                    ShowMessage("Device says", ex.Message);
                }
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }

            // ShowMessage is not awaited above, so the popup removal starts while the alert may
            // still be open.
            await PopupNavigation.RemovePageAsync(loadingPage, true);
        }

        /// <summary>
        /// Builds a new record from the global company, year, month and farmer ids plus every entry
        /// parsed as a decimal with the current culture. The Created and Modified fields both get
        /// the farmer id, device type and local time, so an update sends creation values equal to
        /// the modification values.
        /// </summary>
        private FarmerFeed GrabData()
        {
            return new FarmerFeed
            {
                CompanyId = GlobalValues.CompanyId,
                Year = GlobalValues.SelectedYear,
                Month = GlobalValues.SelectedMonth,
                FarmerId = GlobalValues.FarmerId,
                ConcentrateMilking = Convert.ToDecimal(txtConcentrateM.Text),
                ConcentrateDry = Convert.ToDecimal(txtConcentrateD.Text),
                ConcentrateYoung = Convert.ToDecimal(txtConcentrateY.Text),
                ConcentrateCost = Convert.ToDecimal(txtConcentrateS.Text),
                ByProductMilking = Convert.ToDecimal(txtByProductM.Text),
                ByProductDry = Convert.ToDecimal(txtByProductD.Text),
                ByProductYoung = Convert.ToDecimal(txtByProductY.Text),
                ByProductCost = Convert.ToDecimal(txtByProductS.Text),
                FodderHighQMilking = Convert.ToDecimal(txtFodderHQM.Text),
                FodderHighQDry = Convert.ToDecimal(txtFodderHQD.Text),
                FodderHighQYoung = Convert.ToDecimal(txtFodderHQY.Text),
                FodderLowQMilking = Convert.ToDecimal(txtFodderLQM.Text),
                FodderLowQDry = Convert.ToDecimal(txtFodderLQD.Text),
                FodderLowQYoung = Convert.ToDecimal(txtFodderLQY.Text),
                ConservedFodderMilking = Convert.ToDecimal(txtConservedFoddM.Text),
                ConservedFodderDry = Convert.ToDecimal(txtConservedFoddD.Text),
                ConservedFodderYoung = Convert.ToDecimal(txtConservedFoddY.Text),
                CreatedBy = GlobalValues.FarmerId,
                CreatedDevice = GlobalValues.DeviceType,
                CreatedDateTime = DateTime.Now,
                ModifiedBy = GlobalValues.FarmerId,
                ModifiedDevice = GlobalValues.DeviceType,
                ModifiedDateTime = DateTime.Now
            };
        }

        /// <summary>
        /// Shows an alert with a single Close button. Because it is async void, callers cannot
        /// await it and carry on as soon as the alert is requested.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
