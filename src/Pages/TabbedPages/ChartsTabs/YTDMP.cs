/*
 * Plots year-to-date milk production for the selected year and the two years before it, as three
 * coloured lines sharing one month axis. The constructor starts Charts once. Charts checks
 * connectivity, loads all three series from a new YTDMilkProductionChartModel, and sets a
 * scrollable SfChart with zoom, trackball and a legend as the page content. OnAppearing only shows
 * and removes a loading popup, so the chart is not rebuilt on later visits. When offline, an alert
 * is shown instead.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;
using DairyDevelopmentApp.Common;
using Plugin.Connectivity;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class YTDMP : ContentPage
    {
        readonly WebApiCalls oWebApiCalls = new WebApiCalls();

        public YTDMP()
        {
            Charts();
        }

        /// <summary>
        /// The popup is pushed and removed within this call, and no chart work happens between the
        /// two awaits.
        /// </summary>
        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage);
            base.OnAppearing();
            await PopupNavigation.RemovePageAsync(loadingPage);
        }

        public async void Charts()
        {

            // When the device is offline, IsRemoteReachable is never called; if the probe to
            // GlobalValues.BaseTokenUrl on port 80 fails within five seconds, control also goes to
            // the alert.
            if (CrossConnectivity.Current.IsConnected && await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000))
            {
                YTDMilkProductionChartModel data = new YTDMilkProductionChartModel();

                CategoryAxis primaryAxis = new CategoryAxis()
                {
                    Title = new ChartAxisTitle()
                    {
                        Text = "Month"
                    },
                };

                NumericalAxis secondaryAxis = new NumericalAxis();

                LineSeries series1 = new LineSeries()
                {
                    ItemsSource = data.Data1,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = (GlobalValues.SelectedYear).ToString(),

                    DataMarker = new ChartDataMarker() { ShowLabel = false },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel { Palette = ChartColorPalette.CustomBrushes, CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen } },
                };

                // Year labels count back from SelectedYear: with SelectedYear = N, the legend
                // reads N, N - 1 and N - 2 for Data1, Data2 and Data3, in that order.
                int PreviousYear = (GlobalValues.SelectedYear - 1);

                // Every series binds Y to the Data1 property of its items, whichever collection it
                // reads from.
                LineSeries series2 = new LineSeries()
                {
                    ItemsSource = data.Data2,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = (PreviousYear).ToString(),

                    DataMarker = new ChartDataMarker() { ShowLabel = false },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel { Palette = ChartColorPalette.CustomBrushes, CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed } },
                };

                int PreviousYear2 = (PreviousYear - 1);

                LineSeries series3 = new LineSeries()
                {
                    ItemsSource = data.Data3,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = (PreviousYear2).ToString(),

                    DataMarker = new ChartDataMarker() { ShowLabel = false },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel { Palette = ChartColorPalette.CustomBrushes, CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple } },
                };

                // The trackball draws a vertical line with labels for each visible series at the
                // touched point, so the three years can be compared at one month.
                ChartTrackballBehavior trackballBehavior = new ChartTrackballBehavior()
                {
                    ShowLabel = true,
                    ShowLine = true
                };

                ChartZoomPanBehavior behavior = new ChartZoomPanBehavior()
                {
                    EnableSelectionZooming = true,
                };

                SfChart chart = new SfChart()
                {
                    Title = new ChartTitle()
                    {
                        Text = "YTD Milk Production"
                    },

                    PrimaryAxis = primaryAxis,
                    SecondaryAxis = secondaryAxis,
                    Legend = new ChartLegend { ToggleSeriesVisibility = true }

                };

                // Series are added in year order N, N - 1, N - 2 after both behaviors are
                // attached.
                chart.ChartBehaviors.Add(behavior);
                chart.ChartBehaviors.Add(trackballBehavior);

                chart.Series.Add(series1);
                chart.Series.Add(series2);
                chart.Series.Add(series3);

                // Wrapping the chart in a ScrollView replaces whatever content the page had
                // before.
                Content = new ScrollView { Content = chart };
            }
            else
            {

                ShowMessage("No Connection", "Please Connect to the Internet");
            }
        }

        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
