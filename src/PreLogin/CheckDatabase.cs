/*
 * Builds and maintains the local SQLite schema and the session row in cfgTokens. CheckTaules goes
 * first: for each of eight tables it either creates the table with its full column set or, for
 * four of them, adds any columns an existing table lacks, using ComprovarColumna to test each
 * column and SQLiteHelper.AddColumn to add it. The other methods treat cfgTokens as a single-row
 * table: the getters read only the first row, the updates change every row and DeleteToken empties
 * it. Every public method opens its own connection from the SQLite_Conn setting, wraps its command
 * in a SQLiteHelper and releases it on return, so no state carries over between calls.
 */
using EvdaLio.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace EvdaLio.PreLogin
{
    /// <summary>
    /// Holds no fields, so a fresh instance per call, as PreLoginApp creates, behaves the same as a
    /// shared one.
    /// </summary>
    public class CheckDatabase
    {
        /// <summary>
        /// Returns true when all eight tables exist once the pass is done. A missing table is
        /// created with its full column set. An existing cfgTokens, prjRegistres, mesContactes or
        /// prjProjectes is checked column by column and extended, while an existing cfgConfig,
        /// prjInactivitat, logLogs or prjDescripcions is left as it is. Running it again on a
        /// complete database adds nothing, which is why DeleteTaulesTemp can call it to recreate
        /// only the three tables it drops.
        /// </summary>
        public bool CheckTaules()
        {
            using SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn);
            using SQLiteCommand command = new SQLiteCommand
            {
                Connection = conn
            };
            // The command must have an open connection before the helper runs any query through
            // it.
            conn.Open();
            
            // Stays true unless the final existence check below finds a table still missing.
            bool taulesCreades = true;

            // All creation and column additions here go through this one command; only the tests
            // in ComprovarColumna open a separate connection, one per column checked.
            SQLiteHelper sh = new SQLiteHelper(command);

            // On a new database this builds cfgTokens with every column; otherwise
            // ComprovarColumnesConfig adds whichever of its five listed columns are missing.
            if (!sh.TableExists("cfgTokens"))
            {
                SQLiteTable sqliteTable = new SQLiteTable("cfgTokens");
                // Each SQLiteColumn takes a name, a ColType, three flags and a default string; Id
                // sets all three flags, and Token and TokenWeb are the only other columns here
                // with the third flag set.
                sqliteTable.Columns.Add(new SQLiteColumn("Id", ColType.Integer, true, true, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Token", ColType.Text, false, false, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("TokenWeb", ColType.Text, false, false, true, ""));
                // EmpresaId defaults to "0" here and to 0 in ComprovarColumnesConfig, so new and
                // extended tables agree.
                sqliteTable.Columns.Add(new SQLiteColumn("EmpresaId", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("IdiomaId", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("UsuariId", ColType.Integer, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("UsuariNom", ColType.Text, false, false, false, ""));
                // Data and UltimaDataActivitat use the two-argument constructor, so no flags or
                // default are given for them.
                sqliteTable.Columns.Add(new SQLiteColumn("Data", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("UltimaDataActivitat", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("Email", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("ContactePerDefecte", ColType.Integer, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("ProjectePerDefecte", ColType.Integer, false, false, false, ""));
                // cfgTokens and prjRegistres use the one-argument CreateTable; every table created
                // after them passes false as a second argument.
                sh.CreateTable(sqliteTable);
            }
            else
            {
                // An existing cfgTokens keeps its rows; only missing columns from
                // ComprovarColumnesConfig's list are added.
                ComprovarColumnesConfig(sh);
            }

            if (!sh.TableExists("prjRegistres"))
            {
                // Of these columns, Modificat and Actiu default to "1", DiesTotal, Incidencia,
                // CodiServidor and EmpresaId to "0", and the six date columns have no default.
                SQLiteTable sqliteTable = new SQLiteTable("prjRegistres");
                // Codi sets all three flags like Id in cfgTokens; the Codi columns of mesContactes
                // and prjProjectes clear the second one.
                sqliteTable.Columns.Add(new SQLiteColumn("Codi", ColType.Integer, true, true, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("EmpresaId", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("UsuariId", ColType.Integer, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("ProjecteId", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("ContacteId", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Descripcio", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("DataInici", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("DataFinal", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("DataIniciReal", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("DataFinalReal", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("DiesTotal", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("TempsTotal", ColType.Text));
                sqliteTable.Columns.Add(new SQLiteColumn("DataTraspassat", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("DataTraspassatExtern", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("Modificat", ColType.Integer, false, false, false, "1"));
                sqliteTable.Columns.Add(new SQLiteColumn("Incidencia", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("CodiServidor", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("Actiu", ColType.Integer, false, false, false, "1"));
                sh.CreateTable(sqliteTable);
            }
            else
            {
                // An existing prjRegistres is only checked for six columns; the rest of the layout
                // above is expected to be there already.
                ComprovarColumnesReg(sh);
            }

            if (!sh.TableExists("mesContactes"))
            {
                SQLiteTable sqliteTable = new SQLiteTable("mesContactes");
                // Codi here passes false as the second flag, unlike the first column of every
                // other table except prjProjectes.
                sqliteTable.Columns.Add(new SQLiteColumn("Codi", ColType.Integer, true, false, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("EmpresaId", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("ClientId", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Nom", ColType.Text, false, false, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Alias", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Direccio", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("NIF", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Email", ColType.Text, false, false, false, ""));
                // OrigenDades defaults to "0", the value DeleteTaulesTemp filters on in PROD, so
                // rows inserted without an origin are among those it deletes.
                sqliteTable.Columns.Add(new SQLiteColumn("OrigenDades", ColType.Text, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("Actiu", ColType.Integer, false, false, false, "1"));
                sqliteTable.Columns.Add(new SQLiteColumn("Bloquejat", ColType.Text, false, false, false, "N"));
                sh.CreateTable(sqliteTable, false);
            }
            else
            {
                // An existing mesContactes is checked for five columns.
                ComprovarColumnesContactes(sh);
            }

            if (!sh.TableExists("prjProjectes"))
            {
                SQLiteTable sqliteTable = new SQLiteTable("prjProjectes");
                sqliteTable.Columns.Add(new SQLiteColumn("Codi", ColType.Integer, true, false, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("EmpresaId", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("ProjecteId", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("ContacteId", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Nom", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("NomClient", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("idEstatProjecte", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("Tipus", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("UsuariResponsable", ColType.Text, false, false, false, ""));
                // OrigenDades follows the same "0" default and the same PROD delete filter as in
                // mesContactes.
                sqliteTable.Columns.Add(new SQLiteColumn("OrigenDades", ColType.Text, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("Actiu", ColType.Integer, false, false, false, "1"));
                sh.CreateTable(sqliteTable, false);
            }
            else
            {
                // An existing prjProjectes is checked for seven columns.
                ComprovarColumnesProjectes(sh);
            }

            // cfgConfig, prjInactivitat, logLogs and prjDescripcions have no else branch: they are
            // created when absent and otherwise never altered here.
            if (!sh.TableExists("cfgConfig"))
            {
                SQLiteTable sqliteTable = new SQLiteTable("cfgConfig");
                sqliteTable.Columns.Add(new SQLiteColumn("Id", ColType.Integer, true, true, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Nom", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Valor", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Descripcio", ColType.Text, false, false, false, ""));
                sh.CreateTable(sqliteTable, false);
            }

            if (!sh.TableExists("prjInactivitat"))
            {
                SQLiteTable sqliteTable = new SQLiteTable("prjInactivitat");
                sqliteTable.Columns.Add(new SQLiteColumn("Codi", ColType.Integer, true, true, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("DataInici", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("DataFinal", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("RegistreId", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("Tipus", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("TempsTotal", ColType.Integer, false, false, false, "0"));
                sh.CreateTable(sqliteTable, false);
            }

            if (!sh.TableExists("logLogs"))
            {
                SQLiteTable sqliteTable = new SQLiteTable("logLogs");
                sqliteTable.Columns.Add(new SQLiteColumn("Codi", ColType.Integer, true, true, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("UsuariId", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("Data", ColType.DateTime));
                sqliteTable.Columns.Add(new SQLiteColumn("Descripcio", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("CampExtra1", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("CampExtra2", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("CampExtra3", ColType.Text, false, false, false, ""));
                sh.CreateTable(sqliteTable, false);
            }

            if (!sh.TableExists("prjDescripcions"))
            {
                SQLiteTable sqliteTable = new SQLiteTable("prjDescripcions");
                // DeleteTaulesTemp empties this table in PROD and drops it otherwise, whatever its
                // OrigenDades.
                sqliteTable.Columns.Add(new SQLiteColumn("Codi", ColType.Integer, true, true, true, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("EmpresaId", ColType.Integer, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("DescripcioId", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("Descripcio", ColType.Text, false, false, false, ""));
                sqliteTable.Columns.Add(new SQLiteColumn("OrigenDades", ColType.Text, false, false, false, "0"));
                sqliteTable.Columns.Add(new SQLiteColumn("Actiu", ColType.Integer, false, false, false, "1"));
                sh.CreateTable(sqliteTable, false);
            }

            // Asks again for all eight tables after the creation pass, so the result reflects the
            // schema actually present rather than which CreateTable calls ran; ComprovarUsuari
            // turns a false here into an error alert.
            if (!sh.TableExists("cfgTokens") || !sh.TableExists("prjRegistres") || !sh.TableExists("mesContactes") || !sh.TableExists("prjProjectes") || !sh.TableExists("cfgConfig") || !sh.TableExists("prjInactivitat") || !sh.TableExists("logLogs") || !sh.TableExists("prjDescripcions"))
            {
                taulesCreades = false;
            }

            conn.Close();

            return taulesCreades;
        }

        /// <summary>
        /// Builds a Usuari from the first cfgTokens row, or returns null when Select gives null or
        /// the table is empty. UsuariId and EmpresaId are read as non-nullable long, so in that row
        /// they must hold integers, not NULL, or Field throws; Data is read as a nullable DateTime.
        /// </summary>
        public Models.Usuari GetUsuariLocal()
        {
            Models.Usuari usu = null;
            using SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn);
            using SQLiteCommand command = new SQLiteCommand
            {
                Connection = conn
            };
            conn.Open();
            SQLiteHelper sh = new SQLiteHelper(command);
            // Selects every column so the projection below can pick the seven it maps.
            DataTable dt = sh.Select("SELECT * FROM cfgTokens;");

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The whole table is projected and only the first entry kept; the row count
                    // check above guarantees First has something to return. Token,
                    // UltimaDataActivitat, ContactePerDefecte and ProjectePerDefecte are not read.
                    usu = (
                    from row in dt.AsEnumerable()
                    select new Models.Usuari()
                    {
                        Codi = row.Field<long>("UsuariId"),
                        GrupId = row.Field<long>("EmpresaId"),
                        NomIdioma = row.Field<string>("IdiomaId"),
                        Nom = row.Field<string>("UsuariNom"),
                        DataSync = row.Field<DateTime?>("Data"),
                        TokenWeb = row.Field<string>("TokenWeb"),
                        Email = row.Field<string>("Email")
                    }
                    ).ToList().First();
                }
            }
            conn.Close();
            return usu;
        }

        /// <summary>
        /// Returns the Token of the first cfgTokens row, or an empty string when Select gives null
        /// or there are no rows; ComprovarUsuari returns false for the empty string.
        /// </summary>
        public string CheckToken()
        {
            string token = "";

            using SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn);
            using SQLiteCommand command = new SQLiteCommand
            {
                Connection = conn
            };
            conn.Open();
            SQLiteHelper sh = new SQLiteHelper(command);
            DataTable dt = sh.Select("SELECT * FROM cfgTokens;");

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The Tokens object only carries the value to read back; First cannot fail
                    // here because at least one row was found.
                    token = (
                    from row in dt.AsEnumerable()
                    select new Models.Tokens()
                    {
                        Token = row.Field<string>("Token")
                    }
                    ).ToList().First().Token;
                }
            }
            conn.Close();

            return token;
        }

        /// <summary>
        /// Inserts one cfgTokens row from the given login data. Existing rows are left in place,
        /// and the getters read only the first row the query returns, so with more than one row the
        /// new one need not be the one they see; DeleteToken clears the table.
        /// </summary>
        public void CrearToken(string Token, string TokenWeb, int UsuariId, string Email, int Created_by, long EmpresaId, string NomIdioma, string NomUsuari, int ContacteDefecte = 0, int ProjecteDefecte = 0)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand command = new SQLiteCommand
                {
                    Connection = conn
                })
                {
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(command);
                    // Keys match cfgTokens column names; UltimaDataActivitat is not among them.
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data["Token"] = Token;
                    data["TokenWeb"] = TokenWeb;
                    data["EmpresaId"] = EmpresaId;
                    // The language name goes into IdiomaId, which GetUsuariLocal returns as
                    // NomIdioma.
                    data["IdiomaId"] = NomIdioma;
                    data["UsuariId"] = UsuariId;
                    data["Email"] = Email;
                    data["UsuariNom"] = NomUsuari;
                    // Data starts at a fixed timestamp, not the current time, until UpdateDataSync
                    // replaces it; day and month are equal, so the culture-dependent parse gives
                    // the same value in either order.
                    data["Data"] = DateTime.Parse("01/01/2000 10:00:00");
                    data["ContactePerDefecte"] = ContacteDefecte;
                    data["ProjectePerDefecte"] = ProjecteDefecte;
                    // .Result blocks until the insert task completes, so the row is written before
                    // the connection closes.
                    long id = sh.Insert("cfgTokens", data).Result;

                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Removes every cfgTokens row; afterwards CheckToken returns an empty string,
        /// GetUsuariLocal returns null and ComprovarUsuari returns false.
        /// </summary>
        public void DeleteToken()
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand command = new SQLiteCommand
                {
                    Connection = conn
                })
                {
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(command);
                    sh.Execute("DELETE FROM cfgTokens");

                    conn.Close();
                }
            }
        }
        
        /// <summary>
        /// Removes every cfgConfig row while keeping the table.
        /// </summary>
        public void DeleteConfig()
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand command = new SQLiteCommand
                {
                    Connection = conn
                })
                {
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(command);
                    sh.Execute("DELETE FROM cfgConfig");

                    conn.Close();
                }
            }
        }

        /// <summary>
        /// In PROD, deletes contacts and projects whose OrigenDades is 0 and every description,
        /// keeping rows from other origins; in any other Estat it drops the three tables and calls
        /// CheckTaules to build them again, empty and with the current column set.
        /// </summary>
        public async Task DeleteTaulesTemp()
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand command = new SQLiteCommand
                {
                    Connection = conn
                })
                {
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(command);
                    // The string comparison is exact and case-sensitive, so any Estat other than
                    // exactly PROD takes the drop branch.
                    if (Properties.Settings.Default.Estat == "PROD")
                    {
                        sh.Execute("DELETE FROM mesContactes WHERE OrigenDades = 0");
                        sh.Execute("DELETE FROM prjProjectes WHERE OrigenDades = 0");
                        // Descriptions are removed regardless of OrigenDades.
                        sh.Execute("DELETE FROM prjDescripcions");
                    }
                    else
                    {
                        // Dropping removes every row, including those with a nonzero OrigenDades,
                        // and any columns outside the layout CheckTaules builds.
                        sh.DropTable("mesContactes");
                        sh.DropTable("prjProjectes");
                        sh.DropTable("prjDescripcions");
                        // CheckTaules opens its own connection and recreates the three dropped
                        // tables; of the five that remain, cfgTokens and prjRegistres go through
                        // their column checks again.
                        this.CheckTaules();
                    }

                    conn.Close();
                }
            }
        }
        
        /// <summary>
        /// Sets Data on every cfgTokens row to the given text, passed as a parameter without
        /// parsing.
        /// </summary>
        public void UpdateDataSync(string dataSync)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand command = new SQLiteCommand
                {
                    Connection = conn
                })
                {
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(command);
                    sh.Execute("UPDATE cfgTokens SET Data = @dataSync", new Dictionary<string, object> { ["@dataSync"] = dataSync });

                    conn.Close();
                }
            }
        }
        
        /// <summary>
        /// Sets IdiomaId on every cfgTokens row; GetUsuariLocal returns it as NomIdioma.
        /// </summary>
        public void UpdateIdioma(string idioma)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand command = new SQLiteCommand
                {
                    Connection = conn
                })
                {
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(command);
                    sh.Execute("UPDATE cfgTokens SET IdiomaId = @idioma", new Dictionary<string, object> { ["@idioma"] = idioma });

                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Adds to an existing prjRegistres each of six columns that ComprovarColumna reports
        /// missing, with the same type and default CheckTaules gives a new table. The checks are
        /// independent: a present column skips only its own AddColumn, so a table lacking, say,
        /// just Actiu and EmpresaId gets those two added.
        /// </summary>
        private void ComprovarColumnesReg(SQLiteHelper sh)
        {
            bool res = ComprovarColumna("prjRegistres", "DiesTotal");
            if (res == false)
            {
                sh.AddColumn("prjRegistres", "DiesTotal", "integer DEFAULT 0");
            }
            
            res = ComprovarColumna("prjRegistres", "DataTraspassat");
            if (!res)
            {
                sh.AddColumn("prjRegistres", "DataTraspassat", "datetime");
            }
            
            res = ComprovarColumna("prjRegistres", "Modificat");
            if (!res)
            {
                sh.AddColumn("prjRegistres", "Modificat", "integer DEFAULT 1");
            }
            
            res = ComprovarColumna("prjRegistres", "Actiu");
            if (!res)
            {
                sh.AddColumn("prjRegistres", "Actiu", "integer DEFAULT 1");
            }

            res = ComprovarColumna("prjRegistres", "DataTraspassatExtern");
            if (!res)
            {
                sh.AddColumn("prjRegistres", "DataTraspassatExtern", "datetime");
            }

            res = ComprovarColumna("prjRegistres", "EmpresaId");
            if (!res)
            {
                sh.AddColumn("prjRegistres", "EmpresaId", "integer DEFAULT 0");
            }
        }

        /// <summary>
        /// Same pattern for mesContactes over five columns; Bloquejat is added as text with default
        /// 'N', Actiu with 1, and EmpresaId and ClientId with 0.
        /// </summary>
        private void ComprovarColumnesContactes(SQLiteHelper sh)
        {
            bool res = ComprovarColumna("mesContactes", "ClientId");
            if (res == false)
            {
                sh.AddColumn("mesContactes", "ClientId", "integer DEFAULT 0");
            }

            res = ComprovarColumna("mesContactes", "Alias");
            if (res == false)
            {
                sh.AddColumn("mesContactes", "Alias", "text");
            }

            res = ComprovarColumna("mesContactes", "EmpresaId");
            if (!res)
            {
                sh.AddColumn("mesContactes", "EmpresaId", "integer DEFAULT 0");
            }

            res = ComprovarColumna("mesContactes", "Actiu");
            if (!res)
            {
                sh.AddColumn("mesContactes", "Actiu", "integer DEFAULT 1");
            }

            res = ComprovarColumna("mesContactes", "Bloquejat");
            if (!res)
            {
                sh.AddColumn("mesContactes", "Bloquejat", "text DEFAULT 'N'");
            }
        }

        /// <summary>
        /// Same pattern for prjProjectes over seven columns: idEstatProjecte, Tipus and EmpresaId
        /// default to 0, Actiu to 1, and the three text columns get no default.
        /// </summary>
        private void ComprovarColumnesProjectes(SQLiteHelper sh)
        {
            bool res = ComprovarColumna("prjProjectes", "ProjecteId");
            if (res == false)
            {
                sh.AddColumn("prjProjectes", "ProjecteId", "text");
            }

            res = ComprovarColumna("prjProjectes", "NomClient");
            if (!res)
            {
                sh.AddColumn("prjProjectes", "NomClient", "text");
            }

            res = ComprovarColumna("prjProjectes", "idEstatProjecte");
            if (!res)
            {
                sh.AddColumn("prjProjectes", "idEstatProjecte", "integer DEFAULT 0");
            }

            res = ComprovarColumna("prjProjectes", "Tipus");
            if (!res)
            {
                sh.AddColumn("prjProjectes", "Tipus", "integer DEFAULT 0");
            }

            res = ComprovarColumna("prjProjectes", "UsuariResponsable");
            if (!res)
            {
                sh.AddColumn("prjProjectes", "UsuariResponsable", "text");
            }

            res = ComprovarColumna("prjProjectes", "EmpresaId");
            if (!res)
            {
                sh.AddColumn("prjProjectes", "EmpresaId", "integer DEFAULT 0");
            }

            res = ComprovarColumna("prjProjectes", "Actiu");
            if (!res)
            {
                sh.AddColumn("prjProjectes", "Actiu", "integer DEFAULT 1");
            }
        }

        /// <summary>
        /// Same pattern, though for cfgTokens rather than cfgConfig: five columns, where only
        /// EmpresaId gets a default, 0.
        /// </summary>
        private void ComprovarColumnesConfig(SQLiteHelper sh)
        {
            bool res = ComprovarColumna("cfgTokens", "UltimaDataActivitat");
            if (res == false)
            {
                sh.AddColumn("cfgTokens", "UltimaDataActivitat", "datetime");
            }

            res = ComprovarColumna("cfgTokens", "TokenWeb");
            if (res == false)
            {
                sh.AddColumn("cfgTokens", "TokenWeb", "text");
            }

            res = ComprovarColumna("cfgTokens", "EmpresaId");
            if (!res)
            {
                sh.AddColumn("cfgTokens", "EmpresaId", "integer DEFAULT 0");
            }

            res = ComprovarColumna("cfgTokens", "IdiomaId");
            if (!res)
            {
                sh.AddColumn("cfgTokens", "IdiomaId", "text");
            }

            res = ComprovarColumna("cfgTokens", "UsuariNom");
            if (!res)
            {
                sh.AddColumn("cfgTokens", "UsuariNom", "text");
            }
        }

        private bool ComprovarColumna(string taula, string nomColumna)
        {
            bool res = true;
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand command = new SQLiteCommand
                {
                    Connection = conn
                })
                {
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(command);
                    DataTable dt = sh.Select
                        (
                        "SELECT COUNT(*) AS CNTREC FROM pragma_table_info(@taula) WHERE name=@nomColumna",
                        new Dictionary<string, object> { ["@taula"] = taula, ["@nomColumna"] = nomColumna }
                        );

                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            // CNTREC is read as long, the type System.Data.SQLite gives integer
                            // results; Registres only carries the count in its Codi field.
                            var registre =
                            (
                                from row in dt.AsEnumerable()
                                select new EvdaLio.Models.Registres()
                                {
                                    Codi = row.Field<long>("CNTREC")
                                }
                            ).ToList().First();

                            if (registre.Codi == 0)
                            {
                                res = false;
                            }
                            else
                            {
                                res = true;
                            }
                        }
                    }
                    conn.Close();
                }
            }
            return res;
        }
    }
}
