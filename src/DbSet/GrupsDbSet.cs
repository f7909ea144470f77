/*
 * Wraps the group endpoints of the remote API. Each method builds a fresh CheckDatabase and
 * APICalls, takes the token from CheckToken, sends an authenticated request and turns the JSON
 * reply into a model with Newtonsoft. Reads go as GET with query pairs, while creation goes as
 * POST and update as PUT, both carrying the whole Grups object. Nothing is kept between calls, so
 * the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.APIMethods;

namespace EvdaLio.DbSet
{
    public class GrupsDbSet
    {
        /// <summary>
        /// GrupId is sent as its decimal text, so 42 becomes "42". A reply of JSON null yields a
        /// null group rather than an exception.
        /// </summary>
        public async Task<Models.Grups> GetGrup(long GrupId){

            string API_URL = $"/api/v1/grups/GetGrup";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("GrupId",GrupId.ToString()));
           
            // CheckToken is evaluated before GetAuth runs, so the token is read anew for each
            // request.
            var jsonText = await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            return JsonConvert.DeserializeObject<Models.Grups>(jsonText);
        }

        /// <summary>
        /// Nothing here catches exceptions, so failures from the call or from parsing reach the
        /// caller.
        /// </summary>
        public async Task<List<Models.Grups>> GetGrups(long UsuariId){

            string API_URL = $"/api/v1/grups/GetGrups";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("UsuariId",UsuariId.ToString()));
           
            var jsonText = await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<Models.Grups>>(jsonText);
        }

          public async Task<int> CrearGrup(Grups insertGrup){

            string API_URL = $"/api/v1/grups/CrearGrup";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();

            // The group object is sent as the POST body and the reply is read as one Int32; a
            // failed call answers "", which gives 0.
            var jsonText =await apic.PostAuth(API_URL, insertGrup, ch.CheckToken());

            return JsonConvert.DeserializeObject<Int32?>(jsonText) ?? 0;

         }


        public async Task<int> ActualitzarGrup(Grups insertGrup){

            string API_URL = $"/api/v1/grups/ActualitzarGrup";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();

            // Update goes out as PUT with the whole group, and the reply is again read as an
            // Int32, 0 when the call failed.
            var jsonText =await apic.PutAuth(API_URL, insertGrup, ch.CheckToken());

            return JsonConvert.DeserializeObject<Int32?>(jsonText) ?? 0;

         }
    }
}
