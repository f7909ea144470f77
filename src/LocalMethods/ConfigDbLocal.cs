/*
 * Reads and writes the local SQLite tables cfgConfig and cfgTokens. Each method opens its own
 * connection from the SQLite_Conn setting and hands an open command to SQLiteHelper to run its
 * query. Configuration rows are name–value pairs looked up by Nom. LoadConfig seeds five defaults
 * into an empty cfgConfig and then applies two received settings through InsertOrUpdateConfig. The
 * cfgTokens methods touch only the UltimaDataActivitat column of one user's row, and no connection
 * or field is shared between methods.
 */
using EvdaLio.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace EvdaLio.LocalMethods
{
    public class ConfigDbLocal
    {
        public List<Config> GetConfig()
            {
            // Stays null when the query returns no table or no rows, so callers get null rather
            // than an empty list.
            List<Config>? config = null;

            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    // The connection is opened before SQLiteHelper receives the command bound to
                    // it.
                    conn.Open();

                    SQLiteHelper sh = new SQLiteHelper(cmd);

                    var dt = sh.Select("SELECT * FROM cfgConfig;");
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        // Each row maps to a Config with Valor, Nom and Descripcio;
                        // row.Field<string> gives null for a NULL column.
                        config = dt.AsEnumerable().Select(row => new Config
                        {
                            Valor = row.Field<string>("Valor"),
                            Nom = row.Field<string>("Nom"),
                            Descripcio = row.Field<string>("Descripcio"),
                        }).ToList();
                    }

                    conn.Close();
                }
            }
            return config;
        }

        public Config GetConfigOpcio(string nom)
        {
            // When no row matches, this default is returned with Valor set to the empty string and
            // Nom and Descripcio left unset.
            Config config = new Config();
            config.Valor = "";

            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new SQLiteHelper(cmd);

                    // Single quotes in nom are doubled to keep the SQL literal intact, e.g. O'Neil
                    // becomes 'O''Neil'; a null nom concatenates as empty, giving Nom = ''.
                    var dt = sh.Select("SELECT * FROM cfgConfig WHERE Nom = '" + nom?.Replace("'", "''") + "';");
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        // If several rows share the name, only the first is kept.
                        config = dt.AsEnumerable().Select(row => new Config
                        {
                            Valor = row.Field<string>("Valor"),
                            Nom = row.Field<string>("Nom"),
                            Descripcio = row.Field<string>("Descripcio"),
                        }).ToList()[0];
                    }
                    conn.Close();
                }
            }
            return config;
        }

        public Tokens SelectDataInactivitat(int UsuariId)
        {
            // Returned as null when the user has no cfgTokens row; otherwise only
            // UltimaDataActivitat is filled, taken from the first matching row.
            Tokens tokens = null;

            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new SQLiteHelper(cmd);

                    var dt = sh.Select("SELECT * FROM cfgTokens WHERE UsuariId = '" + UsuariId.ToString() + "';");

                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        tokens = dt.AsEnumerable().Select(row => new Tokens
                        {
                            UltimaDataActivitat = row.Field<DateTime>("UltimaDataActivitat")
                        }).ToList().First();
                    }
                }
            }
            return tokens;
        }

        /// <summary>
        /// Called with no list it only seeds the defaults; with a list it seeds them if needed and
        /// then applies the settings it recognises.
        /// </summary>
        public async void LoadConfig(List<ConfigReal> config = null)
        {
            // cfg only signals whether cfgConfig already holds a row; the Nom read into it is not
            // used further.
            Config cfg = null;
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new SQLiteHelper(cmd);
                    var dt = sh.Select("SELECT * FROM cfgConfig;");

                    // If at least one row exists, cfg is set and all five defaults below are
                    // skipped, even any that are absent from the table.
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        cfg = dt.AsEnumerable().Select(row => new Config
                        {
                            Nom = row.Field<string>("Nom")
                        }).ToList().First();
                    }

                    // The same dictionary is reused for the five inserts; each await lets one
                    // Insert finish before the three keys are overwritten for the next row.
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    //Insertem tots els camps que em de disposar la taula local
                    if (cfg == null)
                    {
                        //Agrupació
                        dic["Nom"] = "Agrupacio";
                        dic["Valor"] = "0";
                        dic["Descripcio"] = "Agrupacio dels registres de la pàgina principal";
                        await sh.Insert("cfgConfig", dic);

                        dic["Nom"] = "TempsInactiu";
                        dic["Valor"] = "20";
                        dic["Descripcio"] = "Temps que ha de passar inactiu l'usuari perquè salti l'avís";
                        await sh.Insert("cfgConfig", dic);

                        dic["Nom"] = "ClientObligatori";
                        dic["Valor"] = "0";
                        dic["Descripcio"] = "Obliguem a seleccionar el client al seleccionar el projecte";
                        await sh.Insert("cfgConfig", dic);

                        dic["Nom"] = "Descripcions_Fixes";
                        dic["Valor"] = "0";
                        dic["Descripcio"] = "Marca per saber si el grup utilitza descripcions fixes";
                        await sh.Insert("cfgConfig", dic);

                        dic["Nom"] = "Camp_Prioritari";
                        dic["Valor"] = "0";
                        dic["Descripcio"] = "Camp per saber quin és el prioritari a l'hora de seleccionar la tasca";
                        await sh.Insert("cfgConfig", dic);
                    }

                    //Insertem o actualitzem la configuració rebuda
                    if (config != null && config.Count() > 0)
                    {
                        // Only entries whose Definicio is Descripcions_Fixes or Camp_Prioritari
                        // are written; null entries and other definitions are ignored.
                        foreach (ConfigReal c in config)
                        {
                            if (c != null)
                            {
                                if (c.Definicio == "Descripcions_Fixes")
                                {
                                    // InsertOrUpdateConfig opens a second connection while this
                                    // method's connection is still open.
                                    await InsertOrUpdateConfig(c.Definicio, c.ValorEvdaLio, "Marca per saber si el grup utilitza descripcions fixes");
                                }
                                if (c.Definicio == "Camp_Prioritari")
                                {
                                    await InsertOrUpdateConfig(c.Definicio, c.ValorEvdaLio, "Camp per saber quin és el prioritari a l'hora de seleccionar la tasca");
                                }
                            }
                        }
                    }
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Looks up the row by Nom first, then either inserts all three columns or updates Valor
        /// alone.
        /// </summary>
        public async Task InsertOrUpdateConfig(string nomConfig, string valor, string descripcio = "")
        {
            Config cfg = null;
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new SQLiteHelper(cmd);

                    // Same quote doubling as in GetConfigOpcio.
                    var dt = sh.Select("SELECT * FROM cfgConfig WHERE Nom = '" + nomConfig?.Replace("'", "''") + "';");

                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        cfg = dt.AsEnumerable().Select(row => new Config
                        {
                            Nom = row.Field<string>("Nom")
                        }).ToList().First();
                    }

                    // A row is inserted only when the name is absent and valor is not empty. An
                    // empty valor for an absent name falls to the update branch, so it never
                    // creates a row. A null valor is not equal to "" and is inserted.
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    //Insertem tots els camps que em de disposar la taula local
                    if (cfg == null && valor != "")
                    {
                        dic["Nom"] = nomConfig;
                        dic["Valor"] = valor;
                        dic["Descripcio"] = descripcio;
                        await sh.Insert("cfgConfig", dic);
                    }
                    else
                    {
                        // On update only Valor changes, matched by Nom; the stored Descripcio is
                        // kept and the descripcio argument is not used.
                        Dictionary<string, object> where = new Dictionary<string, object>();
                        dic["Valor"] = valor;
                        where["Nom"] = nomConfig;

                        await sh.Update("cfgConfig", dic, where);
                    }
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Writes the last-activity time that SelectDataInactivitat reads back for the same user.
        /// </summary>
        public async Task UpdateDataInactivitat(int UsuariId, DateTime? dataInactivitat)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new SQLiteHelper(cmd);

                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    Dictionary<string, object> where = new Dictionary<string, object>();
                    // A null dataInactivitat is passed to the update as is; the row is matched by
                    // UsuariId.
                    dic["UltimaDataActivitat"] = dataInactivitat;
                    where["UsuariId"] = UsuariId;

                    await sh.Update("cfgTokens", dic, where);

                    conn.Close();
                }
            }
        }
    }
}
