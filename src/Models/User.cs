/*
 * A user account. UserRep finds users by email for sign-in and stores the password as a Crypto
 * hash; an empty posted password stays "".
 */
using System.ComponentModel.DataAnnotations;

namespace Music_Store.Models
{
    public class User
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string password { get; set; }
    }
}
