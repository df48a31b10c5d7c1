/*
 * An admin account row. AdminRep stores its password as a Crypto hash, and an empty posted
 * password binds as "" rather than null.
 */
using System.ComponentModel.DataAnnotations;

namespace Music_Store.Models
{
    public class Admin
    {
        public int Id { get; set; }
        public string username { get; set; }
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string password { get; set; }
    }
}
