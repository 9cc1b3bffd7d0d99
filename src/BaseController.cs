/*
 * Gives derived MVC controllers a key read from app settings and a client-credential token fetch
 * through ADAL, and restores HttpContext.Current before async actions finish so views resolve.
 */
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using static System.Configuration.ConfigurationManager;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace SampleApiConsumer.Controllers
{
    public class BaseController : Controller
    {
        protected string ncpClientKey = AppSettings["ncpClientKey"];

        protected Task<AuthenticationResult> GetTokenAsync()
        {
            // Builds a new context on each call, with authority validation turned off; all four
            // settings are read from AppSettings at call time.
            return new AuthenticationContext(AppSettings["Authority"], false).AcquireTokenAsync(AppSettings["Resource"], new ClientCredential(AppSettings["ClientId"], AppSettings["ClientSecret"]));
        }

        // Mono does not flow HttpContext.Current across await; without it the view is not found.
        protected override void EndExecuteCore(System.IAsyncResult asyncResult)
        {
            System.Web.HttpContext.Current = HttpContext.ApplicationInstance.Context;
            base.EndExecuteCore(asyncResult);
        }
    }
}
