/*
 * Wraps each call the app makes to its web API, plus one token endpoint and one external country
 * list, as blocking methods. Each method builds a fresh HttpClient, sends one GET or POST, and
 * turns the JSON reply into a model with Newtonsoft. The scope of a request comes from the shared
 * GlobalValues state: base URLs, bearer token, company, farmer, selected year and selected month.
 * Those must be set before a call. UpdateDataSource and TotalUpdateDataSource run the monthly or
 * yearly getters in sequence and store each result in GlobalDataSource. Most getters rethrow
 * failures, while the POST methods that return a bool or a user model swallow them and return a
 * default.
 */
using DairyDevelopmentApp.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace DairyDevelopmentApp.Common
{
    /// <summary>
    /// Has no fields of its own. Every method reads what it needs from GlobalValues at call time,
    /// so one instance can be reused freely and two instances behave identically.
    /// </summary>
    public class WebApiCalls
    {
        /// <summary>
        /// Refreshes the month-scoped data sets. Each private getter sends SelectedYear and
        /// SelectedMonth, and its result overwrites the matching GlobalDataSource property. The six
        /// calls run one after another on the calling thread. If one throws, the properties
        /// assigned before it already hold new data and the rest keep their old values, because
        /// nothing here catches. SecondaryMetricsData is not touched on this path.
        /// </summary>
        public void UpdateDataSource()
        {
            // Assignment order matters only on failure: expense is fetched first, so it is the
            // property most likely to be fresh after a partial refresh.
            GlobalDataSource.FarmerExpenseData = GetFarmerExpense();
            GlobalDataSource.FarmerFeedData = GetFarmerFeed();
            GlobalDataSource.FarmerHerdData = GetFarmerHerd();
            GlobalDataSource.FarmerIncomeData = GetFarmerIncome();
            GlobalDataSource.FarmerMasterData = GetFarmerMaster();
            // LabourAllocationData is filled from the Labour/GetLabourFinance action, so the value
            // stored is a LabourFinance.
            GlobalDataSource.LabourAllocationData = GetLabourAllocation();
        }
        /// <summary>
        /// Yearly counterpart of UpdateDataSource. The Total getters send SelectedYear without the
        /// month, except labour finance, which still appends it. They overwrite the same six
        /// GlobalDataSource properties plus SecondaryMetricsData. Both refresh methods write the
        /// same properties, so whichever ran last decides whether GlobalDataSource holds monthly or
        /// yearly figures.
        /// </summary>
        public void TotalUpdateDataSource()
        {
            GlobalDataSource.FarmerExpenseData = GetTotalFarmerExpense();
            GlobalDataSource.FarmerFeedData = GetTotalFarmerFeed();
            GlobalDataSource.FarmerHerdData = GetTotalFarmerHerd();
            GlobalDataSource.FarmerIncomeData = GetTotalFarmerIncome();
            GlobalDataSource.FarmerMasterData = GetTotalFarmerMaster();
            GlobalDataSource.LabourAllocationData = GetTotalLabourFinance();
            // Only this refresh path sets SecondaryMetricsData. After a later monthly refresh it
            // still holds the last yearly value.
            GlobalDataSource.SecondaryMetricsData = GetTotalSecondaryMetrics();
        }



        /// <summary>
        /// Posts the farmer id and password as a JSON User body and returns the server's
        /// UserViewModel. A non-success status or any exception yields the empty UserViewModel
        /// built below. Callers must therefore inspect its contents, not wait for null or an
        /// exception, to detect a rejected login.
        /// </summary>
        public UserViewModel IsUserValid(string farmerId, string password)
        {
            // Default returned on every failure path. It is replaced only after a success status
            // and a completed deserialization.
            UserViewModel oUser = new UserViewModel();

            try
            {
                DairyDevelopmentApp.Models.User user = new DairyDevelopmentApp.Models.User();
                user.FarmerId = farmerId;
                user.Password = password;

                // A new HttpClient for this one call, disposed when the using block ends. Its
                // default headers start empty, so the Authorization header below is added exactly
                // once.
                using (var httpClient = new HttpClient())
                {
                    // The path is relative and is resolved against BaseAddress by standard URI
                    // rules. A base path of /api/ gives /api/User/IsUserValid. Without the
                    // trailing slash, /api loses its last segment and the request goes to
                    // /User/IsUserValid.
                    string url = "User/IsUserValid";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    // Serializes the User with Newtonsoft and sends it as a UTF-8 body with the
                    // application/json content type.
                    var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");

                    // The token is read at send time. If GlobalValues.Token is null, the header
                    // value is just "Bearer " because string concatenation treats null as empty.
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    // .Result blocks the calling thread until the POST completes. A transport
                    // failure or timeout surfaces as an AggregateException wrapping the underlying
                    // exception, which the catch below absorbs.
                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // If the body is the JSON literal null, Newtonsoft returns null and
                            // oUser becomes null. A null result can therefore only come from a
                            // successful status.
                            oUser = JsonConvert.DeserializeObject<UserViewModel>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is caught and not rethrown, so execution falls through and returns
                // the default user.
                string err = ex.Message;
            }
            return oUser;
        }

        /// <summary>
        /// Posts a SupplierUserMaintain as JSON to User/UpdateCountry and returns the bool the
        /// server sends back. False covers three cases callers cannot tell apart: the server
        /// answered false, the status was not a success, or any step threw.
        /// </summary>
        internal bool UpdateCountry(SupplierUserMaintain supplierUserMaintain)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "User/UpdateCountry";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    // The whole SupplierUserMaintain object becomes the body. No query string is
                    // sent, so whatever identifies the user must already be set on it.
                    var content = new StringContent(JsonConvert.SerializeObject(supplierUserMaintain), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // The body must be JSON convertible to bool, such as true or false.
                            // Text that cannot be converted makes DeserializeObject throw, and the
                            // catch turns that into a false result.
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Swallowed as in IsUserValid, so result stays false.
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Fetches the MailData for the given company. Unlike most calls here, it sends no
        /// Authorization header and takes the company from its argument. It therefore depends on
        /// neither GlobalValues.Token nor GlobalValues.CompanyId, only on BaseUrl.
        /// </summary>
        internal MailData GetMailData(int companyId)
        {
            try
            {
                MailData oMailData = new MailData();
                using (var httpClient = new HttpClient())
                {
                    // The int is appended as its decimal text. For example, companyId 3 gives
                    // MailData/GetMailData?companyId=3.
                    var url = "MailData/GetMailData?companyId=" + companyId;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oMailData = JsonConvert.DeserializeObject<MailData>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                // A non-success status returns the empty MailData created above, not null.
                return oMailData;
            }
            catch (Exception ex)
            {
                // Any failure, including the AggregateException from .Result, is passed on to the
                // caller. Nothing is swallowed here, unlike in the bool-returning POST methods.
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the Suppliers record for the current company and farmer. GlobalValues.FarmerId
        /// is sent as the supplierId query value, so the logged-in farmer id serves as the supplier
        /// key for this endpoint.
        /// </summary>
        internal Suppliers GetSupplierEmail()
        {
            try
            {
                Suppliers oSupplier = new Suppliers();
                using (var httpClient = new HttpClient())
                {
                    // Values are concatenated as plain text and none is URL-encoded. Ids must
                    // therefore hold only characters that are valid in a query string.
                    var url = "Supplier/GetSupplierEmail?companyId=" + GlobalValues.CompanyId + "&supplierId=" + GlobalValues.FarmerId;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oSupplier = JsonConvert.DeserializeObject<Suppliers>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                // An empty Suppliers instance is returned when the status is not a success.
                return oSupplier;
            }
            catch (Exception ex)
            {
                // Rethrown to the caller as with the other getters.
                throw ex;
            }
        }

        /// <summary>
        /// Reads one month of expense data for the current company and farmer. With CompanyId 3 and
        /// FarmerId F7, and the selected year and month appended the same way, the path becomes
        /// Expense/GetFarmerExpense?companyId=3&amp;farmerId=F7&amp;year=…&amp;month=…. Only
        /// UpdateDataSource calls it, so that caller must have set the selection first.
        /// </summary>
        private FarmerExpense GetFarmerExpense()
        {
            try
            {
                FarmerExpense oFarmerExpense = new FarmerExpense();
                using (var httpClient = new HttpClient())
                {
                    var url = "Expense/GetFarmerExpense?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // A JSON null body replaces the default with null, and
                            // UpdateDataSource then stores that null in GlobalDataSource
                            // unchanged.
                            oFarmerExpense = JsonConvert.DeserializeObject<FarmerExpense>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                // Either the server's data or an empty FarmerExpense, never null unless the body
                // itself was null.
                return oFarmerExpense;
            }
            catch (Exception ex)
            {
                // Rethrowing here aborts UpdateDataSource before any later property is assigned.
                throw ex;
            }
        }

        /// <summary>
        /// Monthly feed counterpart of GetFarmerExpense. It uses the same four query values and the
        /// same failure rules: an empty FarmerFeed on a non-success status and a rethrow on any
        /// exception.
        /// </summary>
        private FarmerFeed GetFarmerFeed()
        {
            try
            {
                FarmerFeed oFarmerFeed = new FarmerFeed();
                using (var httpClient = new HttpClient())
                {
                    // The controller segment differs from the expense call, but the query
                    // parameters are built in the same order from the same GlobalValues fields.
                    var url = "Feed/GetFarmerFeed?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oFarmerFeed = JsonConvert.DeserializeObject<FarmerFeed>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerFeed;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Posts the given User as JSON to User/EmailAuthorise and returns the server's bool, with
        /// every failure collapsing to false. The caller fills the User itself, whereas IsUserValid
        /// builds one from two strings.
        /// </summary>
        internal bool EmailAuthorise(User user)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "User/EmailAuthorise";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception stops here, so a network failure and a server answer of false look
                // the same to the caller.
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Monthly herd data for the current company, farmer, year and month. It follows the same
        /// GET, status check and rethrow pattern as the other monthly getters and feeds
        /// GlobalDataSource.FarmerHerdData.
        /// </summary>
        private FarmerHerd GetFarmerHerd()
        {
            try
            {
                FarmerHerd oFarmerHerd = new FarmerHerd();
                using (var httpClient = new HttpClient())
                {
                    var url = "Herd/GetFarmerHerd?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // Only a success status replaces the empty FarmerHerd, so an error
                            // page or redirect status leaves the default in place.
                            oFarmerHerd = JsonConvert.DeserializeObject<FarmerHerd>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerHerd;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Monthly income data, scoped by the same four GlobalValues fields. An empty FarmerIncome
        /// is returned on a non-success status and exceptions are rethrown.
        /// </summary>
        private FarmerIncome GetFarmerIncome()
        {
            try
            {
                FarmerIncome oFarmerIncome = new FarmerIncome();
                using (var httpClient = new HttpClient())
                {
                    var url = "Income/GetFarmerIncome?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oFarmerIncome = JsonConvert.DeserializeObject<FarmerIncome>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerIncome;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Monthly master data for the current selection. The action on this endpoint is
        /// Master/Get, while the yearly version calls Master/GetTotalFarmerMaster.
        /// </summary>
        private FarmerMaster GetFarmerMaster()
        {
            try
            {
                FarmerMaster oFarmerMaster = new FarmerMaster();
                using (var httpClient = new HttpClient())
                {
                    // Same four query values as the sibling getters, so a changed SelectedMonth
                    // changes which record the server is asked for.
                    var url = "Master/Get?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oFarmerMaster = JsonConvert.DeserializeObject<FarmerMaster>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerMaster;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Feeds GlobalDataSource.LabourAllocationData but calls the Labour/GetLabourFinance action
        /// and returns a LabourFinance. Search for both names when tracing this data.
        /// </summary>
        private LabourFinance GetLabourAllocation()
        {
            try
            {
                LabourFinance oLabourFinance = new LabourFinance();
                using (var httpClient = new HttpClient())
                {
                    var url = "Labour/GetLabourFinance?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oLabourFinance = JsonConvert.DeserializeObject<LabourFinance>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oLabourFinance;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the year strings the server lists for GlobalValues.CompanyId. The query is
        /// scoped by company only, not by farmer. An empty list comes back on a non-success status
        /// and exceptions are rethrown.
        /// </summary>
        public List<string> GetYears()
        {
            try
            {
                List<string> lYears = new List<string>();
                using (var httpClient = new HttpClient())
                {

                    // The path is lower-case here while the other calls use capitalised controller
                    // names. It is sent exactly as written.
                    var url = "common/getyears?companyId=" + GlobalValues.CompanyId;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // The reply must be a JSON array of strings. A JSON null would make
                            // lYears null instead of empty.
                            lYears = JsonConvert.DeserializeObject<List<string>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return lYears;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns all Suppliers for the current company, sent with the bearer token. An empty list
        /// comes back on a non-success status and any exception is rethrown.
        /// </summary>
        internal List<Suppliers> GetSuppliers()
        {
            try
            {
                List<Suppliers> lSuppliers = new List<Suppliers>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Supplier/GetSuppliers?companyId=" + GlobalValues.CompanyId;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            lSuppliers = JsonConvert.DeserializeObject<List<Suppliers>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return lSuppliers;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Country list from the app's own API. The request carries no Authorization header and no
        /// query values, so it does not vary with company, farmer or token.
        /// </summary>
        internal List<Country> GetCountries()
        {
            try
            {
                List<Country> lCountries = new List<Country>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Country/GetCountries";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // The list is replaced only on success, so callers can enumerate the
                            // result without a null check unless the body was the JSON null.
                            lCountries = JsonConvert.DeserializeObject<List<Country>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return lCountries;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Yearly version of GetFarmerExpense. It uses the same controller with the Total action
        /// and leaves the month out of the query, for example
        /// Expense/GetTotalFarmerExpense?companyId=3&amp;farmerId=F7&amp;year=….
        /// </summary>
        private FarmerExpense GetTotalFarmerExpense()
        {
            try
            {
                FarmerExpense oFarmerExpense = new FarmerExpense();
                using (var httpClient = new HttpClient())
                {
                    var url = "Expense/GetTotalFarmerExpense?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oFarmerExpense = JsonConvert.DeserializeObject<FarmerExpense>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerExpense;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Yearly feed totals, sending company, farmer and year but no month. The result lands in
        /// GlobalDataSource.FarmerFeedData through TotalUpdateDataSource.
        /// </summary>
        private FarmerFeed GetTotalFarmerFeed()
        {
            try
            {
                FarmerFeed oFarmerFeed = new FarmerFeed();
                using (var httpClient = new HttpClient())
                {
                    var url = "Feed/GetTotalFarmerFeed?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oFarmerFeed = JsonConvert.DeserializeObject<FarmerFeed>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerFeed;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Yearly herd totals with the same three query values and the same empty-default and
        /// rethrow behaviour as the other Total getters.
        /// </summary>
        private FarmerHerd GetTotalFarmerHerd()
        {
            try
            {
                FarmerHerd oFarmerHerd = new FarmerHerd();
                using (var httpClient = new HttpClient())
                {
                    var url = "Herd/GetTotalFarmerHerd?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oFarmerHerd = JsonConvert.DeserializeObject<FarmerHerd>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerHerd;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Yearly income totals. The type is the same FarmerIncome used for the monthly view, so
        /// GlobalDataSource cannot tell from the object which scope it came from.
        /// </summary>
        private FarmerIncome GetTotalFarmerIncome()
        {
            try
            {
                FarmerIncome oFarmerIncome = new FarmerIncome();
                using (var httpClient = new HttpClient())
                {
                    var url = "Income/GetTotalFarmerIncome?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oFarmerIncome = JsonConvert.DeserializeObject<FarmerIncome>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerIncome;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Yearly master totals from Master/GetTotalFarmerMaster, scoped by company, farmer and
        /// year.
        /// </summary>
        private FarmerMaster GetTotalFarmerMaster()
        {
            try
            {
                FarmerMaster oFarmerMaster = new FarmerMaster();
                using (var httpClient = new HttpClient())
                {
                    var url = "Master/GetTotalFarmerMaster?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oFarmerMaster = JsonConvert.DeserializeObject<FarmerMaster>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oFarmerMaster;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Yearly labour finance. Unlike the other Total getters, it still appends &amp;month=, so
        /// a yearly refresh also depends on GlobalValues.SelectedMonth.
        /// </summary>
        private LabourFinance GetTotalLabourFinance()
        {
            try
            {
                LabourFinance oLabourFinance = new LabourFinance();
                using (var httpClient = new HttpClient())
                {
                    var url = "Labour/GetTotalLabourFinance?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oLabourFinance = JsonConvert.DeserializeObject<LabourFinance>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oLabourFinance;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The only getter for SecondaryMetrics, scoped by company, farmer and year. Only
        /// TotalUpdateDataSource calls it.
        /// </summary>
        private SecondaryMetrics GetTotalSecondaryMetrics()
        {
            try
            {
                SecondaryMetrics oSecondaryMetrics = new SecondaryMetrics();
                using (var httpClient = new HttpClient())
                {
                    var url = "SecondaryMetrics/GetTotalSecondaryMetrics?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oSecondaryMetrics = JsonConvert.DeserializeObject<SecondaryMetrics>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oSecondaryMetrics;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Posts the whole FarmerExpense as JSON to Expense/UpdateFarmerExpense and returns the
        /// server's bool. The request carries no query string, so any company, farmer, year or
        /// month that identifies the record must be inside the object. Any failure yields false.
        /// </summary>
        public bool UpdateFarmerExpense(FarmerExpense oFarmerExpense)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Expense/UpdateFarmerExpense";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    // Every public member Newtonsoft serializes goes into the body, including any
                    // that the caller left at default values.
                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerExpense), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Caught and dropped, so result stays false.
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Feed counterpart of UpdateFarmerExpense. It posts the FarmerFeed as JSON, returns the
        /// server's bool, and returns false on a non-success status or any exception.
        /// </summary>
        public bool UpdateFarmerFeed(FarmerFeed oFarmerFeed)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Feed/UpdateFarmerFeed";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerFeed), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a FarmerHerd to Herd/UpdateFarmerHerd. The same false-on-any-failure rule applies,
        /// so callers that need the reason for a failure get none from this method.
        /// </summary>
        public bool UpdateFarmerHerd(FarmerHerd oFarmerHerd)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Herd/UpdateFarmerHerd";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerHerd), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a FarmerIncome to Income/UpdateFarmerIncome and returns the server's bool. Any
        /// exception, including an AggregateException from .Result, ends in false.
        /// </summary>
        public bool UpdateFarmerIncome(FarmerIncome oFarmerIncome)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Income/UpdateFarmerIncome";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerIncome), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// The client name says allocation while the action is Labour/UpdateLabourFinance and the
        /// body is a LabourFinance. It pairs with GetLabourAllocation on the read side.
        /// </summary>
        public bool UpdateLabourAllocation(LabourFinance oLabourFinance)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Labour/UpdateLabourFinance";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oLabourFinance), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a FarmerMaster to Master/UpdateFarmerMaster and returns the server's bool, or
        /// false on any failure.
        /// </summary>
        public bool UpdateFarmerMaster(FarmerMaster oFarmerMaster)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Master/UpdateFarmerMaster";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerMaster), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts the given User as JSON to User/PasswordReset with the bearer token and returns the
        /// server's bool. A false result may mean the server refused the reset or that the request
        /// never completed.
        /// </summary>
        internal bool PasswordReset(User user)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "User/PasswordReset";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // Only a success status is read. An error status leaves result false
                            // without looking at the body.
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Insert counterpart of UpdateFarmerExpense. It posts the FarmerExpense to
        /// Expense/InsertFarmerExpense and returns the server's bool, with false on any failure.
        /// The client does not check for duplicates, so calling it twice sends two identical
        /// requests.
        /// </summary>
        public bool InsertFarmerExpense(FarmerExpense oFarmerExpense)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Expense/InsertFarmerExpense";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerExpense), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a FarmerFeed to Feed/InsertFarmerFeed and returns the server's bool, or false on a
        /// non-success status or exception.
        /// </summary>
        public bool InsertFarmerFeed(FarmerFeed oFarmerFeed)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Feed/InsertFarmerFeed";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerFeed), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a FarmerHerd to Herd/InsertFarmerHerd. It has the same body, header and result
        /// rules as the other insert calls.
        /// </summary>
        public bool InsertFarmerHerd(FarmerHerd oFarmerHerd)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Herd/InsertFarmerHerd";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerHerd), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a FarmerIncome to Income/InsertFarmerIncome and returns the server's bool, or
        /// false when anything fails.
        /// </summary>
        public bool InsertFarmerIncome(FarmerIncome oFarmerIncome)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Income/InsertFarmerIncome";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerIncome), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a LabourFinance to Labour/InsertLabourFinance. Here the client name matches the
        /// action, unlike UpdateLabourAllocation.
        /// </summary>
        public bool InsertLabourFinance(LabourFinance oLabourFinance)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Labour/InsertLabourFinance";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oLabourFinance), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a FarmerMaster to Master/InsertFarmerMaster and returns the server's bool, or
        /// false on any failure.
        /// </summary>
        public bool InsertFarmerMaster(FarmerMaster oFarmerMaster)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Master/InsertFarmerMaster";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oFarmerMaster), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Posts a SupplierUserMaintain to Supplier/InsertSupplierDetails with the bearer token. It
        /// returns the server's bool, and false on a non-success status or exception, the same as
        /// UpdateCountry, which takes the same type.
        /// </summary>
        public bool InsertSupplierDetails(SupplierUserMaintain oSupplierUserMaintain)
        {
            bool result = false;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    string url = "Supplier/InsertSupplierDetails";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);

                    var content = new StringContent(JsonConvert.SerializeObject(oSupplierUserMaintain), Encoding.UTF8, "application/json");

                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);

                    using (var response = httpClient.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<bool>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Chart data scoped by company, farmer and selected year, returned as ChartModel2 rows. An
        /// empty list comes back on a non-success status and exceptions are rethrown. Unlike the
        /// refresh getters, the result goes straight to the caller and is not stored in
        /// GlobalDataSource.
        /// </summary>
        public List<ChartModel2> GetOpeningProfitAndProductionPerCow()
        {
            try
            {
                List<ChartModel2> oChartModel = new List<ChartModel2>();
                using (var httpClient = new HttpClient())
                {
                    // Year only, so changing SelectedMonth has no effect on this chart.
                    var url = "Chart/GetOpeningProfitAndProductionPerCow?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel2>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-scoped chart returning ChartModel2 rows from the Chart action of the same name. It
        /// follows the same empty-list and rethrow rules as the other chart getters.
        /// </summary>
        public List<ChartModel2> MilkingCow100FodderAsHighQualityAndMilkProduction()
        {
            try
            {
                List<ChartModel2> oChartModel = new List<ChartModel2>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/MilkingCow100FodderAsHighQualityAndMilkProduction?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel2>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-scoped chart returning ChartModel2 rows. The client method name matches the server
        /// action exactly.
        /// </summary>
        public List<ChartModel2> FeedToMilkers100FodderAndProfit()
        {
            try
            {
                List<ChartModel2> oChartModel = new List<ChartModel2>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/FeedToMilkers100FodderAndProfit?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel2>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-scoped chart returning ChartModel4 rows. The element type must match the JSON the
        /// action sends, or DeserializeObject throws and the exception is rethrown.
        /// </summary>
        public List<ChartModel4> MilkingCowDryMatterIntakeAndMilkProduction()
        {
            try
            {
                List<ChartModel4> oChartModel = new List<ChartModel4>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/MilkingCowDryMatterIntakeAndMilkProduction?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel4>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Monthly income and expense series for the selected year, as ChartModel4 rows. The month
        /// breakdown comes from the server, since no month is sent.
        /// </summary>
        public List<ChartModel4> GetMonthlyIncomeAndExpenses()
        {
            try
            {
                List<ChartModel4> oChartModel = new List<ChartModel4>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/GetMonthlyIncomeAndExpenses?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel4>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-scoped chart returning ChartModel rows from Chart/MonthlyProfitMargin.
        /// </summary>
        public List<ChartModel> MonthlyProfitMargin()
        {
            try
            {
                List<ChartModel> oChartModel = new List<ChartModel>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/MonthlyProfitMargin?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The only chart call that also sends SelectedMonth. Its rows depend on both the year and
        /// the month selection.
        /// </summary>
        public List<ChartModel> MonthlyFarmerExpenses()
        {
            try
            {
                List<ChartModel> oChartModel = new List<ChartModel>();
                using (var httpClient = new HttpClient())
                {
                    // Year and month are appended in the same order as in the monthly data
                    // getters.
                    var url = "Chart/MonthlyFarmerExpenses?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-scoped chart returning ChartModel2 rows. The action name is spelled
        /// MilkProcutionPerCow and must stay spelled that way to match the server route.
        /// </summary>
        public List<ChartModel2> MilkProcutionPerCow()
        {
            try
            {
                List<ChartModel2> oChartModel = new List<ChartModel2>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/MilkProcutionPerCow?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel2>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-scoped chart returning ChartModel3 rows from Chart/MonthlyMilkProduction.
        /// </summary>
        public List<ChartModel3> MonthlyMilkProduction()
        {
            try
            {
                List<ChartModel3> oChartModel = new List<ChartModel3>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/MonthlyMilkProduction?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel3>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends a single year like the other charts. Any spread over several years is chosen by
        /// the server from that one value.
        /// </summary>
        public List<ChartModel3> MonthlyMilkProductionMultipleYears()
        {
            try
            {
                List<ChartModel3> oChartModel = new List<ChartModel3>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/MonthlyMilkProductionMultipleYears?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel3>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-scoped profit chart returning ChartModel rows. An empty list comes back on a
        /// non-success status.
        /// </summary>
        public List<ChartModel> MonthlyProfit()
        {
            try
            {
                List<ChartModel> oChartModel = new List<ChartModel>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/MonthlyProfit?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-to-date milk production for the selected year, as ChartModel3 rows.
        /// </summary>
        public List<ChartModel3> YTDMilkProduction()
        {
            try
            {
                List<ChartModel3> oChartModel = new List<ChartModel3>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/YTDMilkProduction?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel3>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Year-to-date profit and loss for the selected year, as ChartModel rows. Failures are
        /// rethrown like the other chart calls.
        /// </summary>
        public List<ChartModel> YTDProfitLoss()
        {
            try
            {
                List<ChartModel> oChartModel = new List<ChartModel>();
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/YTDProfitLoss?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oChartModel;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Cumulative profit and loss for the selected year, as ChartModel rows. It has the same
        /// request shape and failure rules as YTDProfitLoss.
        /// </summary>
        public List<ChartModel> CumulativeProfitLoss()
        {
            try
            {
                List<ChartModel> oChartModel = new List<ChartModel>();
                using (var httpClient = new HttpClient())
                {

                    var url = "Chart/CumulativeProfitLoss?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {

                        if (response.IsSuccessStatusCode)
                        {
                            oChartModel = JsonConvert.DeserializeObject<List<ChartModel>>(response.Content.ReadAsStringAsync().Result);
                        }
                    }

                }
                return oChartModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends a GET to Chart/ExecSecondaryMetrics for the current company, farmer, year and
        /// month and returns the parsed reply untyped. Callers must cast or inspect the result
        /// themselves. Failures are rethrown.
        /// </summary>
        public object ExecSecondaryMetrics()
        {
            try
            {
                // Starts as a boxed false, so a non-success status returns false. On success,
                // Newtonsoft's object target gives a JObject or JArray for structured JSON, or a
                // primitive such as bool, long, double or string for a bare value.
                object retValue = false;
                using (var httpClient = new HttpClient())
                {
                    var url = "Chart/ExecSecondaryMetrics?companyId=" + GlobalValues.CompanyId + "&farmerId=" + GlobalValues.FarmerId + "&year=" + GlobalValues.SelectedYear + "&month=" + GlobalValues.SelectedMonth;
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            retValue = JsonConvert.DeserializeObject<object>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return retValue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Requests a token from the separate token endpoint using a form-encoded password grant.
        /// It returns the parsed TokenModel, or an empty one on a non-success status, and rethrows
        /// exceptions. No Authorization header is sent, so it does not need an existing
        /// GlobalValues.Token. It does not store the token itself.
        /// </summary>
        public TokenModel GetToken()
        {
            try
            {
                TokenModel oTokenModel = new TokenModel();
                using (var httpClient = new HttpClient())
                {
                    // The form carries only grant_type and username, with the username taken from
                    // GlobalValues.FarmerId. That id must therefore be set before this call.
                    var formParams = new Dictionary<string, string>()
                    {
                        { "grant_type" , "password"},
                        { "username", GlobalValues.FarmerId  }
                    };

                    string url = "token";

                    // Uses BaseTokenUrl rather than BaseUrl, so the token service can live at a
                    // different root.
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseTokenUrl);

                    // FormUrlEncodedContent encodes the pairs and sets the
                    // application/x-www-form-urlencoded content type, as token endpoints of this
                    // kind expect.
                    using (var response = httpClient.PostAsync(url, new FormUrlEncodedContent(formParams)).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            oTokenModel = JsonConvert.DeserializeObject<TokenModel>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return oTokenModel;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads a country list from a fixed external host instead of GlobalValues.BaseUrl. The
        /// request carries no token, company or farmer values. It returns an empty list on a
        /// non-success status and rethrows exceptions.
        /// </summary>
        public List<AllCountries> AllCountriesData()
        {
            try
            {
                List<AllCountries> lstCountries = new List<AllCountries>();
                using (var httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri("https://restcountries.eu/");
                    var url = "rest/v2/all";
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // The body is read into a local first and then parsed, which behaves
                            // the same as the inline reads elsewhere.
                            var responsefor = response.Content.ReadAsStringAsync().Result;
                            lstCountries = JsonConvert.DeserializeObject<List<AllCountries>>(responsefor);
                        }
                    }
                }
                return lstCountries;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Calls TokenTest/Authorize with the bearer token and returns the reply as a string. It
        /// yields string.Empty on a non-success status and rethrows exceptions.
        /// </summary>
        public string GetString()
        {
            try
            {
                string result = string.Empty;
                using (var httpClient = new HttpClient())
                {
                    var url = "TokenTest/Authorize";
                    httpClient.BaseAddress = new Uri(GlobalValues.BaseUrl);
                    httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + GlobalValues.Token);
                    using (var response = httpClient.GetAsync(url).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            // DeserializeObject<string> expects a JSON string literal, so the body
                            // must be quoted text.
                            result = JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
