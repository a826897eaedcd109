namespace DairyDevelopmentApp.Models
{
    /// <summary>
    /// Chart point with four decimal series sharing the same month label.
    /// </summary>
    public class ChartModel4
    {
        public string Month { get; set; }
        public decimal Data1 { get; set; }
        public decimal Data2 { get; set; }
        public decimal Data3 { get; set; }
        public decimal Data4 { get; set; }

        public ChartModel4(string month, decimal data1, decimal data2, decimal data3, decimal data4)
        {
            Month = month;
            Data1 = data1;
            Data2 = data2;
            Data3 = data3;
            Data4 = data4;
        }
    }
}
