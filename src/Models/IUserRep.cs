/*
 * Storage operations the user side needs, implemented by UserRep: song lists filtered by category,
 * singer or name text, sign-in and sign-up, contact messages, uploads, likes and a song's
 * comments. Status results come back as string codes or bools.
 */
using System.Collections.Generic;

namespace Music_Store.Models
{
    public interface IUserRep
    {
        List<SongsInfo> getAllSongs();
        List<SongsInfo> getCategorySongs(string category);
        List<SongsInfo> getSearchSongs(string search, string category);
        List<SongsInfo> getSearchSongs2(string search);
        User validate(User user);
        bool checkUser(string name);
        string newUser(User user);
        bool message(Message msg);
        void uploadSong(string singerName, string category, string uploadBy, string location);
        List<SongsInfo> category(string category);
        List<SongsInfo> singers(string singer);
        void like(int s, User user);
        void unlike(int s, User user);
        List<Comment> comment(string comment, int s, User user);
    }
}
