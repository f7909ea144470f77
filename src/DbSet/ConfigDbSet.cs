/*
 * Fetches a group's option list from the server: the group id goes as a query parameter on an
 * authenticated GET that carries the token CheckDatabase keeps locally, and the JSON reply is read
 * as a list of ConfigReal.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.APIMethods;

namespace EvdaLio.DbSet
{
    public class ConfigDbSet
    {
        /// <summary>
        /// The group's options as the server keeps them.
        /// </summary>
        public async Task<List<ConfigReal>> GetConfig(long GrupId){

            string API_URL = $"/api/v1/config/GetConfig";

            // A new CheckDatabase on each call, so the token sent is the one stored at the moment
            // of the call.
            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("GrupId",GrupId.ToString()));

            var jsonText = await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<ConfigReal>>(jsonText);
        }
    }
}
