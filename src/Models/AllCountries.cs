namespace DairyDevelopmentApp.Models
{
    /// <summary>
    /// One country of the public country list WebApiCalls.AllCountriesData reads; no caller reads its fields.
    /// </summary>
    public class AllCountries
    {
    }
}
