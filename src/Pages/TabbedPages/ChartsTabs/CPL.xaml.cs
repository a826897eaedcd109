/*
 * Draws a cumulative profit/loss line chart built entirely in code and sets it as the page content
 * once a connectivity check passes. The constructor starts ChartsAsync without awaiting it, so the
 * page first shows no content and the chart appears when the check and setup finish. If the check
 * fails, an alert is shown and the page stays empty.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DairyDevelopmentApp.Common;
using Newtonsoft.Json;
using Plugin.Connectivity;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    /// <summary>
    /// Report page that charts cumulative profit or loss as one line series, built in code and only
    /// once the server answers.
    /// </summary>
    public class CPL : ContentPage
    {
        #region Global Variables
        WebApiCalls oWebApiCalls = new WebApiCalls();
        #endregion

        #region Constructor
        public CPL()
        {
            // ChartsAsync is async void, so the constructor returns before the connectivity check
            // completes.
            ChartsAsync();
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// The popup brackets only base.OnAppearing, so it flashes briefly and does not cover the
        /// chart load started from the constructor.
        /// </summary>
        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage);
            base.OnAppearing();
            await PopupNavigation.RemovePageAsync(loadingPage);
        }

        #endregion

        #region Charts
        public async void ChartsAsync()
        {
            // Probes the token host on port 80 with a 5000 ms timeout; the chart is built only
            // when this probe and IsConnected are both true.
            bool internetAccess = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && internetAccess != false)
            {

                CumulativeProfitLossChartModel data = new CumulativeProfitLossChartModel();
                CategoryAxis xAxis = new CategoryAxis
                {

                    Title =
                    {
                        Text = "Month",
                    },

                };
                NumericalAxis yAxis = new NumericalAxis();
                // Items in data.Data1 need Month and Data1 properties for these binding paths; the
                // one custom brush draws the whole line in ChartBlue.
                LineSeries LineSeries = new LineSeries()
                {
                    ItemsSource = data.Data1,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = "Cumulative Profit / Loss",
                    DataMarker = new ChartDataMarker()
                    {
                        ShowLabel = false
                    },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel()
                    {
                        Palette = ChartColorPalette.Custom,
                        CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue }

                    }
                };




                ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior();
                zoomPanBehavior.EnableSelectionZooming = true;
                SfChart chart = new SfChart();
                chart.Title.Text = "Cumulative Profit/Loss";
                chart.PrimaryAxis = xAxis;
                chart.SecondaryAxis = yAxis;
                chart.Legend = new ChartLegend();
                chart.Legend.ToggleSeriesVisibility = true;
                // The last assignment wins, so the chart uses this untitled axis rather than
                // xAxis; Interval 2 labels every second month, e.g. Jan, Mar and May for Jan to
                // Jun.
                chart.PrimaryAxis = new CategoryAxis()
                {
                    Interval = 2,
                    LabelPlacement = LabelPlacement.BetweenTicks
                };

                chart.ChartBehaviors.Add(zoomPanBehavior);
                chart.Series.Add(LineSeries);
                chart.GetStream();
                chart.SaveAsImage("Monthly Profit.jpg");

                // Assigned after the await, replacing the empty page with the chart inside a
                // scroll view.
                Content = new ScrollView()
                {
                    Content = chart
                };
 
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }
        }
        #endregion

        /// <summary>
        /// Fire-and-forget alert with a single Close button; callers cannot await it.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await this.DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
