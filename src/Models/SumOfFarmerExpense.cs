/*
 * Declares an internal class with no members, visible only inside this assembly.
 */
namespace DairyDevelopmentApp.Models
{
    class SumOfFarmerExpense
    {
    }
}
