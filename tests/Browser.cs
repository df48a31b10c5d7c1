/*
 * HTTP helper for the tests. Each instance keeps its own cookies, so a sign-in lasts across its
 * calls, and every request blocks until done. It posts forms, uploads songs as multipart forms and
 * creates users and songs through the app's own pages, giving back page HTML.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace Music_Store.Tests
{
    // A visitor of the app that the README's start command serves, with cookies of its own.
    public class Browser
    {
        /// <summary>
        /// Relative URLs resolve against this fixed local address, so the app must listen on port
        /// 8080.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };

        public static string NewName()
        {
            // Builds "T" plus the first 10 hex digits of a new GUID, 11 characters in all, which
            // is very unlikely to repeat.
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public string Get(string url)
        {
            // GetStringAsync throws on a non-success status, so an error page fails the test.
            return client.GetStringAsync(url).Result;
        }

        // fields: name, value, name, value...
        public string Post(string url, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            // Fields are read two at a time, and an odd count makes fields[i + 1] throw.
            for (int i = 0; i < fields.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            return Read(client.PostAsync(url, new FormUrlEncodedContent(form)).Result);
        }

        public string Upload(string controller, string fileName, string singer, string category)
        {
            var form = new MultipartFormDataContent();
            // A null fileName sends the form without a file part.
            if (fileName != null)
            {
                form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "uploadedfile", fileName);
            }
            form.Add(new StringContent(singer), "singerName");
            form.Add(new StringContent(category), "category");
            // The uploadBy field is always "tester", whatever user is signed in.
            form.Add(new StringContent("tester"), "uploadBy");
            return Read(client.PostAsync(controller + "/UploadSong", form).Result);
        }

        // a new user, registered and signed in
        public string Register()
        {
            string name = NewName();
            Post("User/AddUser", "name", name, "email", name + "@example.org", "password", "pw");
            return name;
        }

        // a new song, uploaded by a new signed-in user; gives its id
        public int NewSong(string name, string singer = "Adele", string category = "Pop")
        {
            var uploader = new Browser();
            uploader.Register();
            uploader.Upload("User", name + ".mp3", singer, category);
            // A fresh user uploads, but the search runs under this browser's cookies. The id comes
            // from the first like(<id>) call on the results page, so like(17) gives 17.
            return int.Parse(Regex.Match(Get("User/Search4?search=" + Uri.EscapeDataString(name)), @"like\((\d+)\)").Groups[1].Value);
        }

        private static string Read(HttpResponseMessage response)
        {
            // Throws on a non-success status before reading the body.
            return response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
        }
    }
}
