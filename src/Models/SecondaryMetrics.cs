/*
 * Carries derived figures for one farmer in one company, year and month, keyed the same way as the
 * monthly input records. The class computes none of its metrics; whatever fills it sets each
 * property, and any property left untouched reads 0. Unlike the input records, it has no audit
 * fields.
 */
namespace DairyDevelopmentApp.Models
{
    public class SecondaryMetrics
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        /// <summary>
        /// Because every metric is decimal rather than decimal?, a figure that could not be worked
        /// out looks the same as a genuine zero.
        /// </summary>
        public decimal TotMC { get; set; }
        public decimal TotDC { get; set; }
        public decimal MatureCowsMilking { get; set; }
        public decimal TotYS { get; set; }
        public decimal AvgLitresPerDay { get; set; }
        public decimal AvgMilkPerMC { get; set; }
        public decimal AvgMilkPerAllMatureCow { get; set; }
        public decimal AvgMilkPrice { get; set; }
        public decimal DailyIncomePerMC { get; set; }
        public decimal MCFodderDMICow { get; set; }
        public decimal MCConcentrateDMICow { get; set; }
        public decimal MCByProductDMICow { get; set; }
        public decimal MCConcBeerPulpDMICow { get; set; }
        public decimal MCDMICow { get; set; }
        public decimal MCProportionDMIasFodder { get; set; }
        public decimal MCProportionFodderasHQ { get; set; }
        public decimal DCFodderDMICow { get; set; }
        public decimal DCSupplementDMICow { get; set; }
        public decimal DCTotDMICow { get; set; }
        public decimal YSFodderDMICow { get; set; }
        public decimal YSSupplementDMICow { get; set; }
        public decimal YSTotDMICow { get; set; }
        /// <summary>
        /// The per-cow and total figures are stored independently, so changing one does not update
        /// the other.
        /// </summary>
        public decimal MCTotDMI { get; set; }
        public decimal DCTotDMI { get; set; }
        public decimal YSTotDMI { get; set; }
        /// <summary>
        /// Proportion and margin properties hold whatever scale the filler uses; nothing here
        /// limits them to 0–1 or to percent.
        /// </summary>
        public decimal ProportionTotDMItoMC { get; set; }
        public decimal TotConcentrateCost { get; set; }
        public decimal TotByProductCost { get; set; }
        public decimal TotSupplementCost { get; set; }
        public decimal DailySupplementCostPerMC { get; set; }
        public decimal TotFeedCost { get; set; }
        public decimal ConcentrateCostperMC { get; set; }
        public decimal ByProductCostperMC { get; set; }
        public decimal SupplementCostperMC { get; set; }
        public decimal FeedCostperMC { get; set; }
        public decimal ConcentrateCMCow { get; set; }
        public decimal ByProductCMCow { get; set; }
        public decimal SupplementCMCow { get; set; }
        public decimal FeedCMCow { get; set; }
        public decimal DMOFCostperMC { get; set; }
        public decimal DMOFCMCow { get; set; }
        /// <summary>
        /// Per-litre values are plain stored numbers and are not recomputed when the totals beside
        /// them change.
        /// </summary>
        public decimal PaidLabourCostPerLitre { get; set; }
        public decimal CashCostofProduction { get; set; }
        public decimal TotOperatingIncome { get; set; }
        public decimal TotOperatingCost { get; set; }
        public decimal OP { get; set; }
        public decimal OPPerMC { get; set; }
        public decimal OPPerAllMatureCows { get; set; }
        public decimal OPPerM2 { get; set; }
        public decimal OPPerLitre { get; set; }
        public decimal OPMargin { get; set; }
        public decimal AllLabourCostPerLitre { get; set; }
        public decimal CostOfProductionLabor { get; set; }
        public decimal TotCostLabor { get; set; }
        public decimal OPLabour { get; set; }
        public decimal OtherCost { get; set; }
    }
}
