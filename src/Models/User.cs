/*
 * Holds an account record for one farmer within a company: name, mobile number, password, status
 * codes, last login time, a token and a notification setting, plus audit fields.
 */
using System;

namespace DairyDevelopmentApp.Models
{
    public class User
    {
        public int CompanyId { get; set; }
        public string FarmerId { get; set; }
        public string Name { get; set; }
        public string MobileNo { get; set; }
        /// <summary>
        /// Status, UserType, LoginStatus and NotificationStatus are plain ints; nothing here
        /// restricts which values they may take.
        /// </summary>
        public int Status { get; set; }
        public string Password { get; set; }
        public int UserType { get; set; }
        public int LoginStatus { get; set; }
        /// <summary>
        /// LastLogin is non-nullable, so an account that never logged in reads DateTime.MinValue
        /// unless it is set.
        /// </summary>
        public DateTime LastLogin { get; set; }
        public string Token { get; set; }
        public int NotificationStatus { get; set; }

        public DateTime CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDevice { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ModifiedBy { get; set; }
        public string ModifiedDevice { get; set; }
    }
}
