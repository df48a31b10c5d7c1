/*
 * A user's like of a song; SongsInfo.Likes collects these by songId.
 */
namespace Music_Store.Models
{
    public class Like
    {
        public int Id { get; set; }
        public int songId { get; set; }
        public int userId { get; set; }
    }
}
