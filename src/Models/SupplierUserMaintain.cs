/*
 * Bundles a Suppliers object and a User object into one holder.
 */
namespace DairyDevelopmentApp.Models
{
    public class SupplierUserMaintain
    {
        public Suppliers oSuppliers { get; set; }
        public User oUser { get; set; }
    }
}
