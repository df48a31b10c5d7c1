/*
 * Exercises the Music Store's User pages end to end through a Browser helper that sends GET, POST
 * and upload requests and returns the response text, which each test checks for markers. xUnit
 * creates a new class instance per test, so every test gets its own browser and none shares
 * sign-in state with another. Tests take names from Browser.NewName and rely on them not being in
 * use yet, so they can run against a store that already holds data.
 */
using Xunit;

namespace Music_Store.Tests
{
    public class UserTests
    {
        private readonly Browser browser = new Browser();

        [Fact]
        public void HomePageComesThroughTheStartUp()
        {
            // An empty path requests the site root.
            string page = browser.Get("");
            Assert.Contains("/User/Search4", page);
            Assert.Contains("<a href=\"/User/Playlist\">", page);
        }

        [Fact]
        public void PagesLinkToTheirActions()
        {
            Assert.Contains("Welcome", browser.Get("User/RegisteredIndex"));
            Assert.Contains("About", browser.Get("User/About"));
            Assert.Contains("action=\"/User/Message\"", browser.Get("User/Contact"));
            string categories = browser.Get("User/Categories");
            Assert.Contains("/User/Category2?category=Jazz", categories);
            Assert.Contains("/User/Explore2?category=Jazz", categories);
            Assert.Contains("/User/TopSingers2?singer=", browser.Get("User/TopSingers"));
        }

        [Fact]
        public void RegisterSignsInAndRefusesATakenEmailOrName()
        {
            string name = browser.Register();
            Assert.Contains(name + " <a href=\"/User/LogOut\">", browser.Get("User/Index"));
            // Only the email repeats the one just registered, while the name "x" differs, so the
            // refusal must come from the email check.
            Assert.Contains("Email address already exist", browser.Post("User/AddUser", "name", "x", "email", name + "@example.org", "password", "pw"));
            // CheckName answers with the bare text "true" or "false": a name already registered is
            // taken, while a fresh one is free.
            Assert.Equal("false", browser.Post("User/CheckName", "name", name));
            Assert.Equal("true", browser.Post("User/CheckName", "name", Browser.NewName()));
        }

        [Fact]
        public void SignInAndOut()
        {
            string name = new Browser().Register();
            Assert.Contains("Incorrect Email or Password", browser.Post("User/validateSignIn", "email", name + "@example.org", "password", "wrong"));
            Assert.Contains(name + " <a href=\"/User/LogOut\">", browser.Post("User/validateSignIn", "email", name + "@example.org", "password", "pw"));
            Assert.Contains("/User/SignIn", browser.Get("User/LogOut"));
        }

        [Fact]
        public void MessageIsSentOnlyWithAllFields()
        {
            Assert.Contains("Your message has been sent", browser.Post("User/Message", "name", "a", "email", "a@example.org", "message", "hello"));
            // An empty email alone is enough to refuse the message.
            Assert.Contains("All fields must be filled", browser.Post("User/Message", "name", "a", "email", "", "message", "hello"));
        }

        [Fact]
        public void UploadedSongPlaysFromSongs()
        {
            string name = Browser.NewName();
            // Uploading before registering returns the sign-in page instead.
            Assert.Contains("<h2>Sign in</h2>", browser.Upload("User", name + ".mp3", "Adele", "Pop"));
            browser.Register();
            // A file with an .html extension is refused, and the upload form is shown again.
            Assert.Contains("Upload a song", browser.Upload("User", name + ".html", "Adele", "Pop"));
            browser.Upload("User", name + ".mp3", "Adele", "Pop");
            Assert.Contains("/Songs/" + name + ".mp3", browser.Get("User/Playlist"));
            // The stored file is served back under /Songs, and its body is expected to be exactly
            // three characters long.
            Assert.Equal(3, browser.Get("Songs/" + name + ".mp3").Length);
            Assert.Contains("Upload a song", browser.Upload("User", null, "Adele", "Pop"));
        }

        [Fact]
        public void CategoryAndSingerListsHoldTheirSongs()
        {
            string name = Browser.NewName(), singer = Browser.NewName();
            browser.NewSong(name, singer, "Jazz");
            Assert.Contains(name, browser.Get("User/Category2?category=Jazz"));
            Assert.Contains(name, browser.Get("User/Explore2?category=Jazz"));
            Assert.Contains(name, browser.Get("User/TopSingers2?singer=" + singer));
            // The Jazz song must not leak into another category's list.
            Assert.DoesNotContain(name, browser.Get("User/Category2?category=Rock"));
        }

        [Fact]
        public void SearchesFindSongsByNameAndCategory()
        {
            string name = Browser.NewName();
            int id = browser.NewSong(name, "Adele", "Rock");
            // Searching with the name minus its first two characters shows that Search4 matches on
            // part of a name.
            string found = browser.Get("User/Search4?search=" + name.Substring(2));
            Assert.Contains("src=\\u0027/Songs/" + name + ".mp3\\u0027", found);
            Assert.Contains("saveComment(" + id + ", this)", found);
            browser.NewSong(name + " & Jerry's <3", "Adele", "Rock");
            string marked = browser.Get("User/Search4?search=" + name);
            // The apostrophe and "<" in the song name are HTML-encoded before JSON escaping, so
            // the raw "<3" never reaches the markup.
            Assert.Contains("Jerry&#39;s &lt;3\\u003c/label", marked);
            Assert.DoesNotContain("\\u003c3", marked);
            Assert.Contains(name, browser.Get("User/Search3?category=Rock&search=" + name));
            // No match yields a JSON empty string rather than an empty list.
            Assert.Equal("\"\"", browser.Get("User/Search3?category=Pop&search=" + name));
            Assert.Equal("\"\"", browser.Get("User/Search4?search=" + Browser.NewName()));
        }

        [Fact]
        public void LikeCountsOnceAndUnLikeTakesItBack()
        {
            browser.Register();
            string name = Browser.NewName();
            int id = browser.NewSong(name);
            browser.Get("User/Like?s=" + id);
            // Liking a second time leaves the count at 1, so each user counts once.
            Assert.Equal("1 likes", browser.Get("User/Like?s=" + id));
            Assert.Contains("UnLike", browser.Get("User/Search4?search=" + name));
            // A browser that has not signed in sees the count but does not add to it.
            Assert.Equal("1 likes", new Browser().Get("User/Like?s=" + id));
            Assert.Equal("0 likes", browser.Get("User/UnLike?s=" + id));
        }

        [Fact]
        public void CommentIsStoredForSignedInUsersOnly()
        {
            int id = browser.NewSong(Browser.NewName());
            // Without signing in, the comment is refused.
            Assert.Contains("Only Registered users can post a comment", browser.Get("User/Comment?comment=hi&s=" + id));
            string name = browser.Register();
            browser.Get("User/Comment?comment=first&s=" + id);
            // Each response lists every comment on the song together with its author's name.
            string comments = browser.Get("User/Comment?comment=second&s=" + id);
            Assert.Contains("first", comments);
            Assert.Contains("second", comments);
            Assert.Contains(name, comments);
        }
    }
}
