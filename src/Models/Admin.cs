namespace Music_Store.Models
{
    public class Admin
    {
        public int Id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }
}
