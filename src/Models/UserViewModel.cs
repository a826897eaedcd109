/*
 * Carries a subset of User's fields, leaving out mobile number, status, user type, last login and
 * all audit data.
 */
namespace DairyDevelopmentApp.Models
{
    public class UserViewModel
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public string Name { get; set; }        
        public string Password { get; set; }        
        public int LoginStatus { get; set; }        
        public string Token { get; set; }        
        public int NotificationStatus { get; set; }
    }
}
