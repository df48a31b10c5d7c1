/*
 * Serves the music store's user-facing pages and the AJAX endpoints behind them. Most actions
 * render a view, often after placing data from the injected IUserRep into ViewBag. The search,
 * like, unlike and name-check actions return HTML fragments, plain text or JSON to client script.
 * The logged-in User lives in Session["user"]: validateSignIn and AddUser set it, LogOut clears
 * it, and the search, like, comment and upload actions read it to decide what to show or allow. A
 * second data source, the ctx entity context, is used directly to re-read songs and users and to
 * add comments, and it is released in Dispose.
 */
using Music_Store.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Music_Store.Controllers
{
    public class UserController : Controller
    {
        //
        // GET: /User/

        IUserRep rep; //dependency injections are used
        /// <summary>
        /// Created once per controller instance, apart from whatever store rep uses, and disposed
        /// in Dispose, so it must not be touched after the request ends.
        /// </summary>
        Music_StoreEntities1 ctx = new Music_StoreEntities1();
        /// <summary>
        /// With no parameterless constructor, MVC can build this controller only through a factory
        /// or container that supplies an IUserRep.
        /// </summary>
        public UserController(IUserRep r)
        {
            rep = r;

        }

        public ActionResult Index()
        {
            return View();

        }
        public ActionResult RegisteredIndex()
        {
            return View();

        }

        public ActionResult About()
        {

            return View();
        }

        public ActionResult Contact()
        {
            return View();

        }

        public ActionResult Playlist()
        {
            //return all songs from db        
            ViewBag.songslist = rep.getAllSongs();

            return View();
        }

        public ActionResult Explore2(string category)
        { //return all songs of the category from db
            ViewBag.categorySongs = rep.getCategorySongs(category);
            return View();
        }

        //to return search result based on category using ajax
        public JsonResult Search3(string search, string category)
        {
            List<SongsInfo> allSongs = rep.getSearchSongs(search, category);//use repository method to return list of songs

            // All matches are joined into one HTML string; an empty result list yields an empty
            // string, which is still returned as JSON.
            string x = "";

            foreach (var song in allSongs)//loops through each songs in all songs
            {
                //bind all songs with audio players
               
                    x = x + "<div style='margin-left:16.5%;'><label>"
                    + HttpUtility.HtmlEncode(song.name) + "</label><br /><audio controls='controls' style='width:80%;'><source src='/Songs/" + HttpUtility.HtmlEncode(song.location) + "' type='audio/mpeg' /></audio><br /> </div>";
              

                // The like-count label id ends in the song Id, so script can update one song's
                // count alone; song 7 gives totallikes7.
                x += "<div class='btn btn-group' style='margin-left:16%;'><label id='totallikes" + song.Id + "'>" + song.Likes.Count() + " likes</label>";

                // Anonymous visitors always get Like; only a logged-in user who already has a Like
                // row for this song gets UnLike. Both variants call the same like() script
                // function with the song Id.
                if (Session["user"] != null)//if user is logged in
                {
                    // Compares the session user's Id with each Like's userId, so the match is by
                    // key rather than by object.
                    if (song.Likes.Any(ob => ob.userId == ((User)(Session["user"])).Id))
                    {

                        x += "<button id='like" + song.Id + "' name='Like' class='btn-default btn-xs' onclick='like(" + song.Id + ")'>UnLike</button>";

                    }
                    else
                    {
                        x += "<button id='like" + song.Id + "' name='Like' class='btn-default btn-xs' onclick='like(" + song.Id + ")'>Like</button>";
                    }
                }
                else
                {
                    x += "<button id='like" + song.Id + "' name='Like' class='btn-default btn-xs' onclick='like(" + song.Id + ")'>Like</button>";

                }

                // saveComment receives both the song Id and the clicked button itself (this).
                x += "<button name='addtoplaylist' class='btn-success btn-xs'><span class='glyphicon glyphicon-music'></span>&nbsp;Add to playlist</button></div>" +
                             "<div><textarea name='comment' id='comment' placeholder='type Comments...' style='margin-left:17%;width:45%;'></textarea><br />" +
                             "<button name='postcom' id='postcom' onclick='saveComment(" + song.Id + ", this)' class='btn-primary btn-xs' style='margin-left:47.5%;'><span class='glyphicon glyphicon-comment'></span>&nbsp;Post Comment</button></div>";

            }
            //return back the string as a jsonresult
            return Json(x, JsonRequestBehavior.AllowGet);
        }
        //to return search result using ajax
        public JsonResult Search4(string search)
        {
            // Builds the same markup as Search3, but its songs come from getSearchSongs2 with no
            // category filter, so any markup change has to be made in both actions.
            List<SongsInfo> allSongs = rep.getSearchSongs2(search);//use repository method to return list of songs

            string x = "";

            foreach (var song in allSongs)//loops through each songs in all songs
            {
                //bind all songs with audio players
                
                    x = x + "<div style='margin-left:16.5%;'><label>"
                    + HttpUtility.HtmlEncode(song.name) + "</label><br /><audio controls='controls' style='width:80%;'><source src='/Songs/" + HttpUtility.HtmlEncode(song.location) + "' type='audio/mpeg' /></audio><br /> </div>";
               

                x += "<div class='btn btn-group' style='margin-left:16%;'><label id='totallikes" + song.Id + "'>" + song.Likes.Count() + " likes</label>";

                if (Session["user"] != null)//if user is logged in
                {
                    if (song.Likes.Any(ob => ob.userId == ((User)(Session["user"])).Id))
                    {

                        x += "<button id='like" + song.Id + "' name='Like' class='btn-default btn-xs' onclick='like(" + song.Id + ")'>UnLike</button>";

                    }
                    else
                    {
                        x += "<button id='like" + song.Id + "' name='Like' class='btn-default btn-xs' onclick='like(" + song.Id + ")'>Like</button>";
                    }
                }
                else
                {
                    x += "<button id='like" + song.Id + "' name='Like' class='btn-default btn-xs' onclick='like(" + song.Id + ")'>Like</button>";

                }

                x += "<button name='addtoplaylist' class='btn-success btn-xs'><span class='glyphicon glyphicon-music'></span>&nbsp;Add to playlist</button></div>" +
                             "<div><textarea name='comment' id='comment' placeholder='type Comments...' style='margin-left:17%;width:45%;'></textarea><br />" +
                             "<button name='postcom' id='postcom' onclick='saveComment(" + song.Id + ", this)' class='btn-primary btn-xs' style='margin-left:47.5%;'><span class='glyphicon glyphicon-comment'></span>&nbsp;Post Comment</button></div>";

            }
            //return back the string as a jsonresult
            return Json(x, JsonRequestBehavior.AllowGet);
        }
        public ActionResult Categories()
        {
            return View();
        }
        public ActionResult TopSingers()
        {
            return View();
        }

        public ActionResult SignIn()
        {

            return View();
        }
        /// <summary>
        /// Returns object so it can return either a redirect or the view; on failure the SignIn
        /// data is redisplayed with ViewBag.msg set.
        /// </summary>
        [HttpPost]
        public object validateSignIn(User user)
        {
            if (rep.validate(user) != null)
            {
                // rep.validate runs a second time here, and the session holds this second result
                // rather than the one tested above.
                Session["user"] = rep.validate(user);//session is stored with the user on login
                return RedirectToAction("../User/Index");

            }
            else
            {
                //if wrong emailid or password then display  message
                ViewBag.msg = "Incorrect Email or Password";
                return View();
            }
        }

        public ActionResult Register(User user)
        {
            return View();
        }

        public JsonResult CheckName()
        {
            // Every call blocks the request thread for three seconds before the lookup runs.
            System.Threading.Thread.Sleep(3000);//to add sleep time
            //To match requests from ajax to controller
            string name = Request["name"];

            //use repository method to find whether username already exists or not
            if (rep.checkUser(name))
                return Json(false);//return false if exists
            else
                return Json(true);//return true if not exists

        }
        /// <summary>
        /// Request["name"] searches the query string, form, cookies and server variables, so the
        /// name can arrive either way; JSON true means the name is free, false means it is taken.
        /// </summary>
        [HttpPost]
        public ActionResult AddUser(User user)
        {//use repository method to add new user info to db

            // newUser reports its outcome as a string: "2" marks a duplicate email, and any other
            // value is treated as success.
            if (rep.newUser(user) == "2")//if user already registered with same email address
            {

                ViewBag.message = "Email address already exist";//give message if user has already account
                ViewBag.s = "failed";
                return View();

            }
            else
            {//if user is not registered then add his details to database and log him in

                // The new user is re-read from ctx by email and password to put the stored row,
                // with its Id, in the session; if no row matches, Session["user"] becomes null and
                // nobody is logged in.
                Session["user"] = ctx.Users.FirstOrDefault(x => x.email.Equals(user.email) && x.password.Equals(user.password));

                ViewBag.message2 = "You are Successfully Registered";
                // The view reads ViewBag.s, "Success" or "failed", to decide which of message and
                // message2 to show.
                ViewBag.s = "Success";
                return View();

            }

        }

        [HttpPost]
        //to add message from user to db
        public ActionResult Message(Message msg)
        {
            // rep.message returns false when the message is not stored; ViewBag.error "yes" or
            // "no" tells the view whether to show message1 or message.
            if (rep.message(msg))//use repository method to add message from user to db
            {

             ViewBag.error = "no";
            
                ViewBag.message = "Your message has been sent";
                return View();

            }
            else//else send a message if any field is empty
            {
                ViewBag.error = "yes";
                ViewBag.message1 = "All fields must be filled";
                return View();

            }
        }
        //to log out
        public ActionResult LogOut()
        {
            // Clearing the session key is enough to log out, since every other action checks only
            // Session["user"].
            Session["user"] = null;//set session to null and redirect
            return RedirectToAction("/Index");//redirect to Index view in User Controller-->actionresult->Index view

        }
        //to return upload view

        public ActionResult Upload()
        {
           
           return View();

        }
        //for uploading songs by user
        [HttpPost]
        public ActionResult UploadSong(string singerName,string category,string uploadBy)
        {//to upload song by user..a song from user computer
            // Anonymous posts never reach the file system or the database.
            if (Session["user"] == null)//only signed-in users may upload
                return RedirectToAction("SignIn", "User");
            // Any failure, including a missing uploadedfile entry that leaves file null, ends in
            // the catch and a redirect back to Upload.
            try
            {
                
                    // Get the uploaded file from the Files collection

                    var file = Request.Files["uploadedfile"];
                    // Save the file to the Songs folder.

                    string filename = Path.GetFileName(file.FileName);
                    // The trailing separator keeps the prefix check below from matching a sibling
                    // folder whose name starts the same way, e.g. Songs2.
                    string songsFolder = Path.GetFullPath(Server.MapPath("~/Songs/"));
                    if (!songsFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        songsFolder += Path.DirectorySeparatorChar;
                    // GetFileName drops any directories sent by the client; normalising the
                    // combined path and checking its prefix then rejects any name that still
                    // resolves outside Songs.
                    string savePath = Path.GetFullPath(Path.Combine(songsFolder, filename));
                    // Also rejects empty names and extensions MimeMapping does not map to an
                    // audio/ type; track.mp3 maps to audio/mpeg and passes, track.exe does not.
                    if (string.IsNullOrEmpty(filename) || !savePath.StartsWith(songsFolder, StringComparison.OrdinalIgnoreCase)
                        || !MimeMapping.GetMimeMapping(filename).StartsWith("audio/"))
                        return RedirectToAction("Upload", "User");

                    // The file is written before the database row, so if uploadSong throws, the
                    // catch redirects to Upload but the saved file stays on disk.
                    file.SaveAs(savePath);
               
                // Only the bare file name is passed on, not the full save path.
                rep.uploadSong(singerName,category,uploadBy,filename);//adds the song and details to db using repository method

                return RedirectToAction("Index", "User");//redirect to index view after adding song to db

            }
            catch (Exception)
            {
                //if exception occurs then returns to upload view
                return RedirectToAction("Upload", "User");//redirect structure in asp.net..Action->Controller->View

            }

        }
        //to return title of category
        public ActionResult Category2(string category)
        { ViewBag.cat= category;

         //to return list of category songs

            ViewBag.categorySongs = rep.category(category);

            return View();
        }
        //to return title of singer
        public ActionResult TopSingers2(string singer)
        {
            // The raw singer name is kept for the page title alongside the songs rep.singers
            // returns for it.
            ViewBag.sin= singer;
           //to return list of singer songs from db
            ViewBag.singerSongs = rep.singers(singer);
            return View();
        }
        //to like the songs using ajax
        public object Like(int s)
        { 
                //when user clicks like button like value changes in db
            if (Session["user"] != null)//when user is logged in 
            { var user = (User)(Session["user"]);
            // Anonymous requests skip the write but still get the current count back.
            rep.like(s, user);}
              // The count is re-read from ctx after the write and returned as plain text such as
              // "5 likes", the same form as the totallikes label the search actions build.
              var song=ctx.SongsInfoes.FirstOrDefault(n => n.Id == s);
             return song.Likes.Count() + " likes";
              

        }
        public object UnLike(int s)
        {
                //if user clicks second time then the like changes in db
            if (Session["user"] != null)
            { var user = (User)(Session["user"]);
            // Works like Like: only a logged-in user's request removes a like, and the reply is
            // the recounted total.
            rep.unlike(s, user);}
              var song=ctx.SongsInfoes.FirstOrDefault(n => n.Id == s);
              return song.Likes.Count() + " likes";
          
        }

        //to get comment from user
        public ActionResult Comment(string comment, int s)
        {
            //save the user comment towards particular song in the db
            if (Session["user"] != null)
            {var user = (User)(Session["user"]);
                // The comment row is written directly through ctx; rep.comment is then called with
                // the same text, song and user to produce the model for the view.
                ctx.Comments.Add(new Comment { songId = s, userId = user.Id, com = comment });
                ctx.SaveChanges();//to save the row in db

                ViewBag.username = user.name;//returns user name to comment view
                //to return all comments
              
                return View(rep.comment(comment, s,user));//uses repository method to return the comments
    
            }
            else
            {
                // Anonymous comments are not saved, and the view is shown with no model and only
                // this message.
                ViewBag.msg = "Only Registered users can post a comment";
                return View();
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            // ctx is disposed only on the managed path; base.Dispose always runs so the
            // Controller's own cleanup still happens.
            if (disposing)
                ctx.Dispose();
            base.Dispose(disposing);
        }
    }
}
