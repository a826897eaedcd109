/*
 * Records one farmer's feed figures for a company, year and month. Each feed type (concentrate,
 * by-product, high- and low-quality fodder, conserved fodder) has a quantity for milking, dry and
 * young stock, plus create and modify audit fields. Only concentrate and by-product carry a cost.
 */
using System;

namespace DairyDevelopmentApp.Models
{
    public class FarmerFeed
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// Every feed value is nullable, so a blank entry stays distinct from zero; with lifted
        /// arithmetic, 5 + null gives null, not 5.
        /// </summary>
        public decimal? ConcentrateMilking { get; set; }
        public decimal? ConcentrateDry { get; set; }
        public decimal? ConcentrateYoung { get; set; }
        public decimal? ConcentrateCost { get; set; }
        public decimal? ByProductMilking { get; set; }
        public decimal? ByProductDry { get; set; }
        public decimal? ByProductYoung { get; set; }
        public decimal? ByProductCost { get; set; }
        /// <summary>
        /// The fodder groups have no cost property, unlike concentrate and by-product above.
        /// </summary>
        public decimal? FodderHighQMilking { get; set; }
        public decimal? FodderHighQDry { get; set; }
        public decimal? FodderHighQYoung { get; set; }
        public decimal? FodderLowQMilking { get; set; }
        public decimal? FodderLowQDry { get; set; }
        public decimal? FodderLowQYoung { get; set; }
        public decimal? ConservedFodderMilking { get; set; }
        public decimal? ConservedFodderDry { get; set; }
        public decimal? ConservedFodderYoung { get; set; }
        /// <summary>
        /// Non-nullable audit timestamps default to DateTime.MinValue if never set.
        /// </summary>
        public DateTime CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDevice { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDevice { get; set; }
    }
}
