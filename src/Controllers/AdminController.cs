/*
 * Admin area of the music store, serving user management, song upload and editing, and admin
 * registration and login. Every action except Index, Home, LogOut and validateAdmin first checks
 * that Session["admin"] is set and otherwise redirects to Index. Data work goes through the
 * injected IAdminRep. The directly held entity context is used only to reload a newly registered
 * admin and is released when the controller is disposed.
 */
using Music_Store.Models;
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Music_Store.Controllers
{
    public class AdminController : Controller
    {

        /// <summary>
        /// Supplied through the constructor and used for all user, song and admin reads and writes.
        /// </summary>
        private IAdminRep rep;
        /// <summary>
        /// Created once per controller instance, read only by validateNewAdmin, and disposed in
        /// Dispose.
        /// </summary>
        Music_StoreEntities1 ctx = new Music_StoreEntities1();
        public AdminController(IAdminRep r)
        {
            rep = r;
        }


        //---------------- Basic login nd logout ------------------------------------------
        
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Home()
        {
           
            return View();
        }

        public ActionResult LogOut()
        {
            // Clearing this key is what logs the admin out, since every guarded action tests it
            // for null.
            Session["admin"] = null;
            return RedirectToAction("Index", "Admin");
        }




        // -------------------------------------------users -----------------------------------------
        public ActionResult ViewAllUsers()
        {
            // Session guard repeated in each protected action: a null value sends the request back
            // to the login page.
            if (Session["admin"] != null)
            {
                return View(rep.getAllUsers());
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
           
        }

        public ActionResult Delete(int id)
        {
            if (Session["admin"] != null)
            {
                rep.deleteUser(id);
                return RedirectToAction("ViewAllUsers", "Admin");
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
            
        }

        public ActionResult Update(int id)
        {
            if (Session["admin"] != null)
            {
                return View(rep.updateuser(id));
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
            
        }

        [HttpPost]
        public ActionResult Edit(User user)
        {
            if (Session["admin"] != null)
            {
                // The posted User is bound from the form; after saving, the action redirects to
                // the list instead of rendering, so a browser refresh does not resend the post.
                rep.saveUpdate(user);
                return RedirectToAction("ViewAllUsers", "Admin");
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
            
        }



        //-------------------------------------songs------------------------------------------------------

        [HttpPost]
        public ActionResult UploadSong(string singerName, string category, string uploadBy)
        {
            if (Session["admin"] != null)
            {
                try
                {

                    HttpPostedFileBase file = Request.Files["uploadedfile"];
                    // GetFileName drops any directory part the client sent, so
                    // "C:\music\track.mp3" becomes "track.mp3".
                    string fileName = Path.GetFileName(file.FileName);
                    // Normalised to an absolute path so it can be compared with the directory of
                    // fullPath below.
                    string songsFolder = Path.GetFullPath(Server.MapPath("~/Songs/"));
                    string fullPath = Path.GetFullPath(Path.Combine(songsFolder, fileName));
                    // The upload is refused if the name is empty, if the resolved file's directory
                    // is not the Songs folder itself (compared without a trailing separator and
                    // ignoring case), or if the extension does not map to an audio MIME type. For
                    // example, "track.mp3" maps to audio/mpeg and passes, while "notes.txt" maps
                    // to text/plain and goes back to Upload.
                    if (string.IsNullOrEmpty(fileName)
                        || !string.Equals(Path.GetDirectoryName(fullPath),
                            songsFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                            StringComparison.OrdinalIgnoreCase)
                        || !MimeMapping.GetMimeMapping(fileName).StartsWith("audio/"))
                    {
                        return RedirectToAction("Upload", "Admin");
                    }
                    // Only the bare file name, not the full path, is passed to uploadSong below.
                    file.SaveAs(fullPath);


                    rep.uploadSong(singerName, category, uploadBy, fileName);


                    return RedirectToAction("Home", "Admin");
                }

                catch (Exception)
                {
                    // Any failure lands here, including a request with no "uploadedfile" part,
                    // where file is null and reading FileName throws.
                    return RedirectToAction("Upload", "Admin");
                }

                
            }
             else
            {
                return RedirectToAction("Index", "Admin");
            }
            
        }

        public ActionResult ViewAllSongs()
        {
            if (Session["admin"] != null)
            {
                return View(rep.getAllSongs());
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
        }

        public ActionResult DeleteSong(int id)
        {
            if (Session["admin"] != null)
            {
                rep.deleteSong(id);
                // The string is taken as an action name on this same controller.
                return RedirectToAction("/ViewAllSongs");
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
        }

        public ActionResult UpdateSong(int id)
        {
            if (Session["admin"] != null)
            {
                return View(rep.updateSong(id));
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
        }

        [HttpPost]
        public ActionResult EditSong(SongsInfo song)
        {
            if (Session["admin"] != null)
            {
                rep.editSong(song);
                return RedirectToAction("/ViewAllSongs");
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
        }
    

        //--------------------------------Register New Admin-------------------------------------------------------
        public ActionResult addAdmin()
        {
            if (Session["admin"] != null)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
        }

        [HttpPost]
        public ActionResult validateNewAdmin(Admin admin)
        {
            if (Session["admin"] != null)
            {
                // The repository returns "1" when the username is already taken; the form is then
                // shown again with the failure message.
                if (rep.addAdmin(admin) == "1")
                {

                    ViewBag.message = "Username already exist";
                    ViewBag.s = "failed";
                    return View();

                }

                // After a successful add, the session is set to the admin whose username and
                // password match the submitted ones. If no row matches, null is stored, and later
                // guarded actions redirect to Index.
                Session["admin"] = ctx.Admins.FirstOrDefault(x => x.username.Equals(admin.username)
                    && x.password.Equals(admin.password));

                ViewBag.message2 = "Admin Successfully Added";
                ViewBag.s = "Success";

                return View();
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
           

        }


        [HttpPost]
        public ActionResult validateAdmin(Admin admin)
        {

            // A non-null result means the credentials matched, and the repository is called again
            // to get the value stored in the session. On failure the login view is shown again
            // with ViewBag.msg set.
            if (rep.validate(admin) != null)
            {
                Session["admin"] = rep.validate(admin);
                return RedirectToAction("../Admin/Home");
            }
            else
            {
                ViewBag.msg = "Incorrect Email or Password";
                return View();
            }


        }



        // ------------------------Upload store---------------------------------------
        public ActionResult Upload()
        {
            if (Session["admin"] != null)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Admin");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The context is released only on an explicit dispose, not during finalisation.
            if (disposing)
                ctx.Dispose();
            base.Dispose(disposing);
        }
    }

}
