/*
 * Data access for the user side over one Music_StoreEntities1 context per instance: song listing
 * and filtering, sign-up and sign-in, contact messages, uploads, likes and reading comments.
 * Filters run as database queries through LINQ, and each write saves at once with SaveChanges.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Helpers;

namespace Music_Store.Models
{
    public class UserRep : IUserRep
    {
        Music_StoreEntities1 ctx = new Music_StoreEntities1();

        public List<SongsInfo> getAllSongs()
        {
            return ctx.SongsInfoes.ToList();
        }

        public List<SongsInfo> getCategorySongs(string category)
        {
            // An exact category match, done by the database.
            return ctx.SongsInfoes.Where(x => x.category.Equals(category)).ToList();
        }

        public List<SongsInfo> getSearchSongs(string search, string category)
        {
            // Both conditions must hold: the exact category, and the search text anywhere in the
            // name. An empty search matches every song in the category.
            return ctx.SongsInfoes.Where(x => x.category.Equals(category) && x.name.Contains(search)).ToList();
        }

        public List<SongsInfo> getSearchSongs2(string search)
        {
            return ctx.SongsInfoes.Where(x => x.name.Contains(search)).ToList();
        }

        public User validate(User user)
        {
            // Looks up rows by email in the database, then verifies password hashes in memory.
            // Gives null when no row matches both.
            return ctx.Users.Where(x => x.email.Equals(user.email)).AsEnumerable().FirstOrDefault(x => Crypto.VerifyHashedPassword(x.password, user.password));
        }

        public bool checkUser(string name)
        {
            // Tests names, while newUser checks uniqueness by email.
            return ctx.Users.Any(x => x.name.Equals(name));
        }

        public string newUser(User user)
        {
            // Sign-up is refused with "2" when the email is already used. Otherwise the password
            // is hashed before the add, and "1" is returned.
            if (ctx.Users.Any(x => x.email.Equals(user.email)))
            {
                return "2";
            }
            user.password = Crypto.HashPassword(user.password);
            ctx.Users.Add(user);
            ctx.SaveChanges();
            return "1";
        }

        public bool message(Message msg)
        {
            // Any null or empty field means nothing is saved and false is returned.
            if (string.IsNullOrEmpty(msg.name) || string.IsNullOrEmpty(msg.email) || string.IsNullOrEmpty(msg.message))
            {
                return false;
            }
            ctx.Messages.Add(msg);
            ctx.SaveChanges();
            return true;
        }

        public void uploadSong(string singerName, string category, string uploadBy, string location)
        {
            ctx.SongsInfoes.Add(new SongsInfo { name = Path.GetFileNameWithoutExtension(location), singerName = singerName, category = category, uploadBy = uploadBy, location = location });
            ctx.SaveChanges();
        }

        public List<SongsInfo> category(string category)
        {
            return getCategorySongs(category);
        }

        public List<SongsInfo> singers(string singer)
        {
            return ctx.SongsInfoes.Where(x => x.singerName.Equals(singer)).ToList();
        }

        public void like(int s, User user)
        {
            // The existence check keeps this path from adding a second like for the same song and
            // user, so liking twice changes nothing.
            if (!ctx.Likes.Any(x => x.songId == s && x.userId == user.Id))
            {
                ctx.Likes.Add(new Like { songId = s, userId = user.Id });
                ctx.SaveChanges();
            }
        }

        public void unlike(int s, User user)
        {
            // Removes every like row for the pair; with none, it removes nothing, but SaveChanges
            // still runs.
            ctx.Likes.RemoveRange(ctx.Likes.Where(x => x.songId == s && x.userId == user.Id));
            ctx.SaveChanges();
        }

        public List<Comment> comment(string comment, int s, User user)
        {
            // Gives all comments of song s, with no ordering applied.
            return ctx.Comments.Where(x => x.songId == s).ToList();
        }
    }
}
