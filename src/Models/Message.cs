/*
 * A contact message; UserRep.message saves it only when all three text fields are non-empty.
 */
namespace Music_Store.Models
{
    public class Message
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string message { get; set; }
    }
}
