using System;

namespace DairyDevelopmentApp.Models
{
    /// <summary>
    /// A supplier (farmer) record of a company, as sign-up stores it and PIN recovery reads it.
    /// </summary>
    public class Suppliers
    {
        public int CompanyId { get; set; }
        public string SupplierId { get; set; }
        public int Title { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public DateTime DateOfJoin { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDevice { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDevice { get; set; }
    }
}
