/*
 * Base MVC controller: callers must hold one of the listed CMS roles, and routes use the
 * controller name.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace LorreRel.Controllers
{
    [Authorize(Roles = "CmsAdmins,WebAdmins,Administrators,CmsEditors,CmsEditors,WebEditors,VisitorGroupAdmins")]
    [Route("[controller]")]
    public class BaseController : Controller
    {
        public BaseController()
        {
        }
    }
}
