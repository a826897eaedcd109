/*
 * Holds a month label with a double value; Year is not taken by the constructor and stays null
 * until assigned.
 */
namespace DairyDevelopmentApp.Models
{
    public class ChartModelYM
    {
        public string Year { get; set; }
        public string Month { get; set; }
        public double Data { get; set; }

        public ChartModelYM(string month, double data)
        {
            Month = month;
            Data = data;
        }
    }
}
