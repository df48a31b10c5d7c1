/*
 * A comment row, tied to one song and one user by their ids.
 */
namespace Music_Store.Models
{
    public class Comment
    {
        public int Id { get; set; }
        public int songId { get; set; }
        public int userId { get; set; }
        public string com { get; set; }
    }
}
