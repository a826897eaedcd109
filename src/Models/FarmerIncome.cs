/*
 * Stores one farmer's milk, stock and other income for a company, year and month, along with
 * creation and modification audit fields.
 */
using System;

namespace DairyDevelopmentApp.Models
{
    public class FarmerIncome
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// Nullable amounts keep unentered values null; summing 100 + null + 20 with lifted
        /// operators yields null, not 120.
        /// </summary>
        public decimal? MilkIncome { get; set; }
        public decimal? StockIncome { get; set; }
        public decimal? OtherIncome { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDevice { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDevice { get; set; }
    }
}
