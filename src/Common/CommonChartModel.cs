/*
 * Builds one Syncfusion chart at a time on a Xamarin.Forms page, choosing its layout and data from
 * a ChartTypes value. Charts first checks connectivity and shows a loading popup. It then creates
 * a fresh model object for the selected chart and binds that model's collections to new series
 * through each item's Month and Data1 properties. Finally it replaces the page content with a
 * scrollable chart and removes the popup. The fourteen public model properties are the state
 * shared by Charts and LoadChartsData, which creates all of them at once, while Charts recreates
 * only the one it draws. Errors and the offline case are reported through ShowMessage, which
 * displays an alert.
 */
using System;
using DairyDevelopmentApp;
using static DairyDevelopmentApp.Common.@enum;
using DairyDevelopmentApp.Common;
using DairyDevelopmentApp.Models;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Plugin.Connectivity;
namespace DairyDevelopmentApp.Common
{
	/// <summary>
	/// A ContentPage with no content of its own in this class; its Content is set only when Charts
	/// runs with a connection present, and each such run discards the previous chart.
	/// </summary>
	public class CommonChartModel : ContentPage
	{
		/// <summary>
		/// Each of these fourteen properties holds the model last created for its chart, either by
		/// LoadChartsData or by the matching case in Charts. Both methods create a new instance
		/// rather than reusing the one already stored.
		/// </summary>
		public CumulativeProfitLossChartModel cumulativeProfitLossChartModel { get; set; }
		public FeedToMilkers100FodderAndProfit feedToMilkers100FodderAndProfit { get; set; }
		public MilkingCowDryMatterIntakeAndMilkProduction milkingCowDryMatterIntakeAndMilkProduction { get; set; }
		public MilkingCow100FodderAsHighQualityAndMilkProduction milkingCow100FodderAsHighQualityAndMilkProduction { get; set; }
		public MonthlyFarmerExpenses monthlyFarmerExpenses { get; set; }
		public MonthlyIncomeAndExpensesChartModel monthlyIncomeAndExpensesChartModel { get; set; }
		public MonthlyMilkProductionChartModel monthlyMilkProductionChartModel { get; set; }
		public MonthlyMilkProductionMultipleYearsChartModel monthlyMilkProductionMultipleYearsChartModel { get; set; }
		public MonthlyProfitChartModel monthlyProfitChartModel { get; set; }
		public MonthlyProfitMargin monthlyProfitMargin { get; set; }
		public MilkProcutionPerCowChartModel milkProcutionPerCowChartModel { get; set; }
		public OpeningProfitAndProductionPerCowChartModel openingProfitAndProductionPerCowChartModel { get; set; }
		public YTDMilkProductionChartModel yTDMilkProductionChartModel { get; set; }
		public YTDProfitLossChartModel yTDProfitLossChartModel { get; set; }

		/// <summary>
		/// Builds the chart for chartTypes and makes it the page Content. Being async void, it
		/// cannot be awaited, so the chart appears some time after the call returns, and failures
		/// are caught inside and shown as an alert. Every axis, series, chart and behavior object
		/// is created anew on each call, so no series carries settings over from an earlier chart.
		/// </summary>
		public async void Charts(ChartTypes chartTypes)
		{
			// The popup is created up front but shown only when a connection is present. It
			// must be the same instance that is removed after the switch or in the catch.
			LoadingPopupPage loadingPopupPage = new LoadingPopupPage();
			// The try covers the connectivity check, both popup calls and all chart building, so
			// any exception in them ends in the alert in the catch.
			try
			{
				// primaryAxis is the category axis for months, secondaryAxis is the default
				// numerical axis, and yAxis is a second numerical axis that a series uses only
				// when its YAxis property is set to it.
				CategoryAxis primaryAxis = new CategoryAxis();
				NumericalAxis secondaryAxis = new NumericalAxis();
				NumericalAxis yAxis = new NumericalAxis();

				// A pool of series objects. Each case configures only the ones it needs and adds
				// them to chart.Series, leaving the rest unattached. To add a series to a case,
				// configure one of these and add it to the chart.
				ColumnSeries columnSeries1 = new ColumnSeries();
				ColumnSeries columnSeries2 = new ColumnSeries();
				ColumnSeries columnSeries3 = new ColumnSeries();

				StackingColumnSeries stackingColumnSeries1 = new StackingColumnSeries();
				StackingColumnSeries stackingColumnSeries2 = new StackingColumnSeries();
				StackingColumnSeries stackingColumnSeries3 = new StackingColumnSeries();

				LineSeries lineSeries1 = new LineSeries();
				LineSeries lineSeries2 = new LineSeries();
				LineSeries lineSeries3 = new LineSeries();

				PieSeries pieSeries1 = new PieSeries();

				// The zoom behavior takes effect only once it is added to chart.ChartBehaviors,
				// which every case does.
				SfChart chart = new SfChart();
				ChartZoomPanBehavior zoomPanBehavior = new ChartZoomPanBehavior();

				// Connectivity is checked once per call. With no connection, no popup is pushed,
				// Content keeps whatever it held, and only the alert below is shown.
				if (CrossConnectivity.Current.IsConnected)
				{
					// Awaiting the push lets the popup appear before the chart work starts; the
					// same instance is removed after the switch.
					await PopupNavigation.PushAsync(loadingPopupPage);

					// Every case follows the same sequence: create a new model, title the axes,
					// bind and style the series, then assemble the chart and assign it to Content.
					// A value that matches no case pushes and then removes the popup without
					// changing Content.
					switch (chartTypes)
					{
						case ChartTypes.CPL:
							// Replaces any instance created by LoadChartsData, so the chart always
							// binds to a freshly constructed model.
							cumulativeProfitLossChartModel = new CumulativeProfitLossChartModel();

							primaryAxis.Title.Text = "Month";

							yAxis.OpposedPosition = true;

							// Series bind items by property name: XBindingPath reads each item's
							// Month for the category and YBindingPath reads its Data1 for the
							// value. Every collection bound in this method must therefore hold
							// items exposing both properties.
							lineSeries1.ItemsSource = cumulativeProfitLossChartModel.Data1;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "Cumulative Profit / Loss";
							// A data marker is attached with its labels turned off, so values are
							// not printed on the chart; EnableTooltip shows a point's value when
							// it is touched instead.
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							// A Custom palette with a single brush gives the whole series that one
							// color. The brushes come from GlobalValues, so the same colors recur
							// across all the charts.
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection {GlobalValues.ChartBlue},
							};

							// Lets the user drag a rectangle over the plot to zoom into that area.
							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Cumulative Profit/Loss";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							// With ToggleSeriesVisibility set, tapping a legend item hides or
							// shows its series.
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							// This replaces the primaryAxis assigned above, so the displayed
							// category axis is a fresh one without the Month title. It shows every
							// second category label, placed between tick marks; with twelve
							// monthly items, six labels appear. The MPL, MPM, OPAPPC, YTDMP and
							// YTDPL cases use the same replacement.
							chart.PrimaryAxis = new CategoryAxis()
							{
								Interval = 2,
								LabelPlacement = LabelPlacement.BetweenTicks

							};
							chart.ChartBehaviors.Add(zoomPanBehavior);

							chart.Series.Add(lineSeries1);

							// Wrapping the chart in a ScrollView and assigning it to Content
							// discards whatever the page showed before, including a chart from an
							// earlier call.
							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.FMFP:
							feedToMilkers100FodderAndProfit = new FeedToMilkers100FodderAndProfit();

							primaryAxis.Title.Text = "Month";
							// A two-scale layout: secondaryAxis carries the columns and yAxis
							// carries the line, with OpposedPosition drawing yAxis on the side
							// opposite the default axis.
							secondaryAxis.Title.Text = "Opening Profit Per Milking Cow";
							yAxis.OpposedPosition = true;
							yAxis.Title.Text = "Production Total DMI To Milking Cow";

							// The columns plot Data1 against the default secondaryAxis.
							columnSeries1.ItemsSource = feedToMilkers100FodderAndProfit.Data1;
							columnSeries1.XBindingPath = "Month";
							columnSeries1.YBindingPath = "Data1";
							columnSeries1.Label = "Operating Profit Per Cow";
							columnSeries1.DataMarker = new ChartDataMarker();
							columnSeries1.DataMarker.ShowLabel = false;
							columnSeries1.EnableTooltip = true;
							columnSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue },
							};

							// The line binds to the Data2 collection but still reads each item's
							// Data1 property, because YBindingPath names a property on the item,
							// not the collection. Setting YAxis moves the line onto the opposed
							// yAxis, so its scale is independent of the columns.
							lineSeries1.ItemsSource = feedToMilkers100FodderAndProfit.Data2;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "Production Total DMI To Milking Cow";
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.YAxis = yAxis;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed },
							};
						

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Feed to Milkers, % Fodder and Profit";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							// Both series share the Month categories, so each month shows a profit
							// column and a point on the DMI line, each on its own scale.
							chart.Series.Add(columnSeries1);
							chart.Series.Add(lineSeries1);

							Content = new ScrollView { Content = chart };

							break;
						case ChartTypes.MCDMIMP:
							milkingCowDryMatterIntakeAndMilkProduction = new MilkingCowDryMatterIntakeAndMilkProduction();

							primaryAxis.Title.Text = "Month";

							// SuspendNotification defers the series' updates until
							// ResumeNotification, so the property settings in between are applied
							// together rather than one at a time.
							stackingColumnSeries1.SuspendNotification();
							// The three stacking series share the Month categories, so their Data1
							// values for a month stack into one column. For example, Feed 40,
							// Other 10 and Labour 20 give a column reaching 70. Here Feed comes
							// from Data1, Other from Data2 and Labour from Data3.
							stackingColumnSeries1.ItemsSource = milkingCowDryMatterIntakeAndMilkProduction.Data1;
							stackingColumnSeries1.XBindingPath = "Month";
							stackingColumnSeries1.YBindingPath = "Data1";
							stackingColumnSeries1.Label = "Feed";
							stackingColumnSeries1.DataMarker = new ChartDataMarker();
							stackingColumnSeries1.DataMarker.ShowLabel = false;
							stackingColumnSeries1.EnableTooltip = true;
							stackingColumnSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue },
							};
							stackingColumnSeries1.ResumeNotification();

							stackingColumnSeries2.SuspendNotification();
							stackingColumnSeries2.ItemsSource = milkingCowDryMatterIntakeAndMilkProduction.Data2;
							stackingColumnSeries2.XBindingPath = "Month";
							stackingColumnSeries2.YBindingPath = "Data1";
							stackingColumnSeries2.Label = "Other";
							stackingColumnSeries2.DataMarker = new ChartDataMarker();
							stackingColumnSeries2.DataMarker.ShowLabel = false;
							stackingColumnSeries2.EnableTooltip = true;
							stackingColumnSeries2.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed },
							};
							stackingColumnSeries2.ResumeNotification();

							stackingColumnSeries3.SuspendNotification();
							stackingColumnSeries3.ItemsSource = milkingCowDryMatterIntakeAndMilkProduction.Data3;
							stackingColumnSeries3.XBindingPath = "Month";
							stackingColumnSeries3.YBindingPath = "Data1";
							stackingColumnSeries3.Label = "Labour";
							stackingColumnSeries3.DataMarker = new ChartDataMarker();
							stackingColumnSeries3.DataMarker.ShowLabel = false;
							stackingColumnSeries3.EnableTooltip = true;
							stackingColumnSeries3.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen },
							};
							stackingColumnSeries3.ResumeNotification();

							// Income is drawn from Data4 as a line over the same months as the
							// stacked costs.
							lineSeries1.SuspendNotification();
							lineSeries1.ItemsSource = milkingCowDryMatterIntakeAndMilkProduction.Data4;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "Income";
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple },
							};
							lineSeries1.ResumeNotification();

							// The line moves to the opposed yAxis after its notifications resume,
							// while the stacked columns stay on secondaryAxis, so income and the
							// summed costs are read on separate scales.
							yAxis.OpposedPosition = true;
							lineSeries1.YAxis = yAxis;

							zoomPanBehavior.EnableSelectionZooming = true;
							chart.Title.Text = "Milking Cow - Dry Matter Intake & Milk Production";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(stackingColumnSeries1);
							chart.Series.Add(stackingColumnSeries2);
							chart.Series.Add(stackingColumnSeries3);
							chart.Series.Add(lineSeries1);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.MCFHQMP:
							milkingCow100FodderAsHighQualityAndMilkProduction = new MilkingCow100FodderAsHighQualityAndMilkProduction();

							primaryAxis.Title.Text = "Month";
							// The green percentage line uses secondaryAxis, and the blue milk line
							// uses the opposed yAxis titled Daily Milk/Cow.
							secondaryAxis.Title.Text = "% High Quality";
							yAxis.OpposedPosition = true;
							yAxis.Title.Text = "Daily Milk/Cow";

							lineSeries1.ItemsSource = milkingCow100FodderAsHighQualityAndMilkProduction.Data1;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "% Fodder as High Quality";
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen },
							};

							// The order of these property sets does not matter, because the series
							// is not part of the chart until it is added further down.
							lineSeries2.ItemsSource = milkingCow100FodderAsHighQualityAndMilkProduction.Data2;
							lineSeries2.XBindingPath = "Month";
							lineSeries2.YBindingPath = "Data1";
							lineSeries2.YAxis = yAxis;
							lineSeries2.Label = "Milk Per Cow";
							lineSeries2.DataMarker = new ChartDataMarker();
							lineSeries2.DataMarker.ShowLabel = false;
							lineSeries2.EnableTooltip = true;
							lineSeries2.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue },
							};

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Milking Cow - % Fodder as High Quality & Milk Production";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(lineSeries1);
							chart.Series.Add(lineSeries2);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.MFE:
							monthlyFarmerExpenses = new MonthlyFarmerExpenses();

							primaryAxis.Title.Text = "Month";

							// A pie has no axes, so neither primaryAxis nor secondaryAxis is
							// attached to this chart. Each item in Data becomes one slice, named
							// by its Month value and sized by its Data1 value.
							pieSeries1.ItemsSource = monthlyFarmerExpenses.Data;
							pieSeries1.XBindingPath = "Month";
							pieSeries1.YBindingPath = "Data1";
							pieSeries1.DataMarker = new ChartDataMarker();
							pieSeries1.DataMarker.ShowLabel = false;
							pieSeries1.EnableTooltip = true;
							// Touching a slice pulls it out from the rest of the pie.
							pieSeries1.ExplodeOnTouch = true;
							// Four brushes are given so that slices take different colors in turn,
							// unlike the single-brush series in the other cases.
							pieSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection {
									GlobalValues.ChartBlue,
									GlobalValues.ChartRed,
									GlobalValues.ChartPurple,
									GlobalValues.ChartGreen},
							};

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Monthly Farmer Expenses";
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.Series.Add(pieSeries1);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.MIAE:
							monthlyIncomeAndExpensesChartModel = new MonthlyIncomeAndExpensesChartModel();

							primaryAxis.Title.Text = "Month";

							lineSeries1.SuspendNotification();
							// Unlike the MCDMIMP case, the income line is added first and keeps
							// the default secondaryAxis alongside the stacked columns, so income
							// and summed costs share one scale. The collections also map
							// differently: Data1 is Feed, Data3 is Other and Data2 is Labour.
							lineSeries1.ItemsSource = monthlyIncomeAndExpensesChartModel.Data4;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "Income";
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple },
							};
							lineSeries1.ResumeNotification();

							stackingColumnSeries1.SuspendNotification();
							stackingColumnSeries1.ItemsSource = monthlyIncomeAndExpensesChartModel.Data1;
							stackingColumnSeries1.XBindingPath = "Month";
							stackingColumnSeries1.YBindingPath = "Data1";
							stackingColumnSeries1.Label = "Feed";
							stackingColumnSeries1.DataMarker = new ChartDataMarker();
							stackingColumnSeries1.DataMarker.ShowLabel = false;
							stackingColumnSeries1.EnableTooltip = true;
							stackingColumnSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue },
							};
							stackingColumnSeries1.ResumeNotification();

							stackingColumnSeries2.SuspendNotification();
							stackingColumnSeries2.ItemsSource = monthlyIncomeAndExpensesChartModel.Data3;
							stackingColumnSeries2.XBindingPath = "Month";
							stackingColumnSeries2.YBindingPath = "Data1";
							stackingColumnSeries2.Label = "Other";
							stackingColumnSeries2.DataMarker = new ChartDataMarker();
							stackingColumnSeries2.DataMarker.ShowLabel = false;
							stackingColumnSeries2.EnableTooltip = true;
							stackingColumnSeries2.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen },
							};
							stackingColumnSeries2.ResumeNotification();

							stackingColumnSeries3.SuspendNotification();
							stackingColumnSeries3.ItemsSource = monthlyIncomeAndExpensesChartModel.Data2;
							stackingColumnSeries3.XBindingPath = "Month";
							stackingColumnSeries3.YBindingPath = "Data1";
							stackingColumnSeries3.Label = "Labour";
							stackingColumnSeries3.DataMarker = new ChartDataMarker();
							stackingColumnSeries3.DataMarker.ShowLabel = false;
							stackingColumnSeries3.EnableTooltip = true;
							stackingColumnSeries3.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed },
							};
							stackingColumnSeries3.ResumeNotification();

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Monthly Income & Expenses";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(lineSeries1);
							chart.Series.Add(stackingColumnSeries1);
							chart.Series.Add(stackingColumnSeries2);
							chart.Series.Add(stackingColumnSeries3);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.MMP:
							monthlyMilkProductionChartModel = new MonthlyMilkProductionChartModel();

							primaryAxis.Title.Text = "Month";

							columnSeries1.SuspendNotification();
							columnSeries1.ItemsSource = monthlyMilkProductionChartModel.Data1;
							columnSeries1.XBindingPath = "Month";
							columnSeries1.YBindingPath = "Data1";
							// Legend labels are years counted back from GlobalValues.SelectedYear:
							// Data1 is the selected year, Data2 the year before and Data3 two
							// years before. With SelectedYear Y, the legend reads Y, Y-1 and Y-2.
							columnSeries1.Label = GlobalValues.SelectedYear.ToString();
							columnSeries1.DataMarker = new ChartDataMarker();
							columnSeries1.DataMarker.ShowLabel = false;
							columnSeries1.EnableTooltip = true;
							columnSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen },
							};
							columnSeries1.ResumeNotification();

							// selectedYearMinus1 and selectedYearMinus2 are declared inside this
							// case, but their scope is the whole switch block. That is why the
							// MMPMY case can assign them without declaring them again.
							int selectedYearMinus1 = GlobalValues.SelectedYear - 1;
							columnSeries2.SuspendNotification();
							columnSeries2.ItemsSource = monthlyMilkProductionChartModel.Data2;
							columnSeries2.XBindingPath = "Month";
							columnSeries2.YBindingPath = "Data1";
							columnSeries2.Label = selectedYearMinus1.ToString();
							columnSeries2.DataMarker = new ChartDataMarker();
							columnSeries2.DataMarker.ShowLabel = false;
							columnSeries2.EnableTooltip = true;
							columnSeries2.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed },
							};
							columnSeries2.ResumeNotification();

							// Derived from selectedYearMinus1, so it equals SelectedYear - 2.
							int selectedYearMinus2 = selectedYearMinus1 - 1;
							columnSeries3.SuspendNotification();
							columnSeries3.ItemsSource = monthlyMilkProductionChartModel.Data3;
							columnSeries3.XBindingPath = "Month";
							columnSeries3.YBindingPath = "Data1";
							columnSeries3.Label = selectedYearMinus2.ToString();
							columnSeries3.DataMarker = new ChartDataMarker();
							columnSeries3.DataMarker.ShowLabel = false;
							columnSeries3.EnableTooltip = true;
							columnSeries3.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple },
							};
							columnSeries3.ResumeNotification();

							zoomPanBehavior.EnableSelectionZooming = true;

							// The three non-stacking column series share the Month categories, so
							// each month shows one column per year next to the others.
							chart.Title.Text = "Milk Prodution Per Cow";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(columnSeries1);
							chart.Series.Add(columnSeries2);
							chart.Series.Add(columnSeries3);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.MMPMY:
							monthlyMilkProductionMultipleYearsChartModel = new MonthlyMilkProductionMultipleYearsChartModel();

							primaryAxis.Title.Text = "Month";

							lineSeries1.SuspendNotification();
							// Same year mapping and colors as the MMP case, but each year is drawn
							// as a line so that years compare as curves across the months.
							lineSeries1.ItemsSource = monthlyMilkProductionMultipleYearsChartModel.Data1;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = GlobalValues.SelectedYear.ToString();
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartGreen },
							};
							lineSeries1.ResumeNotification();

							// Assigned rather than declared, since the name comes from the MMP
							// case's declaration. A value is required here because that case's
							// assignment does not run when this case is chosen.
							selectedYearMinus1 = GlobalValues.SelectedYear - 1;
							lineSeries2.SuspendNotification();
							lineSeries2.ItemsSource = monthlyMilkProductionMultipleYearsChartModel.Data2;
							lineSeries2.XBindingPath = "Month";
							lineSeries2.YBindingPath = "Data1";
							lineSeries2.Label = selectedYearMinus1.ToString();
							lineSeries2.DataMarker = new ChartDataMarker();
							lineSeries2.DataMarker.ShowLabel = false;
							lineSeries2.EnableTooltip = true;
							lineSeries2.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed },
							};
							lineSeries2.ResumeNotification();

							// Again derived from the value just assigned, giving SelectedYear - 2
							// for the third line.
							selectedYearMinus2 = selectedYearMinus1 - 1;
							lineSeries3.SuspendNotification();
							lineSeries3.ItemsSource = monthlyMilkProductionMultipleYearsChartModel.Data3;
							lineSeries3.XBindingPath = "Month";
							lineSeries3.YBindingPath = "Data1";
							lineSeries3.Label = selectedYearMinus2.ToString();
							lineSeries3.DataMarker = new ChartDataMarker();
							lineSeries3.DataMarker.ShowLabel = false;
							lineSeries3.EnableTooltip = true;
							lineSeries3.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple },
							};
							lineSeries3.ResumeNotification();

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Monthly Milk Production";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(lineSeries1);
							chart.Series.Add(lineSeries2);
							chart.Series.Add(lineSeries3);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.MPL:
							monthlyProfitChartModel = new MonthlyProfitChartModel();

							primaryAxis.Title.Text = "Month";
							yAxis.OpposedPosition = true;

							// A single blue column series of Data1 on the default secondaryAxis,
							// with the same two-label category axis replacement as the CPL case.
							columnSeries1.ItemsSource = monthlyProfitChartModel.Data1;
							columnSeries1.XBindingPath = "Month";
							columnSeries1.YBindingPath = "Data1";
							columnSeries1.Label = "Monthly Profit / Loss";
							columnSeries1.DataMarker = new ChartDataMarker();
							columnSeries1.DataMarker.ShowLabel = false;
							columnSeries1.EnableTooltip = true;
							columnSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue },
							};

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Monthly Profit";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.PrimaryAxis = new CategoryAxis()
							{
								Interval = 2,
								LabelPlacement = LabelPlacement.BetweenTicks

							};
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(columnSeries1);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.MPM:
							monthlyProfitMargin = new MonthlyProfitMargin();

							primaryAxis.Title.Text = "Month";
							yAxis.OpposedPosition = true;

							// A single red line of Data1 on the default secondaryAxis.
							lineSeries1.ItemsSource = monthlyProfitMargin.Data1;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "Monthly Profit Margin";
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed },
							};

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Monthly Profit Margin";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.PrimaryAxis = new CategoryAxis()
							{
								Interval = 2,
								LabelPlacement = LabelPlacement.BetweenTicks

							};
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(lineSeries1);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.MPPC:
							milkProcutionPerCowChartModel = new MilkProcutionPerCowChartModel();

							primaryAxis.Title.Text = "Month";

							lineSeries1.SuspendNotification();
							lineSeries1.ItemsSource = milkProcutionPerCowChartModel.Data1;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							// Only two years here: Data1 in red, labelled with the selected year,
							// and Data2 in purple, labelled with the year before.
							lineSeries1.Label = GlobalValues.SelectedYear.ToString();
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed },
							};
							lineSeries1.ResumeNotification();

							// A separate name is needed because selectedYearMinus1 is already
							// declared in the same switch scope, and declaring it again would not
							// compile.
							int selectedYearMinus1Mppc = GlobalValues.SelectedYear - 1;
							lineSeries2.SuspendNotification();
							lineSeries2.ItemsSource = milkProcutionPerCowChartModel.Data2;
							lineSeries2.XBindingPath = "Month";
							lineSeries2.YBindingPath = "Data1";
							lineSeries2.Label = selectedYearMinus1Mppc.ToString();
							lineSeries2.DataMarker = new ChartDataMarker();
							lineSeries2.DataMarker.ShowLabel = false;
							lineSeries2.EnableTooltip = true;
							lineSeries2.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartPurple },
							};
							lineSeries2.ResumeNotification();

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Milk Procution Per Cow";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(lineSeries1);
							chart.Series.Add(lineSeries2);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.OPAPPC:
							openingProfitAndProductionPerCowChartModel = new OpeningProfitAndProductionPerCowChartModel();

							primaryAxis.Title.Text = "Month";
							// The Data1 columns, labelled Milk Per Cow, go on secondaryAxis, and
							// the Data2 profit line goes on the opposed yAxis titled Operating
							// Profit Per Cow.
							secondaryAxis.Title.Text = "Milk Per Cow";
							yAxis.OpposedPosition = true;
							yAxis.Title.Text = "Operating Profit Per Cow";

							columnSeries1.ItemsSource = openingProfitAndProductionPerCowChartModel.Data1;
							columnSeries1.XBindingPath = "Month";
							columnSeries1.YBindingPath = "Data1";
							columnSeries1.Label = "Milk Per Cow";
							columnSeries1.DataMarker = new ChartDataMarker();
							columnSeries1.DataMarker.ShowLabel = false;
							columnSeries1.EnableTooltip = true;
							columnSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue },
							};

							lineSeries1.ItemsSource = openingProfitAndProductionPerCowChartModel.Data2;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "Operating Profit Per Cow";
							lineSeries1.YAxis = yAxis;
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartRed },
							};

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "Opening Profit And Production Per Cow";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							// As in the CPL case, the chart keeps this fresh category axis, so the
							// Month title set on primaryAxis is not displayed.
							chart.PrimaryAxis = new CategoryAxis()
							{
								Interval = 2,
								LabelPlacement = LabelPlacement.BetweenTicks

							};
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(columnSeries1);
							chart.Series.Add(lineSeries1);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.YTDMP:
							yTDMilkProductionChartModel = new YTDMilkProductionChartModel();

							primaryAxis.Title.Text = "Month";
							yAxis.OpposedPosition = true;

							// A single blue line of Data1 on the default secondaryAxis, with the
							// same two-label category axis as the CPL case.
							lineSeries1.ItemsSource = yTDMilkProductionChartModel.Data1;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "Milk Production";
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue },
							};

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "YTD Milk Production";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.PrimaryAxis = new CategoryAxis()
							{
								Interval = 2,
								LabelPlacement = LabelPlacement.BetweenTicks

							};
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(lineSeries1);

							Content = new ScrollView { Content = chart };
							break;
						case ChartTypes.YTDPL:
							yTDProfitLossChartModel = new YTDProfitLossChartModel();

							primaryAxis.Title.Text = "Month";
							yAxis.OpposedPosition = true;

							// Same layout as the YTDMP case, bound to this model's Data1 with its
							// own label and title.
							lineSeries1.ItemsSource = yTDProfitLossChartModel.Data1;
							lineSeries1.XBindingPath = "Month";
							lineSeries1.YBindingPath = "Data1";
							lineSeries1.Label = "YTD Profit/Loss";
							lineSeries1.DataMarker = new ChartDataMarker();
							lineSeries1.DataMarker.ShowLabel = false;
							lineSeries1.EnableTooltip = true;
							lineSeries1.ColorModel = new ChartColorModel
							{
								Palette = ChartColorPalette.Custom,
								CustomBrushes = new ChartColorCollection { GlobalValues.ChartBlue },
							};

							zoomPanBehavior.EnableSelectionZooming = true;

							chart.Title.Text = "YTD Profit/Loss";
							chart.PrimaryAxis = primaryAxis;
							chart.SecondaryAxis = secondaryAxis;
							chart.Legend = new ChartLegend();
							chart.Legend.ToggleSeriesVisibility = true;
							chart.PrimaryAxis = new CategoryAxis()
							{
								Interval = 2,
								LabelPlacement = LabelPlacement.BetweenTicks

							};
							chart.ChartBehaviors.Add(zoomPanBehavior);
							chart.Series.Add(lineSeries1);

							Content = new ScrollView { Content = chart };
							break;
					}
					// Runs after any case, or none, has set Content; awaiting it lets the popup
					// finish closing before the method ends.
					await PopupNavigation.RemovePageAsync(loadingPopupPage);
				}
				else
				{
					// ShowMessage is not awaited, so Charts returns while the alert is still on
					// screen.
					ShowMessage("No Connection", "Please Connect to the Internet");
				}
			}
			catch (Exception ex)
			{
				// Shows the message of any exception raised while building the chart or by the
				// popup calls. Content keeps whatever was assigned before the failure.
				ShowMessage("Device says", ex.Message);
				await PopupNavigation.RemovePageAsync(loadingPopupPage);
			}
		}
		/// <summary>
		/// Creates a new instance of each of the fourteen chart models in declaration order and
		/// stores it in its property, without building any chart. The catch rethrows the same
		/// exception, so a failing constructor stops the remaining assignments, while the models
		/// created before it stay assigned. There is no await in the body, so all the work runs
		/// before the first return.
		/// </summary>
		public async void LoadChartsData()
		{
			try
			{
				cumulativeProfitLossChartModel = new CumulativeProfitLossChartModel();

				feedToMilkers100FodderAndProfit = new FeedToMilkers100FodderAndProfit();

				milkingCowDryMatterIntakeAndMilkProduction = new MilkingCowDryMatterIntakeAndMilkProduction();

				milkingCow100FodderAsHighQualityAndMilkProduction = new MilkingCow100FodderAsHighQualityAndMilkProduction();

				monthlyFarmerExpenses = new MonthlyFarmerExpenses();

				monthlyIncomeAndExpensesChartModel = new MonthlyIncomeAndExpensesChartModel();

				monthlyMilkProductionChartModel = new MonthlyMilkProductionChartModel();

				monthlyMilkProductionMultipleYearsChartModel = new MonthlyMilkProductionMultipleYearsChartModel();

				monthlyProfitChartModel = new MonthlyProfitChartModel();

				monthlyProfitMargin = new MonthlyProfitMargin();

				milkProcutionPerCowChartModel = new MilkProcutionPerCowChartModel();

				openingProfitAndProductionPerCowChartModel = new OpeningProfitAndProductionPerCowChartModel();

				yTDMilkProductionChartModel = new YTDMilkProductionChartModel();

				yTDProfitLossChartModel = new YTDProfitLossChartModel();
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// Shows an alert with MessageH as its title, MessagB as its body and a single Close
		/// button. Being async void, it cannot be awaited, so code after a call runs while the
		/// alert is still visible.
		/// </summary>
		public async void ShowMessage(string MessageH, string MessagB)
		{
			await DisplayAlert(MessageH, MessagB, "Close");
		}
	}
}
