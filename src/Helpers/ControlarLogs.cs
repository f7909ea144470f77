using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;
using EvdaLio.PreLogin;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Keeps a failure in the local logLogs table, with the signed-in user and the time.
    /// </summary>
    public class ControlarLogs
    {
        public async Task Log(string descripcio, string campExtra1 = "", string campExtra2 = "", string campExtra3 = "")
        {
            try
            {
                Models.Usuari usuari = new CheckDatabase().GetUsuariLocal();
                using SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn);
                using SQLiteCommand cmd = new SQLiteCommand { Connection = conn };
                conn.Open();
                SQLiteHelper sh = new SQLiteHelper(cmd);
                Dictionary<string, object> data = new Dictionary<string, object>
                {
                    ["UsuariId"] = usuari?.Codi,
                    ["Data"] = DateTime.Now,
                    ["Descripcio"] = descripcio,
                    ["CampExtra1"] = campExtra1,
                    ["CampExtra2"] = campExtra2,
                    ["CampExtra3"] = campExtra3
                };
                await sh.Insert("logLogs", data);
            }
            catch (Exception ex)
            {
                // A log that cannot be written must not stop the caller.
                Console.Error.WriteLine("Log: " + descripcio + " (" + ex.Message + ")");
            }
        }
    }
}
