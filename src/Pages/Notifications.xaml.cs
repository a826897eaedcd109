/*
 * Fills a country picker from a web API call and keeps the fetched list in GlobalValues.countries.
 * On Continue, it checks that the device is online and the token host is reachable, then maps the
 * chosen name back to a country id. It sends that id, with the farmer id, as both a user and a
 * supplier record, and then replaces the app's main page.
 */
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages
{
   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Notifications : ContentPage
    {
        WebApiCalls oWebApiCalls = new WebApiCalls();
        public Notifications()
        {
            InitializeComponent();
            lblHeader.Text = "Country Confirmation";
            LoadDropDown();
        }

        private void LoadDropDown()
        {
            try
            {
                // The placeholder takes index 0, so countries start at index 1. The selection is
                // later resolved by name, not by index.
                ddlCountry.Items.Add("-Select-");

                // The list is stored globally so btnContinue_Clicked can turn the selected name
                // back into its CountryId.
                GlobalValues.countries = oWebApiCalls.GetCountries();

                foreach (Country country in GlobalValues.countries)
                {
                    ddlCountry.Items.Add(country.CountryName);
                }

                ddlCountry.SelectedIndex = 0;

            }
            catch (Exception ex)
            {

                ShowMessage("Device says", ex.Message);
            }



        }

        /// <summary>
        /// Being async void, callers carry on without waiting for the alert to close.
        /// </summary>
        public async void ShowMessage(string MessageH, string MessagB)
        {
            await DisplayAlert(MessageH, MessagB, "Close");
        }

        private async void btnContinue_Clicked(System.Object sender, System.EventArgs e)
        {

            try
            {

                // Probes the token URL on port 80 with a 5000 ms timeout. If either this or
                // IsConnected fails, control falls through to the "No Connection" alert.
                bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);

                if (CrossConnectivity.Current.IsConnected)
                {
                    if (isReachable)
                    {

                        // If no country has the selected name, Find returns null and the exception
                        // is shown by the catch below.
                        GlobalValues.CompanyId = GlobalValues.countries.Find(x => x.CountryName == ddlCountry.SelectedItem.ToString()).CountryId;

                        User oUser = new User();
                        oUser.CompanyId = GlobalValues.CompanyId;
                        oUser.FarmerId = GlobalValues.FarmerId;
                        oUser.NotificationStatus = (int)@enum.NotificationStatus.InactiveNotifications;

                        Suppliers oSuppliers = new Suppliers();
                        oSuppliers.CompanyId = GlobalValues.CompanyId;
                        oSuppliers.SupplierId = GlobalValues.FarmerId;


                        SupplierUserMaintain oSuppliersUserMaintain = new SupplierUserMaintain();
                        oSuppliersUserMaintain.oSuppliers = oSuppliers;
                        oSuppliersUserMaintain.oUser = oUser;


                        // Both branches switch to MainPage. The result only decides whether the
                        // success alert is raised first.
                        if (oWebApiCalls.UpdateCountry(oSuppliersUserMaintain))
                        {
                            ShowMessage("Success", "Thank you!!");

                            Application.Current.MainPage = new MainPage();
                            return;
                        }
                        else
                        {
                            Application.Current.MainPage = new MainPage();
                            return;
                        }


                    }
                 }

                ShowMessage("No Connection", "Please Connect to the Internet");

            }
            catch (Exception ex)
            {
                ShowMessage("Device says", ex.Message);
            }


        }

    }
}
