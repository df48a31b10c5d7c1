/*
 * A song row with its file location and a lazily loaded set of likes. EF Core can build rows
 * through the private constructor and inject an ILazyLoader, and the Likes getter asks it to load
 * the likes on first read. Only instances that EF Core materializes get a loader; songs made with
 * the public constructor don't. ForeignKey("songId") ties the collection to Like.songId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Music_Store.Models
{
    public class SongsInfo
    {
        private ICollection<Like> likes;

        public SongsInfo()
        {
        }

        private SongsInfo(ILazyLoader lazyLoader)
        {
            LazyLoader = lazyLoader;
        }

        private ILazyLoader LazyLoader { get; set; }
        public int Id { get; set; }
        public string name { get; set; }
        public string singerName { get; set; }
        public string category { get; set; }
        public string uploadBy { get; set; }
        public string location { get; set; }

        [ForeignKey("songId")]
        public ICollection<Like> Likes
        {
            get { return LazyLoader.Load(this, ref likes); }
            set { likes = value; }
        }
    }
}
