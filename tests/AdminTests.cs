/*
 * End-to-end tests of the admin pages, run over HTTP through Browser against the running app. Each
 * test signs in as admin/admin, which must already exist. Fresh names from Browser.NewName keep
 * runs apart from earlier data. The tests check rendered HTML text, not the database.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Music_Store.Tests
{
    public class AdminTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own cookies and
        /// signs in for itself.
        /// </summary>
        private readonly Browser admin = new Browser();

        private void SignIn()
        {
            admin.Post("Admin/validateAdmin", "username", "admin", "password", "admin");
        }

        private int IdOf(string name, string page)
        {
            // Takes the id from the nearest link ending in ">Update" after the name. For example,
            // "Tx .../Update/42">Update" gives 42. The lazy .*? doesn't cross newlines, so the
            // link must share the name's line, and int.Parse throws when none is found.
            return int.Parse(Regex.Match(page, name + @".*?/(\d+)"">Update").Groups[1].Value);
        }

        [Fact]
        public void SignInOutAndPagesAskForAnAdmin()
        {
            // Before sign-in, an admin page shows the sign-in form, and a wrong password shows the
            // error text.
            Assert.Contains("Admin sign in", admin.Get("Admin/ViewAllSongs"));
            Assert.Contains("Incorrect Email or Password", admin.Post("Admin/validateAdmin", "username", "admin", "password", "wrong"));
            SignIn();
            Assert.Contains("<h2>Songs</h2>", admin.Get("Admin/ViewAllSongs"));
            admin.Get("Admin/LogOut");
            Assert.Contains("Admin sign in", admin.Get("Admin/ViewAllUsers"));
        }

        [Fact]
        public void UsersAreEditedAndDeleted()
        {
            var user = new Browser();
            string name = user.Register();
            int song = user.NewSong(Browser.NewName());
            // The user likes and comments first, so the edit and delete below run on a user that
            // other rows refer to.
            user.Get("User/Like?s=" + song);
            user.Get("User/Comment?comment=hi&s=" + song);
            SignIn();
            int id = IdOf(name, admin.Get("Admin/ViewAllUsers"));
            string update = admin.Get("Admin/Update/" + id);
            Assert.Contains("value=\"" + name + "@example.org\"", update);
            // The update form must not show the plain password, which is stored only as a hash.
            Assert.DoesNotContain("value=\"pw\"", update);
            Assert.Contains(name + "x", admin.Post("Admin/Edit", "Id", id.ToString(), "name", name + "x", "email", name + "@example.net", "password", "pw2"));
            // Signing in with the new email and password from a fresh browser shows that the
            // changed password was re-hashed on edit.
            Assert.Contains(name + "x <a", new Browser().Post("User/validateSignIn", "email", name + "@example.net", "password", "pw2"));
            Assert.DoesNotContain(name, admin.Get("Admin/Delete/" + id));
        }

        [Fact]
        public void UploadedSongIsListed()
        {
            SignIn();
            string name = Browser.NewName();
            // Uploads a three-byte file named name.mp3; the admin home page comes back afterwards.
            Assert.Contains("<h2>Admin</h2>", admin.Upload("Admin", name + ".mp3", "Adele", "Pop"));
            Assert.Contains(name, admin.Get("Admin/ViewAllSongs"));
        }

        [Fact]
        public void SongsAreEditedAndDeleted()
        {
            var user = new Browser();
            user.Register();
            string name = Browser.NewName();
            int id = user.NewSong(name);
            user.Get("User/Like?s=" + id);
            user.Get("User/Comment?comment=hi&s=" + id);
            SignIn();
            // The form shows the uploaded file name with its .mp3 extension.
            Assert.Contains("value=\"" + name + ".mp3\"", admin.Get("Admin/UpdateSong/" + id));
            // Expects the edited song listed as "name (singer, category)", which checks the edited
            // fields together.
            Assert.Contains(name + "x (Bob, Jazz)", admin.Post("Admin/EditSong", "Id", id.ToString(), "name", name + "x", "singerName", "Bob", "category", "Jazz", "uploadBy", "admin", "location", name + ".mp3"));
            Assert.DoesNotContain(name, admin.Get("Admin/DeleteSong/" + id));
        }

        [Fact]
        public void NewAdminSignsInAndItsNameIsTaken()
        {
            SignIn();
            string name = Browser.NewName();
            Assert.Contains("Admin Successfully Added", admin.Post("Admin/validateNewAdmin", "username", name, "password", "pw"));
            // A taken username is refused whatever the password; the first admin's password still
            // signs in from a fresh browser.
            Assert.Contains("Username already exist", admin.Post("Admin/validateNewAdmin", "username", name, "password", "other"));
            Assert.Contains("<h2>Admin</h2>", new Browser().Post("Admin/validateAdmin", "username", name, "password", "pw"));
        }
    }
}
