/*
 * Draws monthly income as a line over expenses shown as three stacked columns per month, all on
 * one numerical axis with no title. Charts is started from the constructor and again on every
 * OnAppearing, so the model object and the chart are recreated each time the page appears. Charts
 * keeps a loading popup up for its whole run and checks connectivity and host reachability. It
 * then either replaces Content with a new chart or shows a no-connection alert. The popup is
 * removed on both of those paths and on the exception path.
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
    public class MIAE : ContentPage
    {
        private WebApiCalls oWebApiCalls = new WebApiCalls();

        public MIAE()
        {
            // Builds the chart once at construction. OnAppearing builds it again, so the first
            // display runs Charts twice.
            Charts();
        }

        protected async override void OnAppearing()
        {
            LoadingPopupPage pgLoadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(pgLoadingPage);
            base.OnAppearing();
            // This call is not awaited. The outer popup is removed right after Charts starts,
            // while Charts keeps its own popup until it finishes.
            Charts();
            await PopupNavigation.RemovePageAsync(pgLoadingPage);
        }

        public async void Charts()
        {
            LoadingPopupPage pgLoadingPage = new LoadingPopupPage();
            try
            {
                // The popup is pushed before the reachability check, so it stays visible through
                // the wait of up to 5000 ms, not only while the model is built.
                await PopupNavigation.PushAsync(pgLoadingPage);
                var result = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
                if (CrossConnectivity.Current.IsConnected && result != false)
                {
                    MonthlyIncomeAndExpensesChartModel chartModel = new MonthlyIncomeAndExpensesChartModel();
                    CategoryAxis pxAxis = new CategoryAxis()
                    {
                        Title =
                        {
                            Text = "Month"
                        }
                    };

                    // This axis has no title, and the income line and all three column stacks
                    // share this one scale.
                    NumericalAxis syAxis = new NumericalAxis();

                    // Income binds to Data4, while Feed, Other and Labour bind to Data1, Data3 and
                    // Data2. The collection numbers do not follow the series order, so check the
                    // model before changing a mapping.
                    LineSeries MyLineSeries = new LineSeries()
                    {
                        ItemsSource = chartModel.Data4,
                        XBindingPath = "Month",
                        YBindingPath = "Data1",
                        Label = "Income",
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
                            {GlobalValues.ChartPurple},
                        }
                    };

                    // Stacking column series that share x values are drawn on top of each other,
                    // so each month's column height is the sum of Feed, Other and Labour.
                    StackingColumnSeries MyStackingColumnSeries = new StackingColumnSeries()
                    {
                        ItemsSource = chartModel.Data1,
                        XBindingPath = "Month",
                        YBindingPath = "Data1",
                        Label = "Feed",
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
                    StackingColumnSeries MyStackingColumnSeries1 = new StackingColumnSeries()
                    {
                        ItemsSource = chartModel.Data3,
                        XBindingPath = "Month",
                        YBindingPath = "Data1",
                        Label = "Other",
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
                    StackingColumnSeries MyStackingColumnSeries2 = new StackingColumnSeries()
                    {
                        ItemsSource = chartModel.Data2,
                        XBindingPath = "Month",
                        YBindingPath = "Data1",
                        Label = "Labour",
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
                            {GlobalValues.ChartRed},
                        }
                    };

                    ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior()
                    {
                        EnableSelectionZooming = true
                    };

                    // Tapping a legend entry hides or shows that series, and hiding one stacked
                    // series lowers the total column height for each month.
                    SfChart chart = new SfChart()
                    {
                        Title =
                    {
                        Text = "Monthly Income & Expenses",
                    },
                        PrimaryAxis = pxAxis,
                        SecondaryAxis = syAxis,
                        Legend = new ChartLegend()
                        {
                            ToggleSeriesVisibility = true
                        },
                        ChartBehaviors = { zoomPanBehavior },
                        Series =
                        {
                            MyLineSeries,
                            MyStackingColumnSeries,
                            MyStackingColumnSeries1,
                            MyStackingColumnSeries2
                        }
                    };

                    var scrollView = new ScrollView() { Content = chart };

                    Content = scrollView;
                }
                else
                {
                    // On the offline path the alert is not awaited, and any existing Content is
                    // kept.
                    ShowMessage("No Connection", "Please Connect to the Internet");
                }

                // The removal sits after the if/else so that both the chart path and the alert
                // path clear the popup.
                await PopupNavigation.RemovePageAsync(pgLoadingPage);
            }
            catch (Exception ex)
            {
                // Every error, including a failed data load inside the chart model, reaches the
                // user as a "Device says" alert, and the popup is removed.
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(pgLoadingPage);
            }
        }

        /// <summary>
        /// Because this is async void, callers such as the catch block continue immediately, so the
        /// popup removal can run while the alert is still open.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)

        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
    }
}
