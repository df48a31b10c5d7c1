/*
 * Storage operations the admin side needs, implemented by AdminRep: listing, lookup, editing and
 * deleting users and songs, song upload, adding an admin and admin sign-in.
 */
using System.Collections.Generic;

namespace Music_Store.Models
{
    public interface IAdminRep
    {
        List<User> getAllUsers();
        void deleteUser(int id);
        User updateuser(int id);
        void saveUpdate(User user);
        void uploadSong(string singerName, string category, string uploadBy, string location);
        List<SongsInfo> getAllSongs();
        void deleteSong(int id);
        SongsInfo updateSong(int id);
        void editSong(SongsInfo song);
        string addAdmin(Admin admin);
        Admin validate(Admin admin);
    }
}
