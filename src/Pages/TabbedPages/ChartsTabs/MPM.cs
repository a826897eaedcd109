/*
 * Builds a tab page with a single red line chart of monthly profit margin. The constructor starts
 * Charts without awaiting it. Charts checks for a network connection and a reachable token server,
 * then creates the margin model behind a loading popup, adds one line series and a zoom behavior,
 * and sets the page content to a scrollable chart. If the check fails, only an alert is shown.
 * OnAppearing separately shows a popup that is removed right after base.OnAppearing.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using DairyDevelopmentApp.Common;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class MPM : ContentPage
    {
        WebApiCalls oWebApiCalls = new WebApiCalls();

        /// <summary>
        /// Charts is async void, so the constructor returns before the connectivity check and chart
        /// building finish.
        /// </summary>
        public MPM()
        {
            Charts();
        }

        /// <summary>
        /// No work runs between push and remove, so this popup only flashes on each appearance.
        /// </summary>
        protected async override void OnAppearing()
        {
            LoadingPopupPage LoadingPage = new LoadingPopupPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(LoadingPage, true);

            base.OnAppearing();


            await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(LoadingPage);

           
        }




        public async void Charts()
        {

            // The popup is created before the connectivity check but pushed only on the connected
            // path.
            LoadingPopupPage LoadingPage = new LoadingPopupPage();


            // Both a connection and an answer from the token server on port 80 within 5000 ms are
            // required.
            bool IsReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, port: 80, msTimeout: 5000);

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected && IsReachable != false)
            {
                // The popup covers only the construction of the model and is removed before the
                // series is built.
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(LoadingPage, true);

                MonthlyProfitMargin MonthlyData = new MonthlyProfitMargin();


                await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(LoadingPage);

                CategoryAxis primaryAxis = new CategoryAxis();
                primaryAxis.Title.Text = "Month";

                NumericalAxis secondaryAxis = new NumericalAxis();

                var secondaryAxisVertical = new NumericalAxis()
                {
                    OpposedPosition = true,
                };


                LineSeries seriesone = new LineSeries();
                // Items in Data1 must expose Month and Data1, the property names bound below.
                seriesone.ItemsSource = MonthlyData.Data1;
                seriesone.XBindingPath = "Month";
                seriesone.YBindingPath = "Data1";
                seriesone.Label = "Monthly Profit Margin";
                seriesone.DataMarker = new ChartDataMarker();
                seriesone.DataMarker.ShowLabel = false;
                seriesone.EnableTooltip = true;
                seriesone.EnableAnimation = true;
                seriesone.ColorModel = new ChartColorModel() { Palette = ChartColorPalette.Custom, CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed } };


                ChartZoomPanBehavior ZoomingBehavior = new ChartZoomPanBehavior();
                ZoomingBehavior.EnableSelectionZooming = true;

                SfChart Chart = new SfChart()
                {
                    Title = new ChartTitle() { Text = "Monthly Profit Margin" },
                    PrimaryAxis = primaryAxis,
                    SecondaryAxis = secondaryAxis,
                    Legend = new ChartLegend() { ToggleSeriesVisibility = true }
                };

                // This axis replaces the Month-titled axis from the initializer. Labels sit
                // between ticks, and Interval 2 labels every second category, for example six of
                // twelve months.
                Chart.PrimaryAxis = new CategoryAxis()
                {
                    LabelPlacement = LabelPlacement.BetweenTicks,
                    Interval = 2,
                };

                Chart.ChartBehaviors.Add(ZoomingBehavior);
                Chart.Series.Add(seriesone);


                // Until this line the page is empty; this is the only place content is set.
                Content = new ScrollView() { Content = Chart };

            }

            else
            {
                // Not awaited, so Charts returns while the alert is showing.
                ShowMessage("No Connection", "Please Connect to the Internet");

            }
        }

        /// <summary>
        /// Shows a one-button alert titled MessageH with body MessagB; callers do not wait for it.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
