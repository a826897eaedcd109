namespace DairyDevelopmentApp.Models
{
    /// <summary>
    /// A country the service serves; its id is the company id of the farmers there.
    /// </summary>
    public class Country
    {
        public int CountryId { get; set; }
        public string CountryName { get; set; }
    }
}
