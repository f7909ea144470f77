/*
 * Reads and creates a group's contacts on the server. Both calls take the token from CheckDatabase
 * at call time: the list goes out as an authenticated GET with the group id and data origin as
 * query parameters, and the new contact goes as the body of an authenticated POST. The JSON reply
 * is read back into Contacte objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.APIMethods;

namespace EvdaLio.DbSet
{
    public class ContactesDbSet
    {
        public async Task<List<Contacte>> GetContactes(long GrupId, string OrigenDades){

            string API_URL = $"/api/v1/contactes/GetContactes";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("GrupId",GrupId.ToString()));
            // OrigenDades is passed as given; LoadCombo sends "" here.
            Paramslist.Add(new KeyValuePair<string, string>("OrigenDades",OrigenDades));

            var jsonText = await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<Contacte>>(jsonText);
        }

        public async Task<Contacte> InserirContacte(Contacte nouContacte){

            string API_URL = $"/api/v1/contactes/CrearContacte";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();

            // The whole Contacte goes as the body, and what comes back is the server's copy of it.
            var jsonText = await apic.PostAuth(API_URL, nouContacte, ch.CheckToken());

            return JsonConvert.DeserializeObject<Contacte>(jsonText);
        }
    }
}
