/*
 * Like ChartModel but with two decimal series for each month label, filled by the constructor in
 * argument order.
 */
namespace DairyDevelopmentApp.Models
{
    public class ChartModel2
    {
        public string Month { get; set; }
        public decimal Data1 { get; set; }
        public decimal Data2 { get; set; }

        public ChartModel2(string month, decimal data1, decimal data2)
        {
            Month = month;
            Data1 = data1;
            Data2 = data2;
        }
    }
}
