/*
 * Shows a pie chart of farmer expenses, with a toolbar button for choosing the month. The current
 * year and the current month's English name seed lblYear and lblMonth. The month is converted with
 * GetMonthNo and stored in GlobalValues.SelectedMonth before the chart is first started. A month
 * pick updates lblMonth, SelectedMonth and StaticMonth, rebuilds the toolbar so the button shows
 * the new month, and starts Charts again. StaticMonth and StaticYear hold the last real choice so
 * a cancelled picker can fall back to it. The year handler follows the same pattern, using a year
 * list from WebApiCalls.
 */
using DairyDevelopmentApp.Common;
using Rg.Plugins.Popup.Services;
using Plugin.Connectivity;
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages.TabbedPages.ChartsTabs
{
    public class MFE : ContentPage
    {
        /// <summary>
        /// The year is kept as text, and both click handlers treat "0" as unset and replace it with
        /// the current year.
        /// </summary>
        private string lblYear = DateTime.Today.Year.ToString();
        /// <summary>
        /// The month name is the English one, as GetMonthNo matches only English names.
        /// </summary>
        private string lblMonth = CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(DateTime.Today.Month).ToString();

        private WebApiCalls oWebApiCalls = new WebApiCalls();

        /// <summary>
        /// These stay empty until the user makes a real choice. While one is empty, Cancel keeps
        /// the current label value instead of restoring an earlier pick.
        /// </summary>
        private string StaticYear = string.Empty;
        private string StaticMonth = string.Empty;
        /// <summary>
        /// These are the action sheet choices. Their spellings must match the cases in GetMonthNo
        /// exactly, or the month number becomes 0.
        /// </summary>
        string[] Month = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        

        public MFE()
        {
            // SelectedMonth is written before Charts starts. TabBarItems runs first, so the month
            // button exists even when the connectivity check fails.
            GlobalValues.SelectedMonth = GetMonthNo(lblMonth);
            TabBarItems();
            Charts();
        }
        protected async override void OnAppearing()
        {
            LoadingPopupPage pgLoadingPage = new LoadingPopupPage();
            await PopupNavigation.PushAsync(pgLoadingPage);
            base.OnAppearing();
            await PopupNavigation.RemovePageAsync(pgLoadingPage);
        }

        /// <summary>
        /// Matches English month names case-sensitively: "March" gives 3, while "march", a
        /// localized name or null falls through every case and returns 0.
        /// </summary>
        private int GetMonthNo(string month)
        {
            int no=0;

            switch (month)
            {
                case "January":
                    no = 1;
                    break;
                case "February":
                    no = 2;
                    break;
                case "March":
                    no = 3;
                    break;
                case "April":
                    no = 4;
                    break;
                case "May":
                    no = 5;
                    break;
                case "June":
                    no = 6;
                    break;
                case "July":
                    no = 7;
                    break;
                case "August":
                    no = 8;
                    break;
                case "September":
                    no = 9;
                    break;
                case "October":
                    no = 10;
                    break;
                case "November":
                    no = 11;
                    break;
                case "December":
                    no = 12;
                    break;

            }

            return no;
        }


        public async void Charts()
        {
            LoadingPopupPage pgLoadingPage = new LoadingPopupPage();
            // Requires both a reported network and a reply from the token host on port 80 within
            // 5000 ms. Otherwise only an alert is shown and the current Content is left as it is.
            var result = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
            if (CrossConnectivity.Current.IsConnected && result != false)
            {
                await PopupNavigation.PushAsync(pgLoadingPage);
                MonthlyFarmerExpenses chartModel = new MonthlyFarmerExpenses();
                await PopupNavigation.RemovePageAsync(pgLoadingPage);

                // Each pie segment is one item of chartModel.Data, named by its Month property and
                // sized by its Data1 property. ExplodeOnTouch pulls a tapped segment out of the
                // pie, and the segment colours come from the four custom brushes.
                PieSeries MyPieSeries = new PieSeries()
                {
                    ItemsSource = chartModel.Data,
                    XBindingPath = "Month",
                    YBindingPath = "Data1",
                    DataMarker = new ChartDataMarker()
                    {
                        ShowLabel = false,
                    },
                    EnableTooltip = true,
                    ExplodeOnTouch = true,
                    EnableAnimation = true,
                    ColorModel = new ChartColorModel()
                    {
                        Palette = ChartColorPalette.Custom,
                        CustomBrushes = new ChartColorCollection()
                            {GlobalValues.ChartBlue, GlobalValues.ChartRed , GlobalValues.ChartPurple, GlobalValues.ChartGreen },
                    },
                };

                ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior()
                {
                    EnableSelectionZooming = true
                };

                SfChart chart = new SfChart()
                {
                    Title =
                    {
                        Text = "Monthly Farmer Expenses",
                    },
                    ChartBehaviors = { zoomPanBehavior },
                    Legend = new ChartLegend()
                    {
                        ToggleSeriesVisibility = true
                    },
                    Series =
                        {
                            MyPieSeries
                        }
                };

                var scrollView = new ScrollView() { Content = chart };

                Content = scrollView;
            }
            else
            {
                ShowMessage("No Connection", "Please Connect to the Internet");
            }
        }

        /// <summary>
        /// Clearing first keeps exactly one month button. Without the clear, each rebuild after a
        /// month pick would append another button.
        /// </summary>
        private void TabBarItems()

        {

            try

            {
                ToolbarItems.Clear();

                ToolbarItem MonthNav = new ToolbarItem();

                // The label is read from lblMonth at build time, which is why Item2_ClickedAsync
                // calls this method again after a pick.
                MonthNav.Text = lblMonth;

                MonthNav.Priority = 1;

                MonthNav.Order = ToolbarItemOrder.Primary;

                MonthNav.Clicked += Item2_ClickedAsync;

                ToolbarItem item = new ToolbarItem();
                ToolbarItems.Remove(MonthNav);
                ToolbarItems.Add(MonthNav);
            }

            catch (Exception ex)
            {
                // Any exception while building the toolbar becomes a "Device says" alert showing
                // the exception message.
                ShowMessage("Device says", ex.Message);
            }
        }
        public async void ShowMessage(string MessageH, string MessagB)

        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }

        /// <summary>
        /// The year picker needs both connectivity checks. If either check fails, the handler
        /// returns without showing an alert.
        /// </summary>
        private async void Item1_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                var result = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (result == true)
                    {
                        LoadingPopupPage pgLoadingPage = new LoadingPopupPage();
                        await PopupNavigation.PushAsync(pgLoadingPage);

                        lblYear = lblYear == "0" ? DateTime.Today.Year.ToString() : lblYear;

                        var Years = oWebApiCalls.GetYears();
                        string lblNewYear = await DisplayActionSheet("Year", "Cancel", null, Years.ToArray());
                        // Cancel restores StaticYear when a year was picked before, and otherwise
                        // keeps lblYear; any other answer becomes the new year. SelectedMonth is
                        // then recomputed from the unchanged lblMonth.
                        lblYear = lblNewYear == "Cancel" ? (StaticYear == string.Empty || lblNewYear == null ? lblYear : StaticYear) : lblNewYear;
                        GlobalValues.SelectedMonth = GetMonthNo(lblMonth);
                        StaticYear = lblNewYear == "Cancel" || lblNewYear == string.Empty || lblNewYear == null ? lblYear : lblNewYear;
                        // Charts is not awaited. It runs its own reachability check and popup, so
                        // the outer popup may be removed before the chart is replaced.
                        Charts();

                        await PopupNavigation.RemovePageAsync(pgLoadingPage);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        /// <summary>
        /// Month picker behind the toolbar button. Like the year handler, it does nothing when the
        /// device is offline or the host does not answer.
        /// </summary>
        private async void Item2_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                var result = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (result == true)
                    {
                        LoadingPopupPage pgLoadingPage = new LoadingPopupPage();
                        await PopupNavigation.PushAsync(pgLoadingPage);

                        lblYear = lblYear == "0" ? DateTime.Today.Year.ToString() : lblYear;

                        string lblNewMonth = await DisplayActionSheet("Month", "Cancel", null, Month) ?? "Cancel";
                        // Example: pick March, then Cancel the next time and lblMonth goes back to
                        // March. A dismissed sheet counts as Cancel.
                        lblMonth = lblNewMonth.ToString() == "Cancel" ? (StaticMonth == string.Empty ? lblMonth : StaticMonth) : lblNewMonth.ToString();
                        GlobalValues.SelectedMonth = GetMonthNo(lblMonth);
                        // After a Cancel this stores lblMonth, which already holds the restored or
                        // kept month, so StaticMonth changes only on a real pick.
                        StaticMonth = lblNewMonth.ToString() == "Cancel" || lblNewMonth.ToString() == string.Empty ? lblMonth : lblNewMonth.ToString();

                        // TabBarItems must run after lblMonth is updated, so that the button shows
                        // the chosen month.
                        TabBarItems();
                        Charts();

                        await PopupNavigation.RemovePageAsync(pgLoadingPage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the picker, the toolbar rebuild or the popup calls surface here
                // as "Device says" alerts.
                ShowMessage("Device says", ex.Message);
            }
        }
    }
}
