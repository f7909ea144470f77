using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvdaLio.Models;
using EvdaLio.APIMethods;

namespace EvdaLio.DbSet
{
    /// <summary>
    /// Sign-in, sign-up and password reset; these calls carry no token yet.
    /// </summary>
    public class AuthDbSet
    {
        /// <summary>
        /// Returns the Login with Token and TokenWeb filled, or null when the server refuses it.
        /// </summary>
        public async Task<Login> GetLogin(Login login){

            string API_URL = $"/api/v1/auth/Login";

            APICalls apic = new APICalls();

            var jsonText = await apic.Post(API_URL, Properties.Settings.Default.URL, login);

            return JsonConvert.DeserializeObject<Login>(jsonText);
        }

        public async Task<string> SetRegistre(Registrar registre){

            string API_URL = $"/api/v1/auth/Registrar";

            APICalls apic = new APICalls();

            return await apic.Post(API_URL, Properties.Settings.Default.URL, registre);
        }

        /// <summary>
        /// Asks the server to send a reset link; "" means the email is unknown.
        /// </summary>
        public async Task<string> PrestablirContrasenya(string email, string idioma){

            string API_URL = $"/api/v1/auth/PrestablirContrasenya";

            APICalls apic = new APICalls();
            List<KeyValuePair<string, string>> Paramslist = new List<KeyValuePair<string, string>>();
            Paramslist.Add(new KeyValuePair<string, string>("Email", email));
            Paramslist.Add(new KeyValuePair<string, string>("Idioma", idioma));

            return await apic.Get(API_URL, Paramslist);
        }
    }
}
