/*
 * Shows six data tabs under a toolbar with a "Period :" label, a year item and a month item. Both
 * items first probe the connection and check that Common.GlobalValues.BaseTokenUrl can be reached.
 * They then show an action sheet and write the chosen year and month number into
 * Common.GlobalValues. After that they call UpdateDataSource and rebuild every tab and toolbar
 * item. lblYear and lblMonth hold the toolbar text, and StaticYear and StaticMonth keep the last
 * confirmed picks. Month names are handled as English strings throughout, so the Month array,
 * lblMonth and GetMonthNo must agree exactly.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace DairyDevelopmentApp.Pages
{
    public class FarmData : TabbedPage
    {
        string lblYear = DateTime.Today.Year.ToString();
        /// <summary>
        /// Invariant culture gives English month names, the only spelling GetMonthNo matches. With
        /// today in month 3 this is "March", which maps back to 3.
        /// </summary>
        string lblMonth = CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(DateTime.Today.Month).ToString();
        string Label = "Period :";
        /// <summary>
        /// StaticYear and StaticMonth stay empty until their picker first finishes. A cancelled
        /// pick then falls back to them.
        /// </summary>
        string StaticYear = string.Empty;
        string StaticMonth = string.Empty;
        private Common.WebApiCalls oWebApiCalls = new Common.WebApiCalls();

        private ContentPage nav_page1;
        private ContentPage nav_page2;
        private ContentPage nav_page3;
        private ContentPage nav_page4;
        private ContentPage nav_page5;
        private ContentPage nav_page6;
        /// <summary>
        /// Choices for the month sheet. Each entry must equal a GetMonthNo case exactly, or the
        /// pick maps to 0.
        /// </summary>
        string[] Month = new string[]
        {
             "January",
             "February",
             "March",
             "April",
             "May",
             "June",
             "July",
             "August",
             "September",
             "October",
             "November",
             "December"
        };
        /// <summary>
        /// Setting the globals to today matches the initial lblYear and lblMonth before
        /// NavigationPages builds the tabs.
        /// </summary>
        public FarmData()
        {
            Common.GlobalValues.SelectedYear = DateTime.Today.Year;
            Common.GlobalValues.SelectedMonth = DateTime.Today.Month;
            NavigationPages();
        }

        private async void Item1_ClickedAsync(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                // Reachability is awaited before the IsConnected test, probing BaseTokenUrl on
                // port 80 with a 5000 ms timeout. Either failure shows the same "No Connection"
                // alert.
                bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(Common.GlobalValues.BaseTokenUrl, 80, 5000);
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (isReachable)
                    {
                        await PopupNavigation.PushAsync(loadingPage, true);
                        // GetYears is called synchronously while the loading popup is shown.
                        List<string> listYear = oWebApiCalls.GetYears();
                        // Appends the four years after the last one returned; an empty list throws
                        // here, and the catch shows it. Example: last "2020" adds 2021 to 2024.
                        int year = Convert.ToInt32(listYear[listYear.Count - 1]);
                        for (int i = 1; i < 5; i++)
                        {
                            year = year + 1;
                            listYear.Add(year.ToString());
                        }

                        var action = await DisplayActionSheet("Year", "Cancel", null, listYear.ToArray());
                        // Cancel or null keeps StaticYear if set, otherwise the current lblYear.
                        // Any listed entry becomes the new year.
                        var setYear = action == "Cancel" || action == null ? StaticYear == string.Empty ? lblYear : StaticYear : action;
                        lblYear = setYear.ToString();
                        // A non-numeric year throws here, and the catch shows the message and
                        // removes the popup.
                        Common.GlobalValues.SelectedYear = Convert.ToInt32(lblYear);
                        // The month is sent again from lblMonth, so changing the year keeps the
                        // month already shown.
                        Common.GlobalValues.SelectedMonth = GetMonthNo(lblMonth);
                        // On cancel, StaticYear takes the kept lblYear, so later cancels fall back
                        // to it.
                        StaticYear = action == "Cancel" || action == string.Empty || action == null ? lblYear : action;
                        await PopupNavigation.RemovePageAsync(loadingPage, true);
                        await PopupNavigation.PushAsync(loadingPage, true);
                        // UpdateDataSource runs here and again at the end of NavigationPages,
                        // after the new tabs are added.
                        oWebApiCalls.UpdateDataSource();
                        // The tabs are recreated so each page is constructed after the new globals
                        // are set, and the toolbar shows the new labels.
                        RemoveNav();
                        NavigationPages();
                        await PopupNavigation.RemovePageAsync(loadingPage, true);

                    }
                    else
                    {
                        ShowMessage("No Connection", "Please Connect to the Internet");
                    }
                }
                else
                {
                    ShowMessage("No Connection", "Please Connect to the Internet");
                }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
            }
        }
        /// <summary>
        /// Month picker; same connectivity checks and error alert as the year picker.
        /// </summary>
        private async void Item2_ClickedAsync(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(Common.GlobalValues.BaseTokenUrl, 80, 5000);
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (isReachable)
                    {
                        // Unlike the year picker, no loading popup appears before the sheet,
                        // because the month list is fixed and needs no call.
                        var action = await DisplayActionSheet("Month", "Cancel", null, Month);
                        // Cancel or null keeps StaticMonth if set, otherwise the current lblMonth.
                        var setMonth = action == "Cancel" || action == null ? StaticMonth == string.Empty ? lblMonth : StaticMonth : action;
                        lblMonth = setMonth;
                        await PopupNavigation.PushAsync(loadingPage, true);
                        // The year is parsed again from lblYear, so both globals match the two
                        // toolbar labels together.
                        Common.GlobalValues.SelectedYear = Convert.ToInt32(lblYear);
                        Common.GlobalValues.SelectedMonth = GetMonthNo(lblMonth);
                        // On cancel, StaticMonth takes the kept lblMonth.
                        StaticMonth = action == "Cancel" || action == string.Empty || action == null ? lblMonth : action;
                        oWebApiCalls.UpdateDataSource();
                        await PopupNavigation.RemovePageAsync(loadingPage, true);
                        await PopupNavigation.PushAsync(loadingPage, true);
                        RemoveNav();
                        NavigationPages();
                        await PopupNavigation.RemovePageAsync(loadingPage, true);
                    }
                    else
                    {
                        ShowMessage("No Connection", "Please Connect to the Internet");
                    }
                }

                else { ShowMessage("No Connection", "Please Connect to the Internet"); }
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
                await PopupNavigation.RemovePageAsync(loadingPage, true);
            }
        }
        /// <summary>
        /// Maps a month name to its number by an exact, case-sensitive match. Anything else,
        /// including null, returns 0: "June" gives 6, "june" gives 0.
        /// </summary>
        int GetMonthNo(string month)
        {
            int i = 0;
            switch (month)
            {
                case "January":
                    i = 1;
                    break;
                case "February":
                    i = 2;
                    break;
                case "March":
                    i = 3;
                    break;
                case "April":
                    i = 4;
                    break;
                case "May":
                    i = 5;
                    break;
                case "June":
                    i = 6;
                    break;
                case "July":
                    i = 7;
                    break;
                case "August":
                    i = 8;
                    break;
                case "September":
                    i = 9;
                    break;
                case "October":
                    i = 10;
                    break;
                case "November":
                    i = 11;
                    break;
                case "December":
                    i = 12;
                    break;
            }
            return i;
        }
        /// <summary>
        /// Removes the six instances NavigationPages last stored. Any exception is shown as an
        /// alert instead of being passed on.
        /// </summary>
        private void RemoveNav()
        {
            try
            {
                Children.Remove(nav_page1);
                Children.Remove(nav_page2);
                Children.Remove(nav_page3);
                Children.Remove(nav_page4);
                Children.Remove(nav_page5);
                Children.Remove(nav_page6);
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }
        /// <summary>
        /// Because this is async void, callers do not wait for the alert to close.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }
        /// <summary>
        /// Builds new page instances on each call and rebuilds the toolbar before adding them. It
        /// then calls UpdateDataSource. An exception stops every step after it and is shown as an
        /// alert.
        /// </summary>
        private void NavigationPages()
        {

            try
            {
                nav_page1 = new Pages.TabbedPages.LandPage();
                nav_page1.Icon = "ic_HomeMenu.png";

                nav_page2 = new Pages.TabbedPages.HerdPage();
                nav_page2.Icon = "ic_Cow.png";

                nav_page3 = new Pages.TabbedPages.FeedPage();
                nav_page3.Icon = "ic_Leaf.png";

                nav_page4 = new Pages.TabbedPages.IncomePage();
                nav_page4.Icon = "ic_Income.png";

                nav_page5 = new Pages.TabbedPages.ExpencesPage();
                nav_page5.Icon = "ic_Expense.png";

                nav_page6 = new Pages.TabbedPages.LabourPage();
                nav_page6.Icon = "ic_Labour.png";

                TabBarItems();
                Children.Add(nav_page1);
                Children.Add(nav_page2);
                Children.Add(nav_page3);
                Children.Add(nav_page4);
                Children.Add(nav_page5);
                Children.Add(nav_page6);
                oWebApiCalls.UpdateDataSource();
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }

        /// <summary>
        /// Clear removes the old items and their handlers, and each rebuild subscribes the new
        /// items again. The label and year items have priority 0 and the month item has priority 1,
        /// all in the secondary area.
        /// </summary>
        private void TabBarItems()
        {
            try
            {
                ToolbarItems.Clear();
                ToolbarItem lblPreiod = new ToolbarItem();
                lblPreiod.Text = Label;
                lblPreiod.Priority = 0;
                lblPreiod.Order = ToolbarItemOrder.Secondary;
                ToolbarItem lblYearstaic = new ToolbarItem();
                lblYearstaic.Text = lblYear;
                lblYearstaic.Priority = 0;
                lblYearstaic.Order = ToolbarItemOrder.Secondary;
                // Tapping the year opens the year picker, which rebuilds this toolbar with the new
                // text.
                lblYearstaic.Clicked += Item1_ClickedAsync;
                ToolbarItem lblMonthstaic = new ToolbarItem();
                lblMonthstaic.Text = lblMonth;
                lblMonthstaic.Priority = 1;
                lblMonthstaic.Order = ToolbarItemOrder.Secondary;
                // Tapping the month opens the month picker, which shows the fixed Month list.
                lblMonthstaic.Clicked += Item2_ClickedAsync;
                ToolbarItems.Remove(lblYearstaic);
                ToolbarItems.Remove(lblMonthstaic);
                ToolbarItems.Add(lblPreiod);
                ToolbarItems.Add(lblYearstaic);
                ToolbarItems.Add(lblMonthstaic);
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }
    }
}
