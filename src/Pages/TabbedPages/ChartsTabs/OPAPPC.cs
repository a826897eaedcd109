/*
 * Draws a combined chart with milk per cow as columns and operating profit per cow as a line on a
 * second, right-hand axis, with months along the bottom. Charts runs from both the constructor and
 * OnAppearing, so each appearance rebuilds the chart from a fresh
 * OpeningProfitAndProductionPerCowChartModel and replaces the page content. In the connected
 * branch, Charts shows its own loading popup and removes it once the chart is in place. Without a
 * connection it shows an alert instead.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;
using DairyDevelopmentApp.Common;
using Plugin.Connectivity;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class OPAPPC : ContentPage
    {
        readonly WebApiCalls oWebApiCalls = new WebApiCalls();

        public OPAPPC()
        {
            Charts();
        }

        /// <summary>
        /// This popup is removed as soon as Charts returns at its first await, not when the chart
        /// is built; Charts manages a separate popup for the build itself.
        /// </summary>
        protected override async void OnAppearing()
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage);
            base.OnAppearing();
            Charts();
            await PopupNavigation.RemovePageAsync(loadingPage);
        }


        public async void Charts()
        {
            // The popup is created up front but pushed only in the connected branch, so the
            // offline path never has a popup to remove.
            LoadingPopupPage loadingPage = new LoadingPopupPage();

            if (CrossConnectivity.Current.IsConnected && await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000))
            {
                await PopupNavigation.PushAsync(loadingPage);
                OpeningProfitAndProductionPerCowChartModel data = new OpeningProfitAndProductionPerCowChartModel();

                CategoryAxis primaryAxis = new CategoryAxis()
                {
                    Title = new ChartAxisTitle()
                    {
                        Text = "Month"
                    },
                };

                NumericalAxis secondaryAxis = new NumericalAxis
                {
                    Title = new ChartAxisTitle()
                    {
                        Text = "Milk Per Cow"
                    },
                };

                // OpposedPosition places this axis on the right; the axis is not added to the
                // chart directly but reaches it through series2.YAxis.
                NumericalAxis yAxis = new NumericalAxis
                {
                    OpposedPosition = true,
                    Title = new ChartAxisTitle()
                    {
                        Text = "Operating Profit Per Cow"
                    }
                };

                ColumnSeries series1 = new ColumnSeries()
                {
                    ItemsSource = data.Data1,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = "Milk Per Cow",
                    DataMarker = new ChartDataMarker() { ShowLabel = false },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel { Palette = ChartColorPalette.CustomBrushes, CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue } },
                };

                // Profit is plotted against yAxis rather than secondaryAxis, so its scale is
                // independent of milk per cow; the Y values are still read from each item's Data1
                // property.
                LineSeries series2 = new LineSeries()
                {
                    ItemsSource = data.Data2,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = "Operating Profit Per Cow",
                    YAxis = yAxis,
                    DataMarker = new ChartDataMarker() { ShowLabel = false },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel { Palette = ChartColorPalette.CustomBrushes, CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed } },
                };


                ChartZoomPanBehavior behavior = new ChartZoomPanBehavior()
                {
                    EnableSelectionZooming = true,
                };

                SfChart chart = new SfChart()
                {
                    Title = new ChartTitle()
                    {
                        Text = "Opening Profit And Production Per Cow",
                    },
                    PrimaryAxis = primaryAxis,
                    SecondaryAxis = secondaryAxis,
                    Legend = new ChartLegend { ToggleSeriesVisibility = true }
                };

                // Replaces the titled primary axis from the initializer, so the final category
                // axis has no title and labels every second month, placed between tick marks.
                chart.PrimaryAxis = new CategoryAxis() { Interval = 2, LabelPlacement = LabelPlacement.BetweenTicks };
                chart.ChartBehaviors.Add(behavior);
                chart.Series.Add(series1);
                chart.Series.Add(series2);
                Content = new ScrollView { Content = chart };
                // This runs only after the chart has replaced Content, so the popup covers the
                // whole build.
                await PopupNavigation.RemovePageAsync(loadingPage);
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
