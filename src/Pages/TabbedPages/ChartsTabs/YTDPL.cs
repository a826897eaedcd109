/*
 * Shows a single line of year-to-date profit or loss by month, read from a new
 * YTDProfitLossChartModel. The constructor starts Charts once; Charts builds the chart only when
 * the device is online and the token host answers, and otherwise shows an alert. OnAppearing wraps
 * the base call in a loading popup and does not reload the data.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;
using DairyDevelopmentApp.Common;
using Plugin.Connectivity;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class YTDPL : ContentPage
    {
        readonly WebApiCalls oWebApiCalls = new WebApiCalls();

        public YTDPL()
        {
            Charts();
        }

        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage);
            base.OnAppearing();
            await PopupNavigation.RemovePageAsync(loadingPage);
        }

        public async void Charts()
        {
            // This is the same connectivity gate as the other chart tabs: when offline the probe
            // is skipped entirely, and the probe uses port 80 with a 5000 ms timeout.
            if (CrossConnectivity.Current.IsConnected && await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000))
            {
                YTDProfitLossChartModel data = new YTDProfitLossChartModel();

                CategoryAxis primaryAxis = new CategoryAxis()
                {
                    Title = new ChartAxisTitle()
                    {
                        Text = "Month"
                    },
                };

                NumericalAxis secondaryAxis = new NumericalAxis();

                // There is only one series, plotted on the default secondary axis, so the legend
                // toggle can hide the sole line and leave an empty plot.
                LineSeries series1 = new LineSeries()
                {
                    ItemsSource = data.Data1,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = "YTD Profit/Loss",
                    DataMarker = new ChartDataMarker() { ShowLabel = false },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel { Palette = ChartColorPalette.CustomBrushes, CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue } },
                };

                ChartZoomPanBehavior behavior = new ChartZoomPanBehavior()
                {
                    EnableSelectionZooming = true,
                };

                SfChart chart = new SfChart()
                {
                    Title = new ChartTitle()
                    {
                        Text = "YTD Profit/Loss",
                    },
                    PrimaryAxis = primaryAxis,
                    SecondaryAxis = secondaryAxis,
                    Legend = new ChartLegend { ToggleSeriesVisibility = true }
                };

                // Overrides the Month-titled axis from the initializer with an untitled one that
                // labels every second category between ticks.
                chart.PrimaryAxis = new CategoryAxis() { Interval = 2, LabelPlacement = LabelPlacement.BetweenTicks };
                chart.ChartBehaviors.Add(behavior);
                chart.Series.Add(series1);
                Content = new ScrollView { Content = chart };

            }
            else
            {

                // ShowMessage is async void, so Charts returns without waiting for the alert to
                // close.
                ShowMessage("No Connection", "Please Connect to the Internet");
            }
        }

        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
