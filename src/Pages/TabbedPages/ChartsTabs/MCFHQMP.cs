/*
 * Builds a line chart page that compares a monthly percentage series with a daily milk-per-cow
 * series on two vertical axes. The constructor starts Charts without waiting for it, so the page
 * has no content until the reachability check and chart construction finish. When the device is
 * offline, or the token host does not answer on port 80 within 5000 ms, an alert is shown instead
 * and Content stays unset. The two series read their data from the Data1 and Data2 collections of
 * a newly constructed model object.
 */
using DairyDevelopmentApp.Common;
using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class MCFHQMP : ContentPage
    {
        private WebApiCalls oWebApiCalls = new WebApiCalls();

        public MCFHQMP()
        {
            // Charts is async void, so the constructor returns at its first await and cannot catch
            // exceptions raised inside it.
            Charts();
        }

        /// <summary>
        /// Only wraps the base call in a loading popup and does not rebuild the chart, so a page
        /// shown again keeps the chart built at construction.
        /// </summary>
        protected async override void OnAppearing()
        {
            LoadingPopupPage pgLoadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(pgLoadingPage);
            base.OnAppearing();
            await PopupNavigation.RemovePageAsync(pgLoadingPage);
            
        }

        public async void Charts()
        {
            LoadingPopupPage pgLoadingPage = new LoadingPopupPage();
            // Both checks must pass: the device must report a network, and the token host must
            // answer on port 80 within 5000 ms.
            var result = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && result != false)
            {
                // The loading popup covers only the construction of the model object and is
                // removed before any chart object is built.
                await PopupNavigation.PushAsync(pgLoadingPage);
                MilkingCow100FodderAsHighQualityAndMilkProduction chartModel = new MilkingCow100FodderAsHighQualityAndMilkProduction();
                await PopupNavigation.RemovePageAsync(pgLoadingPage);
                CategoryAxis pxAxis = new CategoryAxis()
                {
                    Title =
                    {
                        Text = "Month"
                    }
                };

                NumericalAxis syAxis = new NumericalAxis()
                {
                    Title =
                    {
                        Text = "% High Quality"
                    }
                };

                // OpposedPosition draws this axis on the right edge. Only the second series is
                // bound to it, so milk per cow gets its own scale instead of sharing the
                // percentage axis.
                NumericalAxis sy1Axis = new NumericalAxis()
                {
                    OpposedPosition = true,
                    Title =
                    {
                        Text = "Daily Milk/Cow",
                    }
                };

                // With no explicit YAxis, this series is plotted against the chart's
                // SecondaryAxis, which is the percentage axis.
                LineSeries MyLineSeries = new LineSeries()
                {
                    ItemsSource = chartModel.Data1,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    Label = "% Fodder as High Quality",
                    DataMarker = new ChartDataMarker()
                    {
                        ShowLabel = false,
                    },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel()
                    {
                        Palette = ChartColorPalette.Custom,
                        CustomBrushes = new ChartColorCollection()
                            {GlobalValues.ChartGreen},
                    }
                };

                // Both series read the item property Data1 and differ only in their source
                // collection: Data1 for the first series and Data2 for this one.
                LineSeries MyLineSeries1 = new LineSeries()
                {
                    ItemsSource = chartModel.Data2,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    YAxis = sy1Axis,
                    Label = "Milk Per Cow",
                    DataMarker = new ChartDataMarker()
                    {
                        ShowLabel = false,
                    },
                    EnableTooltip = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel()
                    {
                        Palette = ChartColorPalette.Custom,
                        CustomBrushes = new ChartColorCollection()
                            {GlobalValues.ChartBlue},
                    }
                };

                // The trackball draws a vertical line with value labels at the touched month.
                ChartTrackballBehavior trackballbehavior = new ChartTrackballBehavior();
                trackballbehavior.ShowLabel = true;
                trackballbehavior.ShowLine = true;

                ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior()
                {
                    EnableSelectionZooming = true
                };

                // Tapping a legend entry hides or shows its series, and selection zooming lets the
                // user drag a rectangle to zoom in.
                SfChart chart = new SfChart()
                {
                    Title =
                    {
                        Text = "Milking Cow - % Fodder as High Quality & Milk Production",
                    },
                    PrimaryAxis = pxAxis,
                    SecondaryAxis = syAxis,
                    Legend = new ChartLegend()
                    {
                        ToggleSeriesVisibility = true
                    },
                    ChartBehaviors = { zoomPanBehavior, trackballbehavior },
                    Series =
                        {
                            MyLineSeries,
                            MyLineSeries1
                        }
                };

                // Assigning Content replaces whatever the page showed before.
                var scrollView = new ScrollView() { Content = chart };

                Content = scrollView;
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }
        }

        /// <summary>
        /// Because this is async void, callers continue without waiting for the user to close the
        /// alert.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)

        {

            await DisplayAlert(MessageH, MessagB, "Close");

        }
    }
}
