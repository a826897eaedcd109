/*
 * Builds a yearly dairy farm profit-and-loss page: once the device is online and the token host
 * answers, it reads herd, income, cost and labour figures from GlobalDataSource into labels and
 * works out per-cow ratios and totals. LoadData runs from the constructor and again after each
 * year pick in the toolbar. The chosen year passes from the toolbar item through lblYear and
 * StaticYear into GlobalValues.SelectedYear, which LoadData is then run against. Each network step
 * runs behind a loading popup, and errors are shown in an alert.
 */
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DairyDevelopmentApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AnualPNL : ContentPage
	{	
		/// <summary>
		/// Holds the year text shown on the toolbar button; it starts as the current year and is
		/// replaced by each accepted pick.
		/// </summary>
		string lblYear = DateTime.Today.Year.ToString();
		string Label = "Period :";
		/// <summary>
		/// Keeps the last picked year so that cancelling the picker later restores it.
		/// </summary>
		string StaticYear = string.Empty;
		string StaticMonth = string.Empty;
		private WebApiCalls oWebApiCalls = new WebApiCalls();
		
		public AnualPNL()
		{
			// Selected year and month are reset to today every time the page is built, before the
			// first LoadData.
			GlobalValues.SelectedYear = DateTime.Today.Year;
			GlobalValues.SelectedMonth = DateTime.Today.Month;
			InitializeComponent();
			LoadData();
		}
		/// <summary>
		/// Runs as async void, so the constructor and the year handler start it without waiting for
		/// it to finish.
		/// </summary>
		private async void LoadData()
		{
			LoadingPopupPage loadingPage = new LoadingPopupPage();
			try
			{
				await PopupNavigation.PushAsync(loadingPage, true);
				// Data is loaded only when the device reports a connection and the token host
				// answers on port 80 within 5000 ms.
				bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
				if (CrossConnectivity.Current.IsConnected && isReachable != false)
				{
					// The toolbar is rebuilt on every load so its button shows the current
					// lblYear.
					TabBarItems();
					oWebApiCalls.TotalUpdateDataSource();
					// These reads come after TotalUpdateDataSource is called, so they see whatever
					// that call left in GlobalDataSource.
					FarmerExpense farmerExpense = GlobalDataSource.FarmerExpenseData;
					FarmerFeed farmerFeed = GlobalDataSource.FarmerFeedData;
					FarmerHerd farmerHerd = GlobalDataSource.FarmerHerdData;
					FarmerIncome farmerIncome = GlobalDataSource.FarmerIncomeData;
					FarmerMaster farmerMaster = GlobalDataSource.FarmerMasterData;
					LabourFinance labourFinance = GlobalDataSource.LabourAllocationData;
					SecondaryMetrics secondaryMetrics = GlobalDataSource.SecondaryMetricsData;

					// For a nullable with no value, ToString gives an empty string, so the label
					// falls back to "0.0".
					lblNoCalvesBorn.Text=string.IsNullOrEmpty(farmerHerd.CalvesBorn.ToString()) ? "0.0" : farmerHerd.CalvesBorn.ToString();
					lblLitres.Text=string.IsNullOrEmpty(farmerHerd.MonthlyMilkVolume.ToString()) ? "0.0" : farmerHerd.MonthlyMilkVolume.ToString();
					decimal litrespercow, litresperallcows, calvesperallcows;
					if (farmerHerd.MonthlyMilkVolume !=null && secondaryMetrics.TotMC!=null && 
						secondaryMetrics.TotDC!=null && farmerHerd.CalvesBorn!=null && 
						secondaryMetrics.TotMC !=null)
					{
						// Example: 3000 litres, 10 milking and 5 dry cows gives 300.0 per milking
						// cow and 3000 / 15 = 200.0 over all cows. With 3 calves born that is 3 /
						// 15 = 0.2 calves per cow. A zero divisor yields 0 instead of throwing.
						litrespercow = (secondaryMetrics.TotMC == 0) ? 0 : Convert.ToDecimal(farmerHerd.MonthlyMilkVolume) / secondaryMetrics.TotMC;
						decimal totalcows = (secondaryMetrics.TotMC + secondaryMetrics.TotDC);
						litresperallcows = (totalcows == 0) ? 0 : Convert.ToDecimal(farmerHerd.MonthlyMilkVolume) / totalcows;
						calvesperallcows = (totalcows == 0) ? 0 : Convert.ToDecimal(farmerHerd.CalvesBorn) / totalcows;
					}
					else
					{
						litrespercow = 0;
						litresperallcows = 0;
						calvesperallcows = 0;
					}
					lblLitresPerCow.Text=litrespercow.ToString("N1");
					lblLitresPerAllCows.Text=litresperallcows.ToString("N1");
					lblCalvesPerAllCows.Text=calvesperallcows.ToString("N1");


					lblMilkIncome.Text=string.IsNullOrEmpty(farmerIncome.MilkIncome.ToString()) ? "0.0" : farmerIncome.MilkIncome.ToString();
					lblStockSales.Text=string.IsNullOrEmpty(farmerIncome.StockIncome.ToString()) ? "0.0" : farmerIncome.StockIncome.ToString();
					lblOtherIncome.Text=string.IsNullOrEmpty(farmerIncome.OtherIncome.ToString()) ? "0.0" : farmerIncome.OtherIncome.ToString();
					// Each missing income part counts as 0; for example 1000 milk, 200 stock and
					// 50 other give 1,250.0.
					decimal Totalincome = Convert.ToDecimal(string.IsNullOrEmpty(farmerIncome.MilkIncome.ToString()) ? 0 : farmerIncome.MilkIncome)
						+ Convert.ToDecimal(string.IsNullOrEmpty(farmerIncome.StockIncome.ToString()) ? 0 : farmerIncome.StockIncome)
						+ Convert.ToDecimal(string.IsNullOrEmpty(farmerIncome.OtherIncome.ToString()) ? 0 : farmerIncome.OtherIncome);
					lblTotalIncome.Text = Totalincome.ToString("N1");

					// These values are formatted with "N1" directly, so the labels carry one
					// decimal place.
					lblConcentrate.Text = string.IsNullOrEmpty(secondaryMetrics.TotConcentrateCost.ToString("N1")) ? "0.0" : secondaryMetrics.TotConcentrateCost.ToString("N1");
					lblByProduct.Text = string.IsNullOrEmpty(secondaryMetrics.TotByProductCost.ToString("N1")) ? "0.0" : secondaryMetrics.TotByProductCost.ToString("N1");

					lblAvgMilkPrice.Text= string.IsNullOrEmpty(secondaryMetrics.AvgMilkPrice.ToString("N1")) ? "0.0" : secondaryMetrics.AvgMilkPrice.ToString("N1");

					lblAvgMilkingCows.Text = string.IsNullOrEmpty(secondaryMetrics.TotMC.ToString("N1")) ? "0.0" : secondaryMetrics.TotMC.ToString("N1");
					lblAvgDryCows.Text= string.IsNullOrEmpty(secondaryMetrics.TotDC.ToString("N1")) ? "0.0" : secondaryMetrics.TotDC.ToString("N1");
					lblAvgYoungStock.Text= string.IsNullOrEmpty(secondaryMetrics.TotYS.ToString("N1")) ? "0.0" : secondaryMetrics.TotYS.ToString("N1");

					lblLandRental.Text = string.IsNullOrEmpty(labourFinance.LandRentalCost.ToString()) ? "0.0" : labourFinance.LandRentalCost.ToString();
					lblPaidLabour.Text = string.IsNullOrEmpty(labourFinance.PaidLabour.ToString()) ? "0.0" : labourFinance.PaidLabour.ToString();
					lblBankRepayuments.Text = string.IsNullOrEmpty(labourFinance.BankRePayments.ToString()) ? "0.0" : labourFinance.BankRePayments.ToString();
					lblInsurance.Text = string.IsNullOrEmpty(labourFinance.Insurance.ToString()) ? "0.0" : labourFinance.Insurance.ToString();
					lblOwnerLabourValue.Text= string.IsNullOrEmpty(labourFinance.OwnerLabourValue.ToString()) ? "0.0" : labourFinance.OwnerLabourValue.ToString();
					
					// When no expense record exists the expense labels are set to "0.0" so the
					// total below still parses.
					if (farmerExpense != null)
					{
						lblFertiliser.Text = string.IsNullOrEmpty(farmerExpense.Fertiliser.ToString()) ? "0.0" : farmerExpense.Fertiliser.ToString();
						lblFuel.Text = string.IsNullOrEmpty(farmerExpense.Fuel.ToString()) ? "0.0" : farmerExpense.Fuel.ToString();
						lblFarmSupplie.Text = string.IsNullOrEmpty(farmerExpense.FarmSupplies.ToString()) ? "0.0" : farmerExpense.FarmSupplies.ToString();
						lblAIandAnimalHealth.Text = string.IsNullOrEmpty(farmerExpense.AlAndBreeding.ToString()) ? "0.0" : farmerExpense.AlAndBreeding.ToString();
						lblMineralSupplements.Text = string.IsNullOrEmpty(farmerExpense.MineralsSupplement.ToString()) ? "0.0" : farmerExpense.MineralsSupplement.ToString();
						lblRepairsandMaintenance.Text = string.IsNullOrEmpty(farmerExpense.RepairsAndMaintenance.ToString()) ? "0.0" : farmerExpense.RepairsAndMaintenance.ToString();
						lblCapitalCosts.Text=string.IsNullOrEmpty(farmerExpense.OtherExpense.ToString()) ? "0.0" : farmerExpense.OtherExpense.ToString();
					}
					else
					{
						lblFertiliser.Text = "0.0";
						lblFuel.Text = "0.0";
						lblFarmSupplie.Text = "0.0";
						lblAIandAnimalHealth.Text = "0.0";
						lblMineralSupplements.Text = "0.0";
						lblRepairsandMaintenance.Text = "0.0";
						lblCapitalCosts.Text = "0.0";
					}

					// The cost total is built by parsing the label texts back to decimals, so
					// every label here must hold a number. The sum covers twelve labels; owner
					// labour value and capital costs are displayed but not included.
					decimal TotalFeedCosts = Convert.ToDecimal(lblConcentrate.Text) +
						   Convert.ToDecimal(lblByProduct.Text) +
						   Convert.ToDecimal(lblFertiliser.Text) +
						   Convert.ToDecimal(lblLandRental.Text) +
						   Convert.ToDecimal(lblPaidLabour.Text) +
						   Convert.ToDecimal(lblFuel.Text) +
						   Convert.ToDecimal(lblFarmSupplie.Text) +
						   Convert.ToDecimal(lblAIandAnimalHealth.Text) +
						   Convert.ToDecimal(lblMineralSupplements.Text) +
						   Convert.ToDecimal(lblRepairsandMaintenance.Text) +
						   Convert.ToDecimal(lblBankRepayuments.Text) +
						   Convert.ToDecimal(lblInsurance.Text);

					lblTotalFeedCosts.Text = TotalFeedCosts.ToString("N1");
				}
				else
				{
					ShowMessage("No Connection", "Please Connect to the Internet");
				}
				// The loading popup is removed whether or not data loaded; the catch removes it
				// too if anything throws.
				await PopupNavigation.RemovePageAsync(loadingPage, true);
			}
			catch (Exception ex)
			{
				ShowMessage("Device says", ex.Message.ToString());
				await PopupNavigation.RemovePageAsync(loadingPage, true);
			}
		}
		/// <summary>
		/// Being async void, callers go on at once and do not wait for the alert to close.
		/// </summary>
		public async void ShowMessage(string MessageH, string MessagB)
		{
			await this.DisplayAlert(MessageH, MessagB, "Close");
		}

		private void TabBarItems()
		{
			try
			{
				// Clearing first keeps repeated loads from stacking duplicate toolbar items.
				ToolbarItems.Clear();
				var filter = new ToolbarItem
				{
					Text = Label,
					Priority = 0,
					Order = ToolbarItemOrder.Primary
				};
				var item1 = new ToolbarItem
				{
					Text = lblYear,
					Priority = 0,
					Order = ToolbarItemOrder.Primary
				};
				// Only the year item gets a click handler; the "Period :" item is a caption.
				item1.Clicked += Item1_ClickedAsync;
				ToolbarItems.Remove(item1);
				ToolbarItems.Add(filter);
				ToolbarItems.Add(item1);
			}
			catch (Exception ex)
			{
				ShowMessage("Device says", ex.Message.ToString());
			}
		}

		private async void Item1_ClickedAsync(object sender, EventArgs e)
		{
			LoadingPopupPage loadingPage = new LoadingPopupPage();
			try
			{
				await PopupNavigation.PushAsync(loadingPage, true);
				bool isReachable = await CrossConnectivity.Current.IsRemoteReachable(GlobalValues.BaseTokenUrl, 80, 5000);
				if (CrossConnectivity.Current.IsConnected && isReachable != false)
				{
					// Any failure to parse or index the year list lands in the catch and is shown
					// as an alert.
					List<string> items = oWebApiCalls.GetYears();
					// The last entry returned by GetYears is taken as the base year, then four
					// following years are appended; e.g. a last year of 2020 adds 2021 to 2024. An
					// empty list throws here, and the catch shows it.
					int CurrentYear = Convert.ToInt32(items[items.Count - 1]);
					for (int i = 1; i < 5; i++)
					{
						CurrentYear = CurrentYear + 1;
						items.Add(CurrentYear.ToString());
					}

					var action = await DisplayActionSheet("Year", "Cancel", null, items.ToArray());
					// On Cancel or dismissal the previously chosen year is kept (StaticYear) or, before
					// any choice, the current lblYear; otherwise the picked year text replaces it.
					lblYear = action == "Cancel" || action == null ? (StaticYear == string.Empty ? lblYear : StaticYear) : action;
					// A parsed year of 0 keeps the earlier selection. Text that is not a number
					// throws into the catch.
					GlobalValues.SelectedYear = Convert.ToInt32(lblYear) == 0 ? GlobalValues.SelectedYear : Convert.ToInt32(lblYear);
					// StaticYear stores the text of the accepted pick, or on cancel the year now
					// in GlobalValues.
					StaticYear = (action == "Cancel" || action == string.Empty || action == null ? GlobalValues.SelectedYear.ToString() : action);
					// LoadData is not awaited; it pushes its own loading popup while this
					// handler's popup is still open.
					LoadData();
				}
				else
				{
					ShowMessage("Device says", "Please Connect to the Internet");
				}
				// This removes only the popup this handler pushed; LoadData removes its own.
				await PopupNavigation.RemovePageAsync(loadingPage, true);
			}
			catch (Exception ex)
			{
				ShowMessage("Device says", ex.Message.ToString());
				await PopupNavigation.RemovePageAsync(loadingPage, true);
			}
		}

		protected override async void OnAppearing()
		{
			LoadingPopupPage loadingPage = new LoadingPopupPage();
			// A loading popup is shown and removed around the base OnAppearing call.
			await PopupNavigation.PushAsync(loadingPage, true);
			base.OnAppearing();
			await PopupNavigation.RemovePageAsync(loadingPage, true);
		}
	}
}
