/*
 * Reads and creates a group's descriptions on the server, in the same way as the contacts. The
 * list is an authenticated GET with the group id and data origin as query parameters, a new
 * description is the body of an authenticated POST, and both replies are read from JSON into
 * RegDescripcions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.APIMethods;

namespace EvdaLio.DbSet
{
    public class DescripcionsDbSet
    {
        public async Task<List<RegDescripcions>> GetDescripcions(long GrupId, string OrigenDades){

            string API_URL = $"/api/v1/descripcions/GetDescripcions";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("GrupId",GrupId.ToString()));
            // OrigenDades is passed as given; LoadCombo sends "" here.
            Paramslist.Add(new KeyValuePair<string, string>("OrigenDades",OrigenDades));

            var jsonText = await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<RegDescripcions>>(jsonText);
        }

        public async Task<RegDescripcions> InserirDescripcio(RegDescripcions novaDescripcio){

            string API_URL = $"/api/v1/descripcions/CrearDescripcio";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();

            // The server's reply is read as a single RegDescripcions, its own copy of the new row.
            var jsonText = await apic.PostAuth(API_URL, novaDescripcio, ch.CheckToken());

            return JsonConvert.DeserializeObject<RegDescripcions>(jsonText);
        }
    }
}
