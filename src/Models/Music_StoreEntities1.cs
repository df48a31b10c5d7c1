/*
 * Entity Framework Core context with one set per entity. It connects to PostgreSQL through Npgsql,
 * using the "Music_StoreEntities1" connection string from the app's config file, and OnConfiguring
 * reads that string for each new context instance.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace Music_Store.Models
{
    public class Music_StoreEntities1 : DbContext
    {
        public DbSet<User> Users { get; set; }
        public DbSet<Admin> Admins { get; set; }
        public DbSet<SongsInfo> SongsInfoes { get; set; }
        public DbSet<Like> Likes { get; set; }
        public DbSet<Comment> Comments { get; set; }
        public DbSet<Message> Messages { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseNpgsql(ConfigurationManager.ConnectionStrings["Music_StoreEntities1"].ConnectionString);
        }
    }
}
