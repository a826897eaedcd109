/*
 * Builds a tab page with a single blue column chart of monthly profit or loss. The constructor
 * starts Charts without awaiting it. Charts checks for a network connection and a reachable token
 * server, builds the profit model and one column series, and sets the page content to a scrollable
 * chart; if the check fails, it shows an alert instead. OnAppearing shows a loading popup and
 * removes it right after base.OnAppearing.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using DairyDevelopmentApp.Common;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class MPL : ContentPage
    {
        WebApiCalls oWebApiCalls = new WebApiCalls();

        /// <summary>
        /// Charts runs without being awaited, so the chart is attached after construction returns.
        /// </summary>
        public MPL()
        {
            Charts();
        }

        protected async override void OnAppearing()
        {
            LoadingPopupPage LoadingPage = new LoadingPopupPage();
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(LoadingPage, true);

            base.OnAppearing();


            await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(LoadingPage);


        }


        public async void Charts()
        {



            // The token server must answer on port 80 within 5000 ms, in addition to the device
            // reporting a connection.
            bool IsReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, port: 80, msTimeout: 5000);

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected && IsReachable != false)
            {
                MonthlyProfitChartModel MonthlyData = new MonthlyProfitChartModel();



                CategoryAxis primaryAxis = new CategoryAxis();
                primaryAxis.Title.Text = "Month";

                NumericalAxis secondaryAxis = new NumericalAxis();

                var secondaryAxisVertical = new NumericalAxis()
                {
                    OpposedPosition = true,
                };


                ColumnSeries seriesone = new ColumnSeries();
                // Items in Data1 must expose Month and Data1, the names the series binds to.
                seriesone.ItemsSource = MonthlyData.Data1;
                seriesone.XBindingPath = "Month";
                seriesone.YBindingPath = "Data1";
                seriesone.Label = "Monthly Profit / Loss";
                seriesone.DataMarker = new ChartDataMarker();
                seriesone.DataMarker.ShowLabel = false;
                seriesone.EnableTooltip = true;
                seriesone.EnableAnimation = true;
                seriesone.ColorModel = new ChartColorModel() { Palette = ChartColorPalette.Custom, CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue } };


                ChartZoomPanBehavior ZoomingBehavior = new ChartZoomPanBehavior();
                ZoomingBehavior.EnableSelectionZooming = true;

                SfChart Chart = new SfChart()
                {
                    Title = new ChartTitle() { Text = "Monthly Profit" },
                    PrimaryAxis = primaryAxis,
                    SecondaryAxis = secondaryAxis,
                    Legend = new ChartLegend() { ToggleSeriesVisibility = true }

                };

                // Assigned after the initializer, this axis replaces the one titled Month, so that
                // title does not reach the chart. Labels sit between ticks, and Interval 2 labels
                // every second category: six labels for twelve months.
                Chart.PrimaryAxis = new CategoryAxis()
                {
                    LabelPlacement = LabelPlacement.BetweenTicks,
                    Interval = 2,
                };

                Chart.ChartBehaviors.Add(ZoomingBehavior);
                // This is the only series, so toggling it in the legend empties the plot.
                Chart.Series.Add(seriesone);



                // The page has no content until this assignment.
                Content = new ScrollView() { Content = Chart };

            }

            else
            {
                // Not awaited; Charts returns while the alert is open.
                ShowMessage("No Connection", "Please Connect to the Internet");

            }
        }

        /// <summary>
        /// Shows a one-button alert; the async void signature lets callers fire it without waiting.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
