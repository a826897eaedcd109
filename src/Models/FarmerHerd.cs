/*
 * Holds one farmer's monthly herd snapshot within a company. It counts milking cows, dry cows and
 * young stock, each split into pregnant and empty, and records the month's milk volume, calves
 * born and audit fields.
 */
using System;

namespace DairyDevelopmentApp.Models
{
    public class FarmerHerd
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// Counts are int? while MonthlyMilkVolume is decimal?, so a missing count stays null and a
        /// herd total such as 10 + null evaluates to null.
        /// </summary>
        public int? MilkingCowsPregnant  { get; set; }
        public int? MilkingCowsEmpty { get; set; }
        public int? DryCowsPregnant { get; set; }
        public int? DryCowsEmpty { get; set; }
        public int? YoungStockPregnant { get; set; }
        public int? YoungStockEmpty { get; set; }
        public decimal? MonthlyMilkVolume{ get; set; }
        public int? CalvesBorn { get; set; }
        /// <summary>
        /// Audit timestamps are non-nullable and read DateTime.MinValue when unset.
        /// </summary>
        public DateTime CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDevice { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDevice { get; set; }        
    }
}
