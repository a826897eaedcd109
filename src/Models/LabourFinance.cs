/*
 * Holds one farmer's monthly labour, land rent, bank repayment, capital, insurance and other
 * labour amounts for a company, along with who created and last changed the record.
 */
using System;

namespace DairyDevelopmentApp.Models
{
    public class LabourFinance
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// All amounts are nullable decimals, so an unfilled field reads null, not zero, and sums
        /// over them become null.
        /// </summary>
        public decimal? PaidLabour { get; set; }
        public decimal? LandRentalCost { get; set; }
        public decimal? BankRePayments { get; set; }
        public decimal? CapitalExpendture { get; set; }
        public decimal? Insurance { get; set; }
        public decimal? OwnerLabourValue { get; set; }
        public decimal? OtherLabour { get; set; }
        /// <summary>
        /// CreatedDateTime and ModifiedDateTime are non-nullable and read DateTime.MinValue if
        /// never set.
        /// </summary>
        public DateTime CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDevice { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDevice{ get; set; }
    }
}
