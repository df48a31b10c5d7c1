/*
 * Data access for the admin side: listing, editing and deleting users and songs, adding admins and
 * checking admin sign-in. It works through one Music_StoreEntities1 context per instance, and each
 * write method calls SaveChanges itself. Passwords are stored as Crypto.HashPassword hashes and
 * checked with VerifyHashedPassword.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Helpers;
using Microsoft.EntityFrameworkCore;

namespace Music_Store.Models
{
    public class AdminRep : IAdminRep
    {
        Music_StoreEntities1 ctx = new Music_StoreEntities1();

        public List<User> getAllUsers()
        {
            return ctx.Users.ToList();
        }

        public void deleteUser(int id)
        {
            ctx.Users.Remove(ctx.Users.Find(id));
            ctx.SaveChanges();
        }

        public User updateuser(int id)
        {
            return ctx.Users.Find(id);
        }

        public void saveUpdate(User user)
        {
            // The password is re-hashed only when the posted value differs from the stored one, so
            // a form that posts the stored hash back unchanged keeps it. AsNoTracking reads the
            // stored row without tracking it, so Update can attach the posted user under the same
            // key.
            if (user.password != ctx.Users.AsNoTracking().First(x => x.Id == user.Id).password)
            {
                user.password = Crypto.HashPassword(user.password);
            }
            ctx.Users.Update(user);
            ctx.SaveChanges();
        }

        public void uploadSong(string singerName, string category, string uploadBy, string location)
        {
            ctx.SongsInfoes.Add(new SongsInfo { name = Path.GetFileNameWithoutExtension(location), singerName = singerName, category = category, uploadBy = uploadBy, location = location });
            ctx.SaveChanges();
        }

        public List<SongsInfo> getAllSongs()
        {
            return ctx.SongsInfoes.ToList();
        }

        public void deleteSong(int id)
        {
            ctx.SongsInfoes.Remove(ctx.SongsInfoes.Find(id));
            ctx.SaveChanges();
        }

        public SongsInfo updateSong(int id)
        {
            return ctx.SongsInfoes.Find(id);
        }

        public void editSong(SongsInfo song)
        {
            ctx.SongsInfoes.Update(song);
            ctx.SaveChanges();
        }

        public string addAdmin(Admin admin)
        {
            // Gives "1" when the username is taken and saves nothing; otherwise it hashes, saves
            // and gives "0".
            if (ctx.Admins.Any(x => x.username.Equals(admin.username)))
            {
                return "1";
            }
            admin.password = Crypto.HashPassword(admin.password);
            ctx.Admins.Add(admin);
            ctx.SaveChanges();
            return "0";
        }

        public Admin validate(Admin admin)
        {
            // Filters by username in the database, then checks hashes in memory after
            // AsEnumerable, since VerifyHashedPassword can't run in SQL. Gives null when no row
            // matches.
            return ctx.Admins.Where(x => x.username.Equals(admin.username)).AsEnumerable().FirstOrDefault(x => Crypto.VerifyHashedPassword(x.password, admin.password));
        }
    }
}
