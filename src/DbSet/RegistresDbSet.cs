/*
 * Moves Registres between the app and the API. One GET fetches records for a user from a sync
 * point, while insert, update and remove each send a list of RegistreOriginal and parse the
 * server's reply. Insert goes as POST, and update and remove both go as PUT to their own
 * endpoints. Only GetRegistres catches exceptions; the other methods let them reach the caller.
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
    public class RegistresDbSet
    {
        /// <summary>
        /// With the defaults, LimitRegistres is sent as "10000" and EmpresaId as "0". dataSync is
        /// passed through unformatted.
        /// </summary>
        public async Task<List<Registres>> GetRegistres(int idUsuari, string dataSync, int LimitRegistres=10000, long EmpresaId =0){

            try{
            string API_URL = $"/api/v1/registres/GetRegistres";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("idUsuari",idUsuari.ToString()));
            Paramslist.Add(new KeyValuePair<string, string>("LimitRegistres",LimitRegistres.ToString()));
            Paramslist.Add(new KeyValuePair<string, string>("DataSync",dataSync));
            Paramslist.Add(new KeyValuePair<string, string>("EmpresaId",EmpresaId.ToString()));
           
            var jsonText = await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<Registres>>(jsonText);
            
            }catch(Exception){
                // Any failure, whether from the token, the request or the JSON, returns null
                // instead of throwing, so callers must check for null before using the list.
                return null;
            }
            
            
        }

        public async Task<List<Registres>> InsertRegistres(List<RegistreOriginal> insertReg){

            string API_URL = $"/api/v1/registres/Insert";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
        
            var jsonText =await apic.PostAuth(API_URL, insertReg, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<Registres>>(jsonText);

        }


        


        /// <summary>
        /// Sends the whole list in one PUT and returns the records parsed from the reply.
        /// </summary>
        public async Task<List<Registres>> UpdateRegistres(List<RegistreOriginal> updateRegList){


            string API_URL = $"/api/v1/registres/Update";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            var jsonText =await apic.PutAuth(API_URL, updateRegList, ch.CheckToken());

            return JsonConvert.DeserializeObject<List<Registres>>(jsonText);

        }

        public async Task<List<int>> RemoveRegistres(List<RegistreOriginal> removeRegList){

            string API_URL = $"/api/v1/registres/Remove";

            CheckDatabase ch = new CheckDatabase();
            APICalls apic = new APICalls();

            var jsonText =await apic.PutAuth(API_URL, removeRegList, ch.CheckToken());

            // The remove reply is read as a list of ints rather than as records.
            return JsonConvert.DeserializeObject<List<int>>(jsonText);

        }


    }
}
