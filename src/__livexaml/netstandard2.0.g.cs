namespace __livexaml {
    internal class ReflectedUdpClient {
        private System.Reflection.MethodInfo beginReceiveMethod;
        private System.Reflection.MethodInfo endReceiveMethod;
        public object Object {
            get;
            private set;
        }
        public ReflectedUdpClient(int port) {
            System.Type udpClientType = TypeLookup.FindType("System.Net.Sockets.UdpClient");
            System.Reflection.ConstructorInfo constructor = TypeLookup.GetConstructor(udpClientType, new System.Type[]{typeof(int)});
            System.Type endPointType = TypeLookup.FindType("System.Net.IPEndPoint");
            beginReceiveMethod = MethodLookup.GetMethod(udpClientType, "BeginReceive", true, new System.Type[]{typeof(System.AsyncCallback), typeof(object)});
            endReceiveMethod = MethodLookup.GetMethod(udpClientType, "EndReceive", true, new System.Type[]{typeof(System.IAsyncResult), endPointType.MakeByRefType()});
            Object = constructor.Invoke(new object[]{port});
        }
        public void BeginReceive(System.AsyncCallback callback, object state) {
            beginReceiveMethod.Invoke(Object, new object[]{callback, state});
        }
        public byte[] EndReceive(System.IAsyncResult result, ref object remoteEndPoint) {
            object[] arguments = new object[]{result, remoteEndPoint};
            byte[] received = (byte[])endReceiveMethod.Invoke(Object, arguments);
            remoteEndPoint = arguments[1];
            return received;
        }
    }
}
namespace DairyDevelopmentApp {
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("obj\\Release\\netstandard2.0\\App.xaml")]
    public class App : Xamarin.Forms.Application {
        public App() {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            MainPage = (new DairyDevelopmentApp.Pages.LoginPage());
        }
        protected override void OnStart() {
        }
        protected override void OnSleep() {
        }
        protected override void OnResume() {
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));
        }
        public interface INetworkConnection {
            bool IsConnected { get; }
            void CheckNetworkConnection();
        }
    }
    public class CumulativeProfitLossChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public CumulativeProfitLossChartModel() {
            var ChartData = oWebApiCalls.CumulativeProfitLoss();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
            }
            Data1 = newList1;
        }
    }
    public class FeedToMilkers100FodderAndProfit {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public FeedToMilkers100FodderAndProfit() {
            var ChartData = oWebApiCalls.FeedToMilkers100FodderAndProfit();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
            }
            Data1 = newList1;
            Data2 = newList2;
        }
    }
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("LoadingPopupPage.xaml")]
    public class LoadingPopupPage : Rg.Plugins.Popup.Pages.PopupPage {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator busyindicator;
        public LoadingPopupPage() {
            InitializeComponent();
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
            var resourceQuery = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
                AssemblyName = System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(LoadingPopupPage)).Assembly.GetName(),
                ResourcePath = "LoadingPopupPage.xaml"
            };
            if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceQuery)) {
                __InitComponentRuntime();
                return;
            }
            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) {
                var resourceXaml = global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType());
                if (resourceXaml != null) {
                    __InitComponentRuntime();
                    return;
                }
            }
            var __rootElement = new global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator();
            var __root = this;
            var __nameScope = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__root, __nameScope);
            ((global::Xamarin.Forms.Internals.INameScope)__nameScope).RegisterName("busyindicator", __rootElement);
            if (((global::Xamarin.Forms.Element)__rootElement).StyleId is null) {
                ((global::Xamarin.Forms.Element)__rootElement).StyleId = "busyindicator";
            }
            busyindicator = __rootElement;
            __root.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.CloseWhenBackgroundIsClickedProperty, false);
            ((global::Xamarin.Forms.BindableObject)__rootElement).SetValue(global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator.AnimationTypeProperty, (global::Syncfusion.SfBusyIndicator.XForms.AnimationTypes)6);
            ((global::Xamarin.Forms.BindableObject)__rootElement).SetValue(global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator.ViewBoxWidthProperty, 70);
            ((global::Xamarin.Forms.BindableObject)__rootElement).SetValue(global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator.ViewBoxHeightProperty, 70);
            ((global::Xamarin.Forms.BindableObject)__rootElement).SetValue(global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator.TextColorProperty, global::Xamarin.Forms.Color.White);
            __root.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, __rootElement);
        }
        void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(LoadingPopupPage));
            busyindicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator>(this, "busyindicator");
        }
    }
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("MainPage.xaml")]
    public class MainPage : Xamarin.Forms.MasterDetailPage {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        public global::Xamarin.Forms.ListView navigationDrawerList;
        public System.Collections.Generic.List<global::DairyDevelopmentApp.ManuItems.MasterPageItems> menuList { get; set; }
        async void OnMenuItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e) {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected) {
                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(loadingPage, true);
                    var item = (DairyDevelopmentApp.ManuItems.MasterPageItems)e.SelectedItem;
                    var page = item.TargetType;
                    if (item.Title.ToString() != "Log Out") {
                        Detail = new Xamarin.Forms.NavigationPage((Xamarin.Forms.Page)System.Activator.CreateInstance(page));
                        IsPresented = false;
                    } else {
                        App.Current.MainPage = new DairyDevelopmentApp.Pages.LoginPage();
                        IsPresented = false;
                    }
                    await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(loadingPage, true);
                    IsPresented = false;
                } else {
                    ShowMessage("Connection", "Please Connect to the Internet");
                    await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(loadingPage, true);
                }
            } catch (System.Exception ex) {
                ShowMessage("Device says", ex.Message);
                await Rg.Plugins.Popup.Services.PopupNavigation.RemovePageAsync(loadingPage, true);
            }
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MainPage() {
            try {
                this.InitializeComponent();
                var label = new Xamarin.Forms.Label();
                label.Text = "V" + Xamarin.Forms.DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();
                menuList = new System.Collections.Generic.List<DairyDevelopmentApp.ManuItems.MasterPageItems>();
                Common.GlobalValues.PasswordResetMode = (int)Common.@enum.PasswordResetMode.PasswordReset;
                var masterPageItem1 = new DairyDevelopmentApp.ManuItems.MasterPageItems();
                masterPageItem1.Title = "Dashboard";
                masterPageItem1.Icon = "ic_Home.png";
                masterPageItem1.TargetType = typeof(DairyDevelopmentApp.Pages.Dashboard);
                var masterPageItem2 = new DairyDevelopmentApp.ManuItems.MasterPageItems();
                masterPageItem2.Title = "Farm Data";
                masterPageItem2.Icon = "ic_FarmData.png";
                masterPageItem2.TargetType = typeof(DairyDevelopmentApp.Pages.FarmData);
                var masterPageItem3 = new DairyDevelopmentApp.ManuItems.MasterPageItems();
                masterPageItem3.Title = "Annual P & L";
                masterPageItem3.Icon = "ic_Chart.png";
                masterPageItem3.TargetType = typeof(DairyDevelopmentApp.Pages.AnualPNL);
                var masterPageItem4 = new DairyDevelopmentApp.ManuItems.MasterPageItems();
                masterPageItem4.Title = "Password Reset";
                masterPageItem4.Icon = "personal_data.png";
                masterPageItem4.TargetType = typeof(DairyDevelopmentApp.Pages.ResetPassword);
                var masterPageItem5 = new DairyDevelopmentApp.ManuItems.MasterPageItems();
                masterPageItem5.Title = "Log Out";
                masterPageItem5.Icon = "ic_LogOut.png";
                masterPageItem5.TargetType = typeof(DairyDevelopmentApp.Pages.LoginPage);
                menuList.Add(masterPageItem1);
                menuList.Add(masterPageItem2);
                menuList.Add(masterPageItem3);
                menuList.Add(masterPageItem4);
                menuList.Add(masterPageItem5);
                navigationDrawerList.ItemsSource = menuList;
                Detail = new Xamarin.Forms.NavigationPage((Xamarin.Forms.Page)System.Activator.CreateInstance(typeof(DairyDevelopmentApp.Pages.Dashboard)));
                Icon = "ic_Menue.png";
                BindingContext = new { Image = "nav_header.jpg", Version = label.Text };
                MasterBehavior = Xamarin.Forms.MasterBehavior.Popover;
            } catch (System.Exception ex) {
                ShowMessage("Device says", ex.Message);
            }
        }
        public async void ShowMessage(string MessageH, string MessagB) {
            await this.DisplayAlert(MessageH, MessagB, "Close");
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(MainPage));
            navigationDrawerList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "navigationDrawerList");
        }
    }
    public class MilkingCow100FodderAsHighQualityAndMilkProduction {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MilkingCow100FodderAsHighQualityAndMilkProduction() {
            var ChartData = oWebApiCalls.MilkingCow100FodderAsHighQualityAndMilkProduction();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
            }
            Data1 = newList1;
            Data2 = newList2;
        }
    }
    public class MilkingCowDryMatterIntakeAndMilkProduction {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data3 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data4 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MilkingCowDryMatterIntakeAndMilkProduction() {
            var ChartData = oWebApiCalls.MilkingCowDryMatterIntakeAndMilkProduction();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList3 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList4 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
                newList3.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data3));
                newList4.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data4));
            }
            Data1 = newList1;
            Data2 = newList2;
            Data3 = newList3;
            Data4 = newList4;
        }
    }
    public class MilkProcutionPerCowChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MilkProcutionPerCowChartModel() {
            var ChartData = oWebApiCalls.MilkProcutionPerCow();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
            }
            Data1 = newList1;
            Data2 = newList2;
        }
    }
    public class MonthlyFarmerExpenses {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MonthlyFarmerExpenses() {
            var ChartData = oWebApiCalls.MonthlyFarmerExpenses();
            Data = ChartData;
        }
    }
    public class MonthlyIncomeAndExpensesChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data3 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data4 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MonthlyIncomeAndExpensesChartModel() {
            var ChartData = oWebApiCalls.GetMonthlyIncomeAndExpenses();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList3 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList4 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
                newList3.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data3));
                newList4.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data4));
            }
            Data1 = newList1;
            Data2 = newList2;
            Data3 = newList3;
            Data4 = newList4;
        }
    }
    public class MonthlyMilkProductionChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data3 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MonthlyMilkProductionChartModel() {
            try {
                var ChartData = oWebApiCalls.MonthlyMilkProduction();
                var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                var newList3 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                foreach (var item in ChartData) {
                    newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                    newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
                    newList3.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data3));
                }
                Data1 = newList1;
                Data2 = newList2;
                Data3 = newList3;
            }catch(System.Exception ex) {
                throw ex;
            }
        }
    }
    public class MonthlyMilkProductionMultipleYearsChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data3 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MonthlyMilkProductionMultipleYearsChartModel() {
            try {
                var ChartData = oWebApiCalls.MonthlyMilkProductionMultipleYears();
                var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                var newList3 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                foreach (var item in ChartData) {
                    newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                    newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
                    newList3.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data3));
                }
                Data1 = newList1;
                Data2 = newList2;
                Data3 = newList3;
            } catch (System.Exception ex) {
                throw ex;
            }
        }
    }
    public class MonthlyProfitChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MonthlyProfitChartModel() {
            var ChartData = oWebApiCalls.MonthlyProfit();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
            }
            Data1 = newList1;
        }
    }
    public class MonthlyProfitMargin {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public MonthlyProfitMargin() {
            var ChartData = oWebApiCalls.MonthlyProfitMargin();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
            }
            Data1 = newList1;
        }
    }
    public class OpeningProfitAndProductionPerCowChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public OpeningProfitAndProductionPerCowChartModel() {
            var ChartData = oWebApiCalls.GetOpeningProfitAndProductionPerCow();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
            }
            Data1 = newList1;
            Data2 = newList2;
        }
    }
    public class YTDMilkProductionChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data2 {
            get;
            set;
        }
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data3 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public YTDMilkProductionChartModel() {
            try {
                var ChartData = oWebApiCalls.YTDMilkProduction();
                var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                var newList2 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                var newList3 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
                foreach (var item in ChartData) {
                    newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
                    newList2.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data2));
                    newList3.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data3));
                }
                Data1 = newList1;
                Data2 = newList2;
                Data3 = newList3;
            }catch(System.Exception ex) {
                throw ex;
            }
        }
    }
    public class YTDProfitLossChartModel {
        public System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel> Data1 {
            get;
            set;
        }
        DairyDevelopmentApp.Common.WebApiCalls oWebApiCalls = new DairyDevelopmentApp.Common.WebApiCalls();
        public YTDProfitLossChartModel() {
            var ChartData = oWebApiCalls.YTDProfitLoss();
            var newList1 = new System.Collections.Generic.List<DairyDevelopmentApp.Models.ChartModel>();
            foreach (var item in ChartData) {
                newList1.Add(new DairyDevelopmentApp.Models.ChartModel(item.Month.ToString(), item.Data1));
            }
            Data1 = newList1;
        }
    }
}
