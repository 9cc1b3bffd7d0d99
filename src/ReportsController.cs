using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Newtonsoft.Json;
using SampleApiConsumer.Models;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace SampleApiConsumer.Controllers
{
    /// <summary>
    /// Each action fetches a fresh token and builds its own client before calling the reporting
    /// API.
    /// </summary>
    public class ReportsController : BaseController
    { 

        private const string baseApi = "https://reports-api.example/";
        private const string reportsResource = "api/PublishedReport/GetAll?clientKey=";
        private const string reportIframeResource = "api/PublishedReport/GetReportIframe?clientKey={0}&reportId={1}&location={2}";
        public async Task<ActionResult> Index()
        {
            //Add the Bearer token to the request header and send a GET request to the web API "/api/PublishedReport/GetAll"
            HttpClient client = new HttpClient();
            AuthenticationResult result = await GetTokenAsync();
            // Both the header scheme and the token come from the same result, so whatever token
            // type the authority returns is sent as-is.
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(result.AccessTokenType, result.AccessToken);
            // The resource paths are relative and have no leading slash, so they resolve under the
            // base address.
            client.BaseAddress = new Uri(baseApi);
            // ncpClientKey is appended directly after "clientKey=", so the constant must keep that
            // trailing '=' and the key is sent unencoded.
            HttpResponseMessage response = (await client.GetAsync(reportsResource + ncpClientKey)).EnsureSuccessStatusCode();
            string responseResult = await response.Content.ReadAsStringAsync();
            ODataReports odreports = JsonConvert.DeserializeObject<ODataReports>(responseResult);
            return View(odreports);
        }

        
        public async Task<ActionResult> Detail(string id)
        {
            //Call the Web API /api/PublishedReport/GetReportIframe with clientkey, report id and location as query parameters and Bearer Token in header Authorization to process request
            HttpClient client = new HttpClient();
            AuthenticationResult result = await GetTokenAsync();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(result.AccessTokenType, result.AccessToken);
            client.BaseAddress = new Uri(baseApi);
            //For Power BI service use only Pass * to location.
            //For on-premise Power BI app, location will be determined by the Power BI Host Application and users will be redirected to correct URL.
            string location = "*";
            string requestUri = string.Format(reportIframeResource, ncpClientKey, HttpUtility.UrlEncode(id), location);
            HttpResponseMessage response = (await client.GetAsync(requestUri)).EnsureSuccessStatusCode();
            string responseResult = await response.Content.ReadAsStringAsync();
            ReportIframe rep = JsonConvert.DeserializeObject <ReportIframe>(responseResult);
            return View(rep);
        }
    }
}
