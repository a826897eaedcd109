// Stand-in for the app's web service (not available here): an ASP.NET Core minimal API that holds its
// state in memory, seeded from seed.json beside it, and compiles the app's src/Models as its contracts.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using DairyDevelopmentApp.Models;

var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
var tokens = new HashSet<string>();
// Farm records and secondary metrics, keyed by (type, companyId, farmerId, year, month).
var records = new Dictionary<(Type, int, string, int, int), object>();
var monthNames = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames;
var gate = new SemaphoreSlim(1);
var app = WebApplication.CreateBuilder(args).Build();

app.Use(async (context, next) =>
{
    await gate.WaitAsync();
    try
    {
        // A call sent with a bearer token is refused unless `token` issued that token.
        string authorization = context.Request.Headers.Authorization;
        if (authorization != null && authorization.StartsWith("Bearer") && !tokens.Contains(authorization.Substring(6).Trim()))
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        else
            await next();
    }
    finally
    {
        gate.Release();
    }
});

#region Tokens, users, suppliers, countries, mail settings
app.MapPost("/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    if (form["grant_type"] != "password")
        return Results.BadRequest();
    string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
    tokens.Add(token);
    return Results.Json(new TokenModel { access_token = token });
});

app.MapPost("/api/User/IsUserValid", (User login) =>
{
    var user = seed.Users.Find(u => u.FarmerId == login.FarmerId && u.Password == login.Password);
    // Status (@enum.Status): 1 Active, 2 Pending, 3 Inactive, 4 Reset_Password, 5 Forgot_Password, 6 Email_Confirmation.
    int status = user == null ? 0 : user.Status;
    var result = new UserViewModel { FarmerId = login.FarmerId, LoginStatus = status switch { 1 => 8, 2 or 6 => 1, 4 => 4, 5 => 5, _ => 0 } };
    if (status == 1)
    {
        result.CompanyId = user.CompanyId;
        result.Name = user.Name;
        result.NotificationStatus = user.NotificationStatus;
    }
    return result;
});

app.MapPost("/api/Supplier/InsertSupplierDetails", (SupplierUserMaintain details) =>
{
    if (seed.Suppliers.Exists(s => s.SupplierId == details.oSuppliers.SupplierId))
        return false;
    seed.Suppliers.Add(details.oSuppliers);
    seed.Users.Add(details.oUser);
    return true;
});

app.MapPost("/api/User/EmailAuthorise", (User change) =>
{
    var user = seed.Users.Find(u => u.CompanyId == change.CompanyId && u.FarmerId == change.FarmerId);
    if (user == null)
        return false;
    user.Status = change.Status;
    return true;
});

app.MapPost("/api/User/PasswordReset", (User change) =>
{
    var user = seed.Users.Find(u => u.FarmerId == change.FarmerId);
    if (user == null)
        return false;
    user.Password = change.Password;
    user.Status = change.Status;
    if (change.NotificationStatus != 0)
        user.NotificationStatus = change.NotificationStatus;
    return true;
});

app.MapPost("/api/User/UpdateCountry", (SupplierUserMaintain change) =>
{
    var user = seed.Users.Find(u => u.FarmerId == change.oUser.FarmerId);
    var supplier = seed.Suppliers.Find(s => s.SupplierId == change.oSuppliers.SupplierId);
    if (user == null || supplier == null)
        return false;
    user.CompanyId = change.oUser.CompanyId;
    user.NotificationStatus = change.oUser.NotificationStatus;
    supplier.CompanyId = change.oSuppliers.CompanyId;
    return true;
});

app.MapGet("/api/Supplier/GetSupplierEmail", (int companyId, string supplierId) =>
    Results.Json(seed.Suppliers.Find(s => s.SupplierId == supplierId && (companyId == 0 || s.CompanyId == companyId))));
app.MapGet("/api/Supplier/GetSuppliers", (int companyId) => seed.Suppliers.FindAll(s => companyId == 0 || s.CompanyId == companyId));
app.MapGet("/api/Country/GetCountries", () => seed.Countries);
app.MapGet("/api/MailData/GetMailData", (int companyId) => seed.MailData);
#endregion

#region Farm records
T Get<T>(int companyId, string farmerId, int year, int month) where T : class =>
    records.TryGetValue((typeof(T), companyId, farmerId, year, month), out var record) ? (T)record : null;

IEnumerable<T> Months<T>(int companyId, string farmerId, int year) where T : class =>
    Enumerable.Range(1, 12).Select(month => Get<T>(companyId, farmerId, year, month)).Where(record => record != null);

(Type, int, string, int, int) Key(object record)
{
    dynamic r = record;
    return (record.GetType(), r.CompanyId, r.FarmerId, r.Year, r.Month);
}

void Records<T>(string area, string name, string getRoute) where T : class, new()
{
    app.MapGet($"/api/{area}/{getRoute}", (int companyId, string farmerId, int year, int month) =>
        Results.Json(Get<T>(companyId, farmerId, year, month)));
    app.MapPost($"/api/{area}/Insert{name}", (T record) => records.TryAdd(Key(record), record));
    app.MapPost($"/api/{area}/Update{name}", (T record) =>
    {
        if (!records.ContainsKey(Key(record)))
            return false;
        records[Key(record)] = record;
        return true;
    });
    // One record whose amounts are the sums over the year's months.
    app.MapGet($"/api/{area}/GetTotal{name}", (int companyId, string farmerId, int year) =>
    {
        var total = new T();
        dynamic t = total;
        t.CompanyId = companyId;
        t.FarmerId = farmerId;
        t.Year = year;
        foreach (var property in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(decimal?) || p.PropertyType == typeof(int?)))
        {
            decimal sum = Months<T>(companyId, farmerId, year).Sum(r => Convert.ToDecimal(property.GetValue(r) ?? 0));
            property.SetValue(total, Convert.ChangeType(sum, Nullable.GetUnderlyingType(property.PropertyType)));
        }
        return total;
    });
}

Records<FarmerMaster>("Master", "FarmerMaster", "Get");
Records<FarmerExpense>("Expense", "FarmerExpense", "GetFarmerExpense");
Records<FarmerFeed>("Feed", "FarmerFeed", "GetFarmerFeed");
Records<FarmerHerd>("Herd", "FarmerHerd", "GetFarmerHerd");
Records<FarmerIncome>("Income", "FarmerIncome", "GetFarmerIncome");
Records<LabourFinance>("Labour", "LabourFinance", "GetLabourFinance");

app.MapGet("/api/common/getyears", (int companyId) =>
{
    var years = records.Keys.Where(k => k.Item2 == companyId).Select(k => k.Item4).Distinct().OrderBy(y => y).ToList();
    return (years.Count > 0 ? years : new List<int> { DateTime.Today.Year }).Select(y => y.ToString());
});
#endregion

#region Secondary metrics
static decimal V(decimal? value) => value ?? 0;
static decimal Div(decimal a, decimal b) => b == 0 ? 0 : a / b;

app.MapGet("/api/Chart/ExecSecondaryMetrics", (int companyId, string farmerId, int year, int month) =>
{
    var herd = Get<FarmerHerd>(companyId, farmerId, year, month) ?? new FarmerHerd();
    var feed = Get<FarmerFeed>(companyId, farmerId, year, month) ?? new FarmerFeed();
    var income = Get<FarmerIncome>(companyId, farmerId, year, month) ?? new FarmerIncome();
    var expense = Get<FarmerExpense>(companyId, farmerId, year, month) ?? new FarmerExpense();
    var labour = Get<LabourFinance>(companyId, farmerId, year, month) ?? new LabourFinance();
    decimal days = DateTime.DaysInMonth(year, month);
    var m = new SecondaryMetrics { CompanyId = companyId, FarmerId = farmerId, Year = year, Month = month };
    m.TotMC = V(herd.MilkingCowsPregnant) + V(herd.MilkingCowsEmpty);
    m.TotDC = V(herd.DryCowsPregnant) + V(herd.DryCowsEmpty);
    m.TotYS = V(herd.YoungStockPregnant) + V(herd.YoungStockEmpty);
    // Feed amounts are kg per head per day, costs a price per kg.
    m.TotConcentrateCost = (V(feed.ConcentrateMilking) * m.TotMC + V(feed.ConcentrateDry) * m.TotDC + V(feed.ConcentrateYoung) * m.TotYS) * days * V(feed.ConcentrateCost);
    m.TotByProductCost = (V(feed.ByProductMilking) * m.TotMC + V(feed.ByProductDry) * m.TotDC + V(feed.ByProductYoung) * m.TotYS) * days * V(feed.ByProductCost);
    m.TotFeedCost = m.TotConcentrateCost + m.TotByProductCost;
    m.TotCostLabor = V(labour.PaidLabour) + V(labour.OtherLabour);
    m.OtherCost = V(expense.Electricity) + V(expense.Fuel) + V(expense.Fertiliser) + V(expense.FarmSupplies) + V(expense.AlAndBreeding)
        + V(expense.AnimalHealth) + V(expense.MineralsSupplement) + V(expense.RepairsAndMaintenance) + V(expense.OtherExpense)
        + V(labour.LandRentalCost) + V(labour.BankRePayments) + V(labour.CapitalExpendture) + V(labour.Insurance);
    m.TotOperatingIncome = V(income.MilkIncome) + V(income.StockIncome) + V(income.OtherIncome);
    m.TotOperatingCost = m.TotFeedCost + m.TotCostLabor + m.OtherCost;
    m.OP = m.TotOperatingIncome - m.TotOperatingCost;
    m.OPPerMC = Div(m.OP, m.TotMC);
    m.OPMargin = Div(m.OP, m.TotOperatingIncome) * 100;
    m.AvgMilkPerMC = Div(Div(V(herd.MonthlyMilkVolume), m.TotMC), days);
    m.AvgMilkPrice = Div(V(income.MilkIncome), V(herd.MonthlyMilkVolume));
    m.MCFodderDMICow = V(feed.FodderHighQMilking) + V(feed.FodderLowQMilking) + V(feed.ConservedFodderMilking);
    m.MCConcentrateDMICow = V(feed.ConcentrateMilking);
    m.MCByProductDMICow = V(feed.ByProductMilking);
    m.MCDMICow = m.MCFodderDMICow + m.MCConcentrateDMICow + m.MCByProductDMICow;
    m.MCProportionFodderasHQ = Div(V(feed.FodderHighQMilking), m.MCFodderDMICow) * 100;
    records[Key(m)] = m;
    return true;
});

app.MapGet("/api/SecondaryMetrics/GetTotalSecondaryMetrics", (int companyId, string farmerId, int year) =>
{
    var months = Months<SecondaryMetrics>(companyId, farmerId, year).ToList();
    int count = months.Count;
    return new SecondaryMetrics
    {
        CompanyId = companyId,
        FarmerId = farmerId,
        Year = year,
        TotMC = Div(months.Sum(m => m.TotMC), count),
        TotDC = Div(months.Sum(m => m.TotDC), count),
        TotYS = Div(months.Sum(m => m.TotYS), count),
        TotConcentrateCost = months.Sum(m => m.TotConcentrateCost),
        TotByProductCost = months.Sum(m => m.TotByProductCost),
        TotFeedCost = months.Sum(m => m.TotFeedCost),
        TotCostLabor = months.Sum(m => m.TotCostLabor),
        OtherCost = months.Sum(m => m.OtherCost),
        TotOperatingCost = months.Sum(m => m.TotOperatingCost),
        AvgMilkPrice = Div(Months<FarmerIncome>(companyId, farmerId, year).Sum(i => V(i.MilkIncome)),
            Months<FarmerHerd>(companyId, farmerId, year).Sum(h => V(h.MonthlyMilkVolume))),
    };
});
#endregion

#region Charts: one point a month, Jan to Dec, 0 where nothing is stored
SecondaryMetrics M(int companyId, string farmerId, int year, int month) =>
    Get<SecondaryMetrics>(companyId, farmerId, year, month) ?? new SecondaryMetrics();
decimal Volume(int companyId, string farmerId, int year, int month) =>
    V(Get<FarmerHerd>(companyId, farmerId, year, month)?.MonthlyMilkVolume);
// Sum of value over the months of the year up to and including month.
decimal ToDate(int month, Func<int, decimal> value) => Enumerable.Range(1, month).Sum(value);

void Chart<T>(string route, Func<int, string, int, int, string, T> point) =>
    app.MapGet("/api/Chart/" + route, (int companyId, string farmerId, int year) =>
        Enumerable.Range(1, 12).Select(month => point(companyId, farmerId, year, month, monthNames[month - 1])).ToList());

Chart("GetMonthlyIncomeAndExpenses", (c, f, y, m, name) =>
    new ChartModel4(name, M(c, f, y, m).TotFeedCost, M(c, f, y, m).TotCostLabor, M(c, f, y, m).OtherCost, M(c, f, y, m).TotOperatingIncome));
Chart("MilkingCowDryMatterIntakeAndMilkProduction", (c, f, y, m, name) =>
    new ChartModel4(name, M(c, f, y, m).MCFodderDMICow, M(c, f, y, m).MCConcentrateDMICow, M(c, f, y, m).MCByProductDMICow, M(c, f, y, m).AvgMilkPerMC));
Chart("MilkingCow100FodderAsHighQualityAndMilkProduction", (c, f, y, m, name) =>
    new ChartModel2(name, M(c, f, y, m).MCProportionFodderasHQ, M(c, f, y, m).AvgMilkPerMC));
Chart("FeedToMilkers100FodderAndProfit", (c, f, y, m, name) => new ChartModel2(name, M(c, f, y, m).OPPerMC, M(c, f, y, m).MCDMICow));
Chart("GetOpeningProfitAndProductionPerCow", (c, f, y, m, name) => new ChartModel2(name, M(c, f, y, m).AvgMilkPerMC, M(c, f, y, m).OPPerMC));
Chart("MonthlyProfit", (c, f, y, m, name) => new ChartModel(name, M(c, f, y, m).OP));
Chart("MonthlyProfitMargin", (c, f, y, m, name) => new ChartModel(name, M(c, f, y, m).OPMargin));
Chart("YTDProfitLoss", (c, f, y, m, name) => new ChartModel(name, ToDate(m, i => M(c, f, y, i).OP)));
Chart("CumulativeProfitLoss", (c, f, y, m, name) => new ChartModel(name,
    records.Values.OfType<SecondaryMetrics>().Where(s => s.CompanyId == c && s.FarmerId == f && s.Year < y).Sum(s => s.OP) + ToDate(m, i => M(c, f, y, i).OP)));
Chart("MilkProcutionPerCow", (c, f, y, m, name) => new ChartModel2(name, M(c, f, y, m).AvgMilkPerMC, M(c, f, y - 1, m).AvgMilkPerMC));
Chart("MonthlyMilkProduction", (c, f, y, m, name) =>
    new ChartModel3(name, M(c, f, y, m).AvgMilkPerMC, M(c, f, y - 1, m).AvgMilkPerMC, M(c, f, y - 2, m).AvgMilkPerMC));
Chart("MonthlyMilkProductionMultipleYears", (c, f, y, m, name) =>
    new ChartModel3(name, Volume(c, f, y, m), Volume(c, f, y - 1, m), Volume(c, f, y - 2, m)));
Chart("YTDMilkProduction", (c, f, y, m, name) =>
    new ChartModel3(name, ToDate(m, i => Volume(c, f, y, i)), ToDate(m, i => Volume(c, f, y - 1, i)), ToDate(m, i => Volume(c, f, y - 2, i))));

// One point per expense of the month: its name and amount.
app.MapGet("/api/Chart/MonthlyFarmerExpenses", (int companyId, string farmerId, int year, int month) =>
{
    var expense = Get<FarmerExpense>(companyId, farmerId, year, month);
    return typeof(FarmerExpense).GetProperties().Where(p => expense != null && p.PropertyType == typeof(decimal?) && p.GetValue(expense) != null)
        .Select(p => new ChartModel(p.Name, (decimal)p.GetValue(expense))).ToList();
});
#endregion

app.Run();

class Seed
{
    public List<Country> Countries { get; set; }
    public List<Suppliers> Suppliers { get; set; }
    public List<User> Users { get; set; }
    public MailData MailData { get; set; }
}
