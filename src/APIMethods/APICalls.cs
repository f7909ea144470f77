/*
 * Sends JSON requests to a REST API and returns the raw response body as a string. Each public
 * method joins a base address and an endpoint into the URL, opens its own HttpClient for that one
 * request, and, in the Auth variants, adds a Bearer token. POST and PUT serialize the given object
 * with Newtonsoft.Json, while the GET methods add key/value pairs to the URL through FormatURL. A
 * 2xx response yields its body; for any other status the body goes to ControlarLogs and the status
 * code to CheckErrors, and the method returns an empty string if those calls return. The class
 * keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using EvdaLio.Models;
using EvdaLio.DbSet;
using EvdaLio.Helpers;
using System.Data.SQLite;
using System.Net;

namespace EvdaLio.APIMethods
{
    public class APICalls
    {
        /// <summary>
        /// Es el POST per a l'API REst fet a mida, es crea un objecte amb la URL que li passes per paràmetre i es fa el POST del objecte.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="baseURL"></param>
        /// <param name="objecte"></param>
        /// <returns></returns>
        public async Task<string> Post(string endpoint,string baseURL, dynamic objecte)
        {
            // Post is the only method that takes the base address from its caller; every other
            // method reads it from Settings.Default.URL. Nothing is inserted between the two
            // parts, so any separating slash must be in one of them.
            string url =
                baseURL +
                endpoint;
            // The object is typed dynamic, so any value can be serialized here, and its public
            // members become the JSON body sent with the UTF-8 "application/json" content type.
            string json = JsonConvert.SerializeObject(objecte);
            var requestContent = new StringContent(json, Encoding.UTF8, "application/json");
            
            // This starts empty and changes only on a success status, so the empty string is what
            // callers get back for a failed request.
            string jsonString ="";
            // The client sets no headers, so this request goes out without an Authorization
            // header, unlike the Auth variants.
            using (HttpClient httpClient = new HttpClient())
            {
                using (HttpResponseMessage response = await httpClient.PostAsync(url, requestContent))
                {
                    // IsSuccessStatusCode is true only for status codes 200 to 299, so a 3xx code
                    // that the handler does not follow takes the error path.
                    if (response.IsSuccessStatusCode)
                    {
                        jsonString = response.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {
                        // The error body is read before logging so the server's own message is
                        // what gets recorded. The status code then goes to
                        // CheckErrors.CustomResponseErrors.
                        string mensaje = response.Content.ReadAsStringAsync().Result;
                        await new ControlarLogs().Log(mensaje, "", "", "");
                        CheckErrors print = new CheckErrors();
                        print.CustomResponseErrors(response.StatusCode);
                    }
                }
            }
            return jsonString;
        }

        /// <summary>
        /// Es el POST per a fer login a l'API Rest
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="objecte"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<string> PostAuth(string endpoint, dynamic objecte, string token)
        {
            string url =
                EvdaLio.Properties.Settings.Default.URL +
                endpoint;
            string json = JsonConvert.SerializeObject(objecte);
            var requestContent = new StringContent(json, Encoding.UTF8, "application/json");

            string jsonString = "";
            using (HttpClient httpClient = new HttpClient())
            {
                // The token is placed in this client's default headers, so it applies only to the
                // single request made through this disposable instance.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                using (HttpResponseMessage response = await httpClient.PostAsync(url, requestContent))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        jsonString = response.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {
                        string mensaje = response.Content.ReadAsStringAsync().Result;
                        await new ControlarLogs().Log(mensaje, "", "", "");
                        CheckErrors print = new CheckErrors();
                        print.CustomResponseErrors(response.StatusCode);
                    }
                }
            }
            return jsonString;
        }

        /// <summary>
        /// Es el GET per a fer login a l'API Rest
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="parametres"></param>
        /// <returns></returns>
        public async Task<string> Get(string endpoint, List<KeyValuePair<string, string>> parametres)
        {
            string jsonString = "";

            string url =
                EvdaLio.Properties.Settings.Default.URL +
                endpoint;
            // FormatURL returns "" for null or empty parameters, so the endpoint is used
            // unchanged. Otherwise it adds a query string that starts with "?".
            url = url + FormatURL(parametres);
            using (HttpClient httpClient = new HttpClient())
            {
                using (HttpResponseMessage response = await httpClient.GetAsync(url))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        jsonString = response.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {

                        // The failure body is read and logged inline, and the status code is then
                        // passed on, which is the same handling used by the POST and PUT methods.
                        await new ControlarLogs().Log(response.Content.ReadAsStringAsync().Result, "", "", "");
                        CheckErrors print = new CheckErrors();
                        print.CustomResponseErrors(response.StatusCode);
                    }
                }
            }
            return jsonString;
        }

        /// <summary>
        /// Aquest es el GET per a l'API Rest amb els parametres, crida a la funcio FormatUlr per crear la URL correctament e cridar amb el token correctament.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="parametres"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<string> GetAuth(string endpoint, List<KeyValuePair<string, string>> parametres, string token)
        {
            string jsonString = "";

            string url =
                EvdaLio.Properties.Settings.Default.URL +
                endpoint;
            // The query string is built after the base address and endpoint are joined, so the
            // endpoint itself should not already contain a "?".
            url = url + FormatURL(parametres);
            using (HttpClient httpClient = new HttpClient())
            {
                // GetAuth differs from Get only in this Bearer header. The URL building and the
                // error handling are the same.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                using (HttpResponseMessage response = await httpClient.GetAsync(url))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        jsonString = response.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {
                        await new ControlarLogs().Log(response.Content.ReadAsStringAsync().Result, "", "", "");
                        CheckErrors print = new CheckErrors();
                        print.CustomResponseErrors(response.StatusCode);
                    }
                }
            }
            return jsonString;
        }

        /// <summary>
        /// Es el Put per a ll'API REST.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="objecte"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<string> PutAuth(string endpoint, dynamic objecte, string token)
        {
            string url =
                EvdaLio.Properties.Settings.Default.URL +
                endpoint;
            string json = JsonConvert.SerializeObject(objecte);
            // PutAuth serializes its object the same way as PostAuth and differs only in using the
            // PUT verb at the call below.
            var requestContent = new StringContent(json, Encoding.UTF8, "application/json");

            string jsonString = "";
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                using (HttpResponseMessage response = await httpClient.PutAsync(url, requestContent))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        jsonString = response.Content.ReadAsStringAsync().Result;
                    }
                    else
                    {
                        string mensaje = response.Content.ReadAsStringAsync().Result;
                        await new ControlarLogs().Log(mensaje, "", "", "");
                        CheckErrors print = new CheckErrors();
                        print.CustomResponseErrors(response.StatusCode);
                    }
                }
            }
            return jsonString;
        }

        /// <summary>
        /// Crear la URL de una forma que aquesta es pugi interpretar correctament a l'API.
        /// </summary>
        /// <param name="parametres"></param>
        /// <returns></returns>
        private string FormatURL(List<KeyValuePair<string, string>> parametres)
        {
            // This starts empty, so a null parameter list produces no query string at all.
            string url = "";
            if (parametres != null)
            {
                int i = 0;
                foreach (KeyValuePair<string, string> par in parametres)
                {
                    // The first pair opens the query with "?" and each later pair is joined with
                    // "&". For example, [("a","1"),("b","2")] gives "?a=1&b=2".
                    if (i == 0)
                    {
                        // Keys and values are inserted into the string exactly as they are given.
                        url = String.Format("?{0}={1}", par.Key, par.Value);
                    }
                    else
                    {
                        url += String.Format("&{0}={1}", par.Key, par.Value);
                    }
                    i++;
                }
            }
            return url;
        }
    }
}
