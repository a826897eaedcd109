/*
 * Charts milking cow dry matter intake and milk yield by month, built in code after a connectivity
 * check. Fodder, concentrate and by-product DMI come from Data1, Data2 and Data3 of a
 * MilkingCowDryMatterIntakeAndMilkProduction model and stack into one column per month on the left
 * axis. Litres per cow from Data4 form a line on a right-hand axis. The constructor starts Charts
 * without awaiting it, so the chart replaces the empty content only when the check and setup
 * finish; otherwise an alert is shown.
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
    public class MCDMIMP : ContentPage
    {
        #region Global Variables
        WebApiCalls oWebApiCalls = new WebApiCalls();
        #endregion

        #region Constructor
        public MCDMIMP()
        {
            // Charts is async void, so the constructor returns before the check completes.
            Charts();
        }
        #endregion

        #region Override Methods

        protected override async void OnAppearing()
        {
            // This popup brackets only base.OnAppearing, not the chart build.
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(loadingPage);
            base.OnAppearing();
            await PopupNavigation.RemovePageAsync(loadingPage);

        }

        #endregion

        #region Charts
        public async void Charts()
        {
            // Port 80 with a 5000 ms timeout; both this probe and IsConnected must succeed.
            bool internetAccess = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && internetAccess != false)
            {
                // The four collections read below all come from this one instance.
                MilkingCowDryMatterIntakeAndMilkProduction data = new MilkingCowDryMatterIntakeAndMilkProduction();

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
                        Text = "Milking Cow - Dry matter Intake & Milk Production",
                    },
                };

                // Stacking columns that share the month categories pile on each other: fodder 10,
                // concentrate 5 and by-product 2 give a column topping out at 17 on yAxis.
                StackingColumnSeries s1 = new StackingColumnSeries();
                // SuspendNotification holds back change handling while the properties below are
                // set; ResumeNotification then applies them together.
                s1.SuspendNotification();
                s1.ItemsSource = data.Data1;
                s1.XBindingPath = "Month";
                // Every collection, Data2 to Data4 included, binds Y through a property named
                // Data1, so each item type must expose Month and Data1.
                s1.YBindingPath = "Data1";
                s1.Label = "Fodder DMI";
                s1.DataMarker = new ChartDataMarker()
                {
                    ShowLabel = false
                };
                s1.EnableTooltip = true;
                s1.EnableAnimation = true;
                // One custom brush per series fixes each stack segment's colour: blue for fodder,
                // red for concentrate and green for by-product.
                s1.ColorModel = new ChartColorModel()
                {
                    Palette = ChartColorPalette.Custom,
                    CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue }

                };
                s1.ResumeNotification();

                StackingColumnSeries s2 = new StackingColumnSeries();
                s2.SuspendNotification();
                s2.ItemsSource = data.Data2;
                s2.XBindingPath = "Month";
                s2.YBindingPath = "Data1";
                s2.Label = "Concentrate DMI";
                s2.DataMarker = new ChartDataMarker()
                {
                    ShowLabel = false
                };
                s2.EnableTooltip = true;
                s2.EnableAnimation = true;
                s2.ColorModel = new ChartColorModel()
                {
                    Palette = ChartColorPalette.Custom,
                    CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed }

                };
                s2.ResumeNotification();
                StackingColumnSeries s3 = new StackingColumnSeries();
                s3.SuspendNotification();
                s3.ItemsSource = data.Data3;
                s3.XBindingPath = "Month";
                s3.YBindingPath = "Data1";
                s3.Label = "By-Product DMI";
                s3.DataMarker = new ChartDataMarker()
                {
                    ShowLabel = false
                };
                s3.EnableTooltip = true;
                s3.EnableAnimation = true;
                s3.ColorModel = new ChartColorModel()
                {
                    Palette = ChartColorPalette.Custom,
                    CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen }

                };
                s3.ResumeNotification();
                // Not a stacking series, so litres per cow are drawn apart from the column totals.
                LineSeries ls = new LineSeries();
                ls.SuspendNotification();
                ls.ItemsSource = data.Data4;
                ls.XBindingPath = "Month";
                ls.YBindingPath = "Data1";
                ls.Label = "Litres / Cow";
                ls.DataMarker = new ChartDataMarker()
                {
                    ShowLabel = false
                };
                ls.EnableTooltip = true;
                ls.EnableAnimation = true;
                ls.ColorModel = new ChartColorModel()
                {
                    Palette = ChartColorPalette.Custom,
                    CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple }

                };
                ls.ResumeNotification();
                NumericalAxis yAxis1 = new NumericalAxis
                {
                    OpposedPosition = true,
                    Title =
                    {
                        Text = "Average Milk Per Milking Cow Per Day",
                    },
                };
                // Set after ResumeNotification, outside the batch; the line then scales on the
                // right axis while the columns keep chart.SecondaryAxis.
                ls.YAxis = yAxis1;
                ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior();
                // Lets the user drag a rectangle to zoom into part of the chart.
                zoomPanBehavior.EnableSelectionZooming = true;
                SfChart chart = new SfChart();
                chart.Title.Text = "Milking Cow - Dry Matter Intake & Milk Production";
                chart.PrimaryAxis = xAxis;
                // None of the stacks sets YAxis, so yAxis is their shared left axis.
                chart.SecondaryAxis = yAxis;
                chart.Legend = new ChartLegend();
                // Tapping a legend entry hides or shows that series.
                chart.Legend.ToggleSeriesVisibility = true;
                chart.ChartBehaviors.Add(zoomPanBehavior);
                chart.Series.Add(s1);
                chart.Series.Add(s2);
                chart.Series.Add(s3);
                chart.Series.Add(ls);


                // Assigned after the await, replacing the empty page with the chart.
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
