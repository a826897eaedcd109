namespace DairyDevelopmentApp.Models
{
    /// <summary>
    /// Chart point with three decimal series sharing the same month label.
    /// </summary>
    public class ChartModel3
    {
        public string Month { get; set; }
        public decimal Data1 { get; set; }
        public decimal Data2 { get; set; }
        public decimal Data3 { get; set; }

        public ChartModel3(string month, decimal data1, decimal data2, decimal data3)
        {
            Month = month;
            Data1 = data1;
            Data2 = data2;
            Data3 = data3;
        }
    }
}
