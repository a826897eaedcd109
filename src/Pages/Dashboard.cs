/*
 * Shows seven chart tabs and a toolbar with a "Period :" label and the selected year. Tapping the
 * year gets a list of years from the web API, adds the four years after the last one, and lets the
 * user pick one. The pick is written to Common.GlobalValues.SelectedYear, and then every tab is
 * thrown away and rebuilt. lblYear holds the toolbar text and StaticYear holds the last confirmed
 * pick.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace DairyDevelopmentApp.Pages
{
    public class Dashboard : TabbedPage
    {
        /// <summary>
        /// Text of the year toolbar item. TabBarItems reads it on every rebuild, and the picker
        /// must be able to parse it as an integer.
        /// </summary>
        string lblYear = DateTime.Today.Year.ToString();
        string lblMonth = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(DateTime.Today.Month).ToString();
        string Label = "Period :";
        /// <summary>
        /// Last confirmed year, empty until the picker first finishes. A cancelled pick falls back
        /// to it, or to lblYear while it is still empty.
        /// </summary>
        string StaticYear = string.Empty;
        string StaticMonth = string.Empty;
        private Common.WebApiCalls oWebApiCalls = new Common.WebApiCalls();

        /// <summary>
        /// The current tab instances are kept here so RemoveNav removes exactly the objects
        /// NavigationPages added. Removing a page that is not in Children just returns false.
        /// </summary>
        private ContentPage nav_page1;
        private ContentPage nav_page2;
        private ContentPage nav_page3;
        private ContentPage nav_page4;
        private ContentPage nav_page5;
        private ContentPage nav_page6;
        private ContentPage nav_page7;

        public Dashboard()
        {
            // Global year and month are set to today before the first NavigationPages call builds
            // the tabs.
            Common.GlobalValues.SelectedYear = DateTime.Today.Year;
            Common.GlobalValues.SelectedMonth = DateTime.Today.Month;
            NavigationPages();
        }
        /// <summary>
        /// Because this is async void, callers do not wait for it, so their code runs on while the
        /// alert is still open.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }

        private void RemoveNav()
        {
            Children.Remove(nav_page1);
            Children.Remove(nav_page2);
            Children.Remove(nav_page3);
            Children.Remove(nav_page4);
            Children.Remove(nav_page5);
            Children.Remove(nav_page6);
            Children.Remove(nav_page7);
        }
        private async void Item1_ClickedAsync(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                // Only IsConnected is checked here. An offline device gets the alert, and no popup
                // is pushed.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    await PopupNavigation.PushAsync(loadingPage, true);

                    // GetYears is called synchronously while the loading popup is shown.
                    List<string> listYear = oWebApiCalls.GetYears();
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    await PopupNavigation.PushAsync(loadingPage, true);

                    // Throws if GetYears returns an empty list, and the catch shows it. Example: with
                    // "2018","2019" returned, the sheet shows 2018 through 2023.
                    int year = Convert.ToInt32(listYear[listYear.Count - 1]);
                    for (int i = 1; i < 5; i++)
                    {
                        year = year + 1;
                        listYear.Add(year.ToString());
                    }
                    await PopupNavigation.RemovePageAsync(loadingPage, true);

                    var action = await DisplayActionSheet("Year", "Cancel", null, listYear.ToArray());
                    // Cancel, or a sheet dismissed with null, keeps the earlier choice: StaticYear
                    // if set, otherwise the current lblYear. Any listed entry replaces lblYear.
                    lblYear = action == "Cancel" || action == null ? StaticYear == string.Empty ? lblYear : StaticYear : action;
                    await PopupNavigation.PushAsync(loadingPage, true);

                    // A non-numeric lblYear makes Convert.ToInt32 throw, which reaches the catch.
                    // A parsed zero leaves SelectedYear unchanged.
                    Common.GlobalValues.SelectedYear = Convert.ToInt32(lblYear) == 0 ? Common.GlobalValues.SelectedYear : Convert.ToInt32(lblYear);
                    // On cancel, StaticYear takes the global year as text, so the next cancel
                    // falls back to that same value.
                    StaticYear = action == "Cancel" || action == string.Empty || action == null ? Common.GlobalValues.SelectedYear.ToString() : action;

                    // The tabs are rebuilt as new instances, so each page is constructed after
                    // SelectedYear has changed, and TabBarItems shows the new lblYear.
                    RemoveNav();
                    await PopupNavigation.RemovePageAsync(loadingPage, true);
                    await PopupNavigation.PushAsync(loadingPage, true);
                    NavigationPages();
                    await PopupNavigation.RemovePageAsync(loadingPage, true);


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

        private void NavigationPages()
        {
#pragma warning disable CS0436 // Type conflicts with imported type
            try
            {
                nav_page1 = new Pages.TabbedPages.ChartsTabs.MIAE();
                nav_page1.Icon = "ic_IncomeEXP.png";

                nav_page2 = new Pages.TabbedPages.ChartsTabs.MCDMIMP();
                nav_page2.Icon = "ic_milk.png";

                nav_page3 = new Pages.TabbedPages.ChartsTabs.MPPC();
                nav_page3.Icon = "ic_MillkProduct.png";

                nav_page4 = new Pages.TabbedPages.ChartsTabs.MPL();
                nav_page4.Icon = "ic_CostCH.png";

                nav_page5 = new Pages.TabbedPages.ChartsTabs.MMPMY();
                nav_page5.Icon = "ic_MMP.png";

                nav_page6 = new Pages.TabbedPages.ChartsTabs.YTDMP();
                nav_page6.Icon = "ic_Production.png";

                nav_page7 = new Pages.TabbedPages.ChartsTabs.YTDPL();
                nav_page7.Icon = "YTDPL.png";

                // The toolbar is rebuilt before the tabs are added. An exception in any
                // constructor above skips every add and shows its message instead.
                TabBarItems();
                Children.Add(nav_page1);
                Children.Add(nav_page2);
                Children.Add(nav_page3);
                Children.Add(nav_page4);
                Children.Add(nav_page5);
                Children.Add(nav_page6);
                Children.Add(nav_page7);
                Title = "Dashboard";
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }

        }
#pragma warning disable CS0436 // Type conflicts with imported type
        /// <summary>
        /// Clear drops the previous items along with their Clicked handlers, so repeated rebuilds
        /// do not stack items. Only the year item responds to taps.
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
                lblYearstaic.Clicked += Item1_ClickedAsync;
                ToolbarItems.Remove(lblYearstaic);
                ToolbarItems.Add(lblPreiod);
                ToolbarItems.Add(lblYearstaic);
            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }
        }
    }
}
