/*
 * Pairs a month label with one decimal value, both set through the constructor.
 */
namespace DairyDevelopmentApp.Models
{
   public class ChartModel
    {
        public string Month { get; set; }
        public decimal Data1 { get; set; }
        public ChartModel(string month, decimal data1)
        {
            Month = month;
            Data1 = data1;
        }
    }
}
