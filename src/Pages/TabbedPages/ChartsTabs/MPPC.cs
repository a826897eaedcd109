/*
 * Builds a two-line chart comparing milk production per cow for the selected year against the year
 * before, and shows it as the page content. The constructor starts Charts. Charts checks
 * connectivity, reads both series from a new MilkProcutionPerCowChartModel, and wires axes,
 * behaviors and series into an SfChart. Without a connection it shows an alert instead. Because
 * Charts is async void, the constructor returns at its first await, and the chart appears only
 * once the reachability check completes.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;
using DairyDevelopmentApp.Common;
using Plugin.Connectivity;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class MPPC : ContentPage
    {
        readonly WebApiCalls oWebApiCalls = new WebApiCalls();

        public MPPC()
        {
            Charts();
        }

        /// <summary>
        /// Shows a loading popup around the base appearing logic but does not rebuild the chart, so
        /// data loaded in the constructor stays in place on later visits.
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
            // The && short-circuits, so the reachability probe (port 80, five-second timeout) runs
            // only when the device reports a network; if either check fails, control goes to the
            // alert branch.
            if (CrossConnectivity.Current.IsConnected && await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000))
            {
                MilkProcutionPerCowChartModel data = new MilkProcutionPerCowChartModel();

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
                    ColorModel = new ChartColorModel { Palette = ChartColorPalette.CustomBrushes, CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed } },
                };

                // With SelectedYear = N, series1 is labelled N and series2 is labelled N - 1,
                // which is how the legend tells the two years apart.
                int PrevYear = (GlobalValues.SelectedYear - 1);

                // YBindingPath names Data1 here as well, so each item in data.Data2 is read
                // through a property called Data1.
                LineSeries series2 = new LineSeries()
                {
                    ItemsSource = data.Data2,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = (PrevYear).ToString(),

                    DataMarker = new ChartDataMarker() { ShowLabel = false },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel { Palette = ChartColorPalette.CustomBrushes, CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple } },
                };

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
                        Text = "Milk Production Per Cow",
                    },
                    PrimaryAxis = primaryAxis,
                    SecondaryAxis = secondaryAxis,
                    Legend = new ChartLegend { ToggleSeriesVisibility = true }

                };

                // Zoom and trackball are separate behaviors; selection zooming lets the user drag
                // a rectangle to zoom into part of the plot.
                chart.ChartBehaviors.Add(behavior);
                chart.ChartBehaviors.Add(trackballBehavior);

                chart.Series.Add(series1);
                chart.Series.Add(series2);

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
