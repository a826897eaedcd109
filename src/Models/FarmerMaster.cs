/*
 * Holds one farmer's owned, leased and total land for a company, year and month, with audit
 * fields.
 */
using System;

namespace DairyDevelopmentApp.Models
{
    public class FarmerMaster
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public decimal? LandOwned { get; set; }
        public decimal? LandLeased { get; set; }
        /// <summary>
        /// TotalLand is stored separately; nothing here derives it from LandOwned and LandLeased,
        /// so the three values can disagree.
        /// </summary>
        public decimal? TotalLand{ get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDevice { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDevice { get; set; }
    }
}
