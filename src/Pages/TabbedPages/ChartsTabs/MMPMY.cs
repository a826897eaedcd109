/*
 * Builds a tab page with a line chart of monthly milk production for the selected year and the two
 * years before it, drawn in green, red and purple. The constructor starts Charts without awaiting
 * it. Charts checks for a network connection and a reachable token server, then builds the model,
 * three line series, a trackball and a zoom behavior, and sets the page content to a scrollable
 * chart. Unlike the column chart tab, it shows no loading popup while the model is created. If the
 * check fails, only an alert appears and the page keeps no content.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using DairyDevelopmentApp.Common;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class MMPMY : ContentPage
    {
        WebApiCalls oWebApiCalls = new WebApiCalls();

        /// <summary>
        /// Charts is async void, so the page is constructed before the chart exists, and the
        /// content is filled in later.
        /// </summary>
        public MMPMY()
        {



            Charts();
        }

        /// <summary>
        /// The popup goes up and comes down around base.OnAppearing alone, so it appears only for a
        /// moment each time the tab is shown.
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



            // A connection alone is not enough; the token server must also answer on port 80
            // within 5000 ms.
            bool IsReachable = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, port: 80, msTimeout: 5000);

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected && IsReachable != false)
            {
                // The model is created here with no loading popup around it.
                MonthlyMilkProductionMultipleYearsChartModel oData = new MonthlyMilkProductionMultipleYearsChartModel();


                CategoryAxis PrimaryAxis = new CategoryAxis();
                PrimaryAxis.Title.Text = "Month";

                NumericalAxis SecondaryAxis = new NumericalAxis();

                LineSeries series = new LineSeries();
                series.SuspendNotification();
                // Items in Data1, Data2 and Data3 must each expose Month and Data1, the property
                // names that all three series bind to.
                series.ItemsSource = oData.Data1;
                series.XBindingPath = "Month";
                series.YBindingPath = "Data1";
                series.Label = GlobalValues.SelectedYear.ToString();
                series.DataMarker = new ChartDataMarker();
                series.DataMarker.ShowLabel = false;
                series.EnableTooltip = true;
                series.EnableAnimation = true;
                series.ColorModel = new ChartColorModel() { Palette = ChartColorPalette.Custom, CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen } };
                series.ResumeNotification();


                // With SelectedYear 2021, this is 2020, and the next series is labeled 2019.
                int SelectedYearMinusOne = GlobalValues.SelectedYear - 1;
                LineSeries seriesone = new LineSeries();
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
                LineSeries seriestwo = new LineSeries();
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

                // The trackball draws a vertical line with labels for the series at the touched
                // month, in addition to the per-point tooltips enabled on each series.
                ChartTrackballBehavior tooltip = new ChartTrackballBehavior();
                tooltip.ShowLabel = true;
                tooltip.ShowLine = true;

                ChartZoomPanBehavior ZoomingBehavior = new ChartZoomPanBehavior();
                ZoomingBehavior.EnableSelectionZooming = true;

                SfChart Chart = new SfChart()
                {
                    Title = new ChartTitle() { Text = "Monthly Milk Production" },
                    PrimaryAxis = PrimaryAxis,
                    SecondaryAxis = SecondaryAxis,
                    Legend = new ChartLegend() { ToggleSeriesVisibility = true }
                };

                // Drag-selecting a region zooms into it; both behaviors belong to this one chart.
                Chart.ChartBehaviors.Add(ZoomingBehavior);
                Chart.ChartBehaviors.Add(tooltip);
                // Series are added newest year first, which is their order in the legend.
                Chart.Series.Add(series);
                Chart.Series.Add(seriesone);
                Chart.Series.Add(seriestwo);

                // Replacing Content swaps the empty page for the chart; this happens only on the
                // connected path.
                Content = new ScrollView() { Content = Chart };

            }

            else
            {
                // Not awaited, so Charts finishes while the alert is still on screen.
                ShowMessage("No Connection", "Please Connect to the Internet");

            }
        }

        /// <summary>
        /// Shows a one-button alert titled MessageH with body MessagB; callers do not wait for it
        /// to close.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }

    }
}
