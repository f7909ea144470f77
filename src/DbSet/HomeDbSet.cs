/*
 * Sends one audit log entry to the API, built from the caller's arguments plus the id and email of
 * the user stored locally. If building or sending the entry fails, it falls back to
 * Helpers.ControlarLogs.
 */
using System;
using Newtonsoft.Json;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.APIMethods;

namespace EvdaLio.DbSet
{
    public class HomeDbSet
    {
        
        /// <summary>
        /// async void: callers cannot await this, so a failure is kept in the local log instead of
        /// being thrown to them.
        /// </summary>
        public async void CrearLog(string accio, string nom_taula, int idRegistre, string nomRegistre, string descripcio_error){


            try{
            
            string API_URL = $"/api/v1/home/CrearLogsObj";

            CheckDatabase ch = new CheckDatabase();
            Models.Usuari usuari = ch.GetUsuariLocal();

            Log l = new Log();
                l.accio= accio;
                l.nom_taula = nom_taula;
                // Codi is cast to int for idUsuari. A missing local user throws here and ends in
                // the catch below.
                l.idUsuari = (int)usuari.Codi;
                l.nomUsuari = usuari.Email;
                l.idRegistre = idRegistre;
                l.nomRegistre = nomRegistre;
                l.descripcio_error = descripcio_error;

            APICalls apic = new APICalls();


                await apic.PostAuth(API_URL, l, ch.CheckToken());
  

            
            }catch(Exception ex){
                // The logged message is the exception text with a prefix, passed with the action,
                // table and record name.
                await new Helpers.ControlarLogs().Log("Error al crear el log! " + ex.Message, accio, nom_taula, nomRegistre);
            }
        }
    }
}
