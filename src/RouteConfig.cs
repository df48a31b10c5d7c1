/*
 * Maps URLs of the form controller/action/id to MVC. Missing parts default to the User
 * controller's Index action, and id may be left out, so "/" goes to User/Index.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace Music_Store
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "User", action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
