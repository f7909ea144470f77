/*
 * Looks up one translated text for a language id and a code through an authenticated GET, and
 * returns an empty string when anything fails.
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
    public class TraduccioDbSet
    {
        public async Task<string> GetTraduccioAsync(string idiomaId, string valorCadena){

            try{

            string API_URL = $"/api/v1/traduccio/GetTraduccio";

            CheckDatabase ch = new CheckDatabase();

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("IdiomaId",idiomaId));
            Paramslist.Add(new KeyValuePair<string, string>("codi",valorCadena));
           
            var jsonText = await apic.GetAuth(API_URL, Paramslist, ch.CheckToken());

            // The reply is a JSON string, so its quotes are removed: the text "\"abc\"" gives abc,
            // while a JSON null gives null rather than "".
            return JsonConvert.DeserializeObject<string>(jsonText);
            }catch(Exception){
                return "";
            }

        }

    }
}
