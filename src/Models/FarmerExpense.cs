/*
 * Holds one farmer's expense amounts for a single company, year and month, along with who created
 * and last modified the record and from which device.
 */
using System;

namespace DairyDevelopmentApp.Models
{
    public class FarmerExpense
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// Each category is a nullable decimal, so an amount never entered stays null rather than
        /// zero; with lifted operators, 50 + null gives null, so code that sums these fields must
        /// handle null.
        /// </summary>
        public decimal? Electricity { get; set; }
        public decimal? Fuel { get; set; }
        public decimal? Fertiliser { get; set; }
        public decimal? FarmSupplies { get; set; }
        public decimal? AlAndBreeding { get; set; }
        public decimal? AnimalHealth { get; set; }
        public decimal? MineralsSupplement { get; set; }
        public decimal? RepairsAndMaintenance { get; set; }
        public decimal? OtherExpense { get; set; }
        /// <summary>
        /// The audit DateTimes are not nullable and read DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDevice { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDevice { get; set; }
    }
}
