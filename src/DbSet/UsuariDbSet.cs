/*
 * Gets a user record from the REST API and sends group updates to it, with CheckDatabase supplying
 * the locally stored email and token. GetUsuariByEmail fills in any missing email or token from
 * local data, calls APICalls.GetAuth with the email as a query parameter and deserializes the
 * reply into a Usuari. ActualitzarGrup sends a group through APICalls.PutAuth and reads an integer
 * from the reply.
 */
using System.Data.SQLite;
using Dapper;
using Dapper.Contrib.Extensions;
using System;
using System.Collections.Generic;
using EvdaLio.Helpers;
using System.Threading.Tasks;
using EvdaLio.APIMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;
namespace EvdaLio.DbSet
{
    public class UsuariDbSet
    {
        /// <summary>
        /// retorna les dades de l'usuari passant l'email i el token. Si l'email i el token son null 
        ///utilitza l'email i el token de la dbLocal.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async  Task<Usuari> GetUsuariByEmail(string email = null,string token=null)
        {
            // Any exception raised here makes the method return null, including one from the local
            // lookup, the request or the deserialization.
            try
            {
                string endpoint= "/api/v1/usuaris/GetUsuariEmail";
                CheckDatabase checkDb = new CheckDatabase();
                // The local user is read even when an email is passed in. If no local user exists,
                // UsuariLocal.Email throws inside the try and the method returns null.
                var UsuariLocal = checkDb.GetUsuariLocal();
                if (email == null)
                {
                    email = UsuariLocal.Email;
                }
                
                APICalls apiCall = new APICalls();
                var parametres = new List<KeyValuePair<string, string>>(){
                new KeyValuePair<string, string>("UsuariEmail", email)
                 };
                // A caller-supplied token is used as it is; only null triggers the lookup through
                // CheckDatabase.CheckToken.
                if(token==null)
                    token = checkDb.CheckToken();
                string result = await apiCall.GetAuth(endpoint, parametres, token);
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Usuari>(result);
            }
            catch (Exception ex)
            {
                return null;
            }
            
        }
        public async Task<int> ActualitzarGrup(Models.Grups grup)
        {
            string endpoint = "/api/v1/usuaris/ActualitzarGrup";
            CheckDatabase checkDb = new CheckDatabase();
            APICalls apiCall = new APICalls();
            var parametres = new List<KeyValuePair<string, string>>()
            {
             };

            string jsonResult = await apiCall.PutAuth(endpoint, grup, checkDb.CheckToken());

            // The reply is read as a nullable int, so a JSON null becomes 0 through the
            // null-coalescing operator.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<int?>(jsonResult) ?? 0;
        }
    }
}
