/*
 * Builds a tab page with a column chart that compares monthly milk production per cow for the
 * selected year and the two years before it, drawn in green, red and purple. The constructor
 * starts Charts without awaiting it. Charts checks that the device is online and that the token
 * server answers, creates the chart model behind a loading popup, and sets the page content to a
 * scrollable chart. If the check fails, only an alert is shown and the page keeps no content.
 * OnAppearing briefly shows the same kind of popup each time the tab appears, separately from
 * Charts.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using DairyDevelopmentApp.Common;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class MMP : ContentPage
    {
        WebApiCalls oWebApiCalls = new WebApiCalls();

        /// <summary>
        /// Charts is async void, so the constructor returns before the connectivity check ends, and
        /// the chart appears later.
        /// </summary>
        public MMP()
        {
            Charts();
        }

        /// <summary>
        /// The popup is pushed and removed around base.OnAppearing with no work in between, so it
        /// shows only briefly on each appearance.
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

            LoadingPopupPage LoadingPage = new LoadingPopupPage();


            // Both checks are needed, because IsConnected alone can be true on a network that
            // cannot reach the server; the probe waits at most 5000 ms on port 80.
            bool IsReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, port: 80, msTimeout: 5000);

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected && IsReachable != false)
            {
                // The popup covers only the construction of the model object and is removed before
                // the series are built.
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(LoadingPage, true);

                MonthlyMilkProductionChartModel oData = new MonthlyMilkProductionChartModel();

                await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(LoadingPage);


                CategoryAxis PrimaryAxis = new CategoryAxis();
                PrimaryAxis.Title.Text = "Month";

                NumericalAxis SecondaryAxis = new NumericalAxis();

                ColumnSeries series = new ColumnSeries();
                // Every property of each series is set between SuspendNotification and
                // ResumeNotification, and all three series keep this pairing.
                series.SuspendNotification();
                // Each series reads a different collection of the model but binds the same
                // property names: Month for the category axis and Data1 for the value. All three
                // collections must therefore hold items that have those properties.
                series.ItemsSource = oData.Data1;
                series.XBindingPath = "Month";
                series.YBindingPath = "Data1";
                // Legend labels come from GlobalValues.SelectedYear; with 2020 selected, the three
                // series read 2020, 2019 and 2018.
                series.Label = GlobalValues.SelectedYear.ToString();
                series.DataMarker = new ChartDataMarker();
                series.DataMarker.ShowLabel = false;
                series.EnableTooltip = true;
                series.EnableAnimation = true;
                series.ColorModel = new ChartColorModel() { Palette = ChartColorPalette.Custom, CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen } };
                series.ResumeNotification();


                int SelectedYearMinusOne = GlobalValues.SelectedYear - 1;
                ColumnSeries seriesone = new ColumnSeries();
                seriesone.SuspendNotification();
                seriesone.ItemsSource = oData.Data2;
                seriesone.XBindingPath = "Month";
                seriesone.YBindingPath = "Data1";
                seriesone.Label = SelectedYearMinusOne.ToString();
                seriesone.DataMarker = new ChartDataMarker();
                seriesone.DataMarker.ShowLabel = false;
                seriesone.EnableTooltip = true;
                seriesone.EnableAnimation = true;
                seriesone.ColorModel = new ChartColorModel() { Palette = ChartColorPalette.Custom, CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed } };
                seriesone.ResumeNotification();

                int SelectedYearMinusTwo = SelectedYearMinusOne - 1;
                ColumnSeries seriestwo = new ColumnSeries();
                seriestwo.SuspendNotification();
                seriestwo.ItemsSource = oData.Data3;
                seriestwo.XBindingPath = "Month";
                seriestwo.YBindingPath = "Data1";
                seriestwo.Label = SelectedYearMinusTwo.ToString();
                seriestwo.DataMarker = new ChartDataMarker();
                seriestwo.DataMarker.ShowLabel = false;
                seriestwo.EnableTooltip = true;
                seriestwo.EnableAnimation = true;
                seriestwo.ColorModel = new ChartColorModel() { Palette = ChartColorPalette.Custom, CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple } };
                seriestwo.ResumeNotification();




                ChartZoomPanBehavior ZoomingBehavior = new ChartZoomPanBehavior();
                ZoomingBehavior.EnableSelectionZooming = true;

                // ToggleSeriesVisibility lets a tap on a legend item hide or show that year's
                // series.
                SfChart Chart = new SfChart()
                {
                    Title = new ChartTitle() { Text = "Milk Production Per Cow" },
                    PrimaryAxis = PrimaryAxis,
                    SecondaryAxis = SecondaryAxis,
                    Legend = new ChartLegend() { ToggleSeriesVisibility = true }
                };

                Chart.ChartBehaviors.Add(ZoomingBehavior);
                // Series are added newest year first, which sets their order in the legend.
                Chart.Series.Add(series);
                Chart.Series.Add(seriesone);
                Chart.Series.Add(seriestwo);

                // Setting Content replaces the page's content; until this line the page is empty.
                Content = new ScrollView() { Content = Chart };

            }

            else
            {
                // ShowMessage is not awaited, so Charts returns while the alert is still open.
                ShowMessage("No Connection", "Please Connect to the Internet");

            }
        }

        /// <summary>
        /// Shows an alert with a single Close button; the async void signature lets callers fire it
        /// without awaiting.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }

    }
}
