/*
 * Reads and creates projects through the API. GetProjectes sends a GET for one company, and
 * InserirProjecte sends a POST with the new project. Both pass the token from CheckDatabase and
 * parse the reply with Newtonsoft.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.APIMethods;

namespace EvdaLio.DbSet
{
    public class ProjectesDbSet
    {
        /// <summary>
        /// OrigenDades defaults to "0" and is sent as given, so callers that omit it still send the
        /// key.
        /// </summary>
        public async Task<List<Projecte>> GetProjectes(long EmpresaId, string OrigenDades="0"){

            string API_URL = $"/api/v1/projectes/GetProjectes";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("EmpresaId",EmpresaId.ToString()));
            Paramslist.Add(new KeyValuePair<string, string>("OrigenDades",OrigenDades));
           
            var jsonText = await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<Projecte>>(jsonText);
        }

        public async Task<Projecte> InserirProjecte(Projecte nouProjecte){

            string API_URL = $"/api/v1/projectes/CrearProjecte";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
        
            var jsonText =await apic.PostAuth(API_URL, nouProjecte, ch.CheckToken());

            // The reply is parsed into a new Projecte, and nouProjecte itself is not updated from
            // it.
            return JsonConvert.DeserializeObject<Projecte>(jsonText);

        }

    }
}
