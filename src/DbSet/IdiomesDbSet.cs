/*
 * Fetches the list of languages from the config endpoint with an authenticated GET.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.APIMethods;

namespace EvdaLio.DbSet
{
    public class IdiomesDbSet
    {
        public async Task<List<Models.Idiomes>> GetIdiomes(){

            string API_URL = $"/api/v1/config/GetIdiomes";

            CheckDatabase ch = new CheckDatabase();

              APICalls apic = new APICalls();
             // The list stays empty because this endpoint takes no query values.
             List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();

            var jsonText =await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<Models.Idiomes>>(jsonText);

        }

    }
}
