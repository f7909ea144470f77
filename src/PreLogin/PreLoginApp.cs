/*
 * Decides whether a stored session token exists, after making sure the local database is ready,
 * and shows an alert form when anything fails. ComprovarUsuari creates database.db if absent, runs
 * CheckTaules, then reads the token; it returns true only for a non-empty token, and false when
 * there is none or any step throws.
 */
using System;
using System.IO;

namespace EvdaLio.PreLogin
{
    public class PreLoginApp
    {
        /// <summary>
        /// Being async void, callers continue without waiting for the alert to complete.
        /// </summary>
        public async void Alert(string missatge, EvdaLio.frmAlert.tipusNoti tipus, int tempsAlerta)
        {
            EvdaLio.frmAlert alert = new EvdaLio.frmAlert();
            await alert.setAlert(tipus, missatge, tempsAlerta);
        }

        public bool ComprovarUsuari()
        {
            try
            {
                CheckDatabase cd = new CheckDatabase();
                bool onLogin = true;

                // The file the database opens depends on the SQLite_Conn setting.
                if (!File.Exists("database.db"))
                {
                    System.Data.SQLite.SQLiteConnection.CreateFile("database.db");
                }

                bool taulesCreades = cd.CheckTaules();
                if (taulesCreades == true)
                {
                    string token = cd.CheckToken();
                    if (token != "")
                    {
                        onLogin = true; //online
                    }
                    else
                    {
                        onLogin = false; //offline
                    }
                }
                else
                {
                    // Caught below, so a schema failure reaches the user as an alert and a false
                    // result.
                    throw new System.Exception("Problemes al configurar la base de dades.");
                }
                return onLogin;
            }
            catch (Exception ex)
            {
                Alert("Error! " + ex.Message, EvdaLio.frmAlert.tipusNoti.Error, 4000);
                return false;
            }
        }
    }
}
