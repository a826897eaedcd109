/*
 * Plots monthly operating profit per cow as columns against total dry matter intake as a line,
 * both built in code after a connectivity check. The constructor starts Charts without awaiting
 * it. Charts shows a loading popup only while the FeedToMilkers100FodderAndProfit model is
 * constructed, then builds the axes and series and sets the page content. The columns use the left
 * value axis and the line uses a second axis on the right edge. Without a connection an alert is
 * shown and the page stays empty.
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
    public class FMFP : ContentPage
    {
        #region Global Variables
        WebApiCalls oWebApiCalls = new WebApiCalls();
        #endregion

        #region Constructor
        public FMFP()
        {
            // Charts is async void, so this returns before the chart exists.
            Charts();
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Separate from the popup in Charts; this one brackets only base.OnAppearing.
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
        public async void Charts()
        {
            // Created before the check but pushed only on the connected path, so no popup appears
            // offline.
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            bool internetAccess = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && internetAccess != false)
            {
                // The popup covers only the model's construction and is gone before the axes and
                // series are built.
                await PopupNavigation.PushAsync(loadingPage);
                FeedToMilkers100FodderAndProfit data = new FeedToMilkers100FodderAndProfit();
                await PopupNavigation.RemovePageAsync(loadingPage);
                CategoryAxis xAxis = new CategoryAxis
                {

                    Title =
                    {
                        Text = "Month",
                    },

                };
                NumericalAxis yAxis = new NumericalAxis
                {
                    Title =
                    {
                       Text = "Opening Profit Per Milking Cow",
                    },
                };
                // OpposedPosition draws this axis on the right; only LineSeries1 is tied to it
                // through YAxis.
                NumericalAxis yAxis1 = new NumericalAxis
                {
                    OpposedPosition = true,
                    Title =
                    {
                        Text = "Production Total DMI To Milking Cow",
                    },

                };
                // Despite its name this is a column series; with no YAxis of its own it scales
                // against chart.SecondaryAxis, which is yAxis.
                ColumnSeries LineSeries = new ColumnSeries()
                {
                    ItemsSource = data.Data1,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = "Operating Profit Per Cow",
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
                // Reads data.Data2 yet binds Y to Data1, so Data2's items must expose both Month
                // and Data1.
                LineSeries LineSeries1 = new LineSeries()
                {
                    ItemsSource = data.Data2,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = "Production Total DMI To Milking Cow",

                    DataMarker = new ChartDataMarker()
                    {
                        ShowLabel = false
                    },
                    EnableTooltip = true,
                    YAxis = yAxis1,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel()
                    {
                        Palette = ChartColorPalette.Custom,
                        CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed }

                    }
                };
                ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior();
                // Lets the user drag a rectangle to zoom into part of the chart.
                zoomPanBehavior.EnableSelectionZooming = true;
                
                SfChart chart = new SfChart();
                chart.Title.Text = "Feed to Milkers, % Fodder and Profit";
                chart.PrimaryAxis = xAxis;
                chart.SecondaryAxis = yAxis;
                chart.ChartBehaviors.Add(zoomPanBehavior);
                chart.Legend = new ChartLegend();
                // Tapping a legend entry hides or shows that series.
                chart.Legend.ToggleSeriesVisibility = true;
                chart.Series.Add(LineSeries);
                chart.Series.Add(LineSeries1);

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

        public async void ShowMessage(string MessageH, string MessagB)
        {
            // Fire-and-forget alert with one Close button.
            await this.DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
