/*
 * Stores one period of inactivity per call as a row of the local prjInactivitat table, using a
 * connection opened and closed within the call.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace EvdaLio.LocalMethods
{
    public class InactivitatDbLocal
    {
        /// <summary>
        /// All values are stored as given: RegistreId is 0 unless passed, and tempsInactiu is not
        /// checked against the two dates.
        /// </summary>
        public void InsertRegistre(double tempsInactiu, DateTime dataInici, DateTime dataFinal, int tipus, int RegistreId = 0)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();

                SQLiteHelper sh = new SQLiteHelper(cmd);

                Dictionary<string, object> list = new Dictionary<string, object>();

                list["DataInici"] = dataInici;
                list["DataFinal"] = dataFinal;
                list["RegistreId"] = RegistreId;
                list["Tipus"] = tipus;
                list["TempsTotal"] = tempsInactiu;

                sh.Insert("prjInactivitat", list, false);

                conn.Close();
            }
        }
    }
}
