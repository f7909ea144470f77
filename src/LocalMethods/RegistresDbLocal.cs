/*
 * Reads and writes the local SQLite table prjRegistres, whose rows have a start and end time and
 * are kept in step with a server copy. Every method opens its own connection from the SQLite_Conn
 * setting, builds its SQL as text, runs it through SQLiteHelper and maps any rows into Registres
 * or RegistreOriginal objects. Three columns carry the sync state between methods: CodiServidor is
 * 0 until an upload or download gives it the server's code, Modificat is 1 while a local change
 * waits for upload, and Actiu is 0 for a deactivated entry. The upload readers pick rows by these
 * flags, UpdateDataTraspas and UpdateRegistresModificats clear Modificat after upload, and
 * MergeRegistresSync and DownloadRegistresSync write server entries in. The readers return null,
 * not an empty list, when nothing matches.
 */
using EvdaLio.Helpers;
using EvdaLio.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace EvdaLio.LocalMethods
{
    /// <summary>
    /// No connection or transaction is shared between calls; each method closes what it opened, so
    /// the methods can be called in any order.
    /// </summary>
    class RegistresDbLocal
    {
        private Cron cron = new Cron();
        private ControlarLogs dbLog = new ControlarLogs();

        /// <summary>
        /// Lists one user's entries for one company whose start lies in the last limitDies days.
        /// EmpresaId defaults to 0, so a call without it matches only rows stored with EmpresaId 0.
        /// The method has no awaits and runs synchronously on the caller's thread.
        /// </summary>
        public async Task<List<Registres>> GetRegistres(int UsuariId, int limitDies = 182, long EmpresaId = 0)
        {
            List<Registres> registres = null;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // The lower bound comes from datetime('now', ...) without 'localtime', so it
                    // is in UTC, while the upper bound is local time. With the default 182 the
                    // window runs from 182 days before the current UTC time to the current local
                    // time.
                    string query = "SELECT * FROM prjRegistres WHERE UsuariId = " + UsuariId.ToString() + " AND DataInici BETWEEN datetime('now', '-" + limitDies.ToString() + " days') AND datetime('now', 'localtime') AND EmpresaId = " + EmpresaId.ToString() + ";";

                    DataTable dt = sh.Select(query);

                    // With no matching rows registres stays null, so callers must test for null
                    // before iterating.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // GrupId is read from the EmpresaId column. DataIniciReal and
                        // DataFinalReal are filled from DataInici and DataFinal, so each pair
                        // holds the same values here.
                        registres = dt.AsEnumerable().Select(row =>
                        new Registres
                        {
                            Codi = row.Field<long>("Codi"),
                            GrupId = row.Field<long>("EmpresaId"),
                            Descripcio = row.Field<string>("Descripcio"),
                            ProjecteId = row.Field<string>("ProjecteId"),
                            ContacteId = row.Field<string>("ContacteId"),
                            DataInici = row.Field<DateTime?>("DataInici"),
                            DataFinal = row.Field<DateTime?>("DataFinal"),
                            DataIniciReal = row.Field<DateTime?>("DataInici"),
                            DataFinalReal = row.Field<DateTime?>("DataFinal"),
                            DataTraspassat = row.Field<DateTime?>("DataTraspassat"),
                            TempsTotal = row.Field<string>("TempsTotal"),
                            DiesTotal = row.Field<long>("DiesTotal"),
                            Modificat = row.Field<long>("Modificat"),
                            Incidencia = row.Field<long>("Incidencia"),
                            CodiServidor = row.Field<long>("CodiServidor")
                        }).ToList();
                    }

                    openCon.Close();
                }
            }

            return registres;
        }

        /// <summary>
        /// Loads one entry by its local Codi, with the contact and project names added. Returns
        /// null when no row has that code.
        /// </summary>
        public Registres GetRegistreById(int registreId)
        {
            Registres registre = null;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // Both joins are LEFT JOINs, so an entry whose ContacteId or ProjecteId
                    // matches nothing is still returned, with NomContacte or NomProjecte null.
                    string query = "SELECT R.*, C.Nom AS NomContacte, P.Nom AS NomProjecte FROM prjRegistres AS R LEFT JOIN mesContactes AS C ON C.ClientId = R.ContacteId LEFT JOIN prjProjectes AS P ON P.ProjecteId = R.ProjecteId WHERE R.Codi = " + registreId.ToString() + ";";

                    DataTable dt = sh.Select(query);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // If a join matches several rows, First keeps the first one returned.
                        // Actiu is stored as an integer, and Convert.ToBoolean turns any nonzero
                        // value into true.
                        registre = dt.AsEnumerable().Select(row =>
                        new Registres
                        {
                            Codi = row.Field<long>("Codi"),
                            GrupId = row.Field<long>("EmpresaId"),
                            Descripcio = row.Field<string>("Descripcio"),
                            ProjecteId = row.Field<string>("ProjecteId"),
                            NomProjecte = row.Field<string>("NomProjecte"),
                            ContacteId = row.Field<string>("ContacteId"),
                            NomContacte = row.Field<string>("NomContacte"),
                            DataInici = row.Field<DateTime?>("DataInici"),
                            DataFinal = row.Field<DateTime?>("DataFinal"),
                            DataIniciReal = row.Field<DateTime?>("DataInici"),
                            DataFinalReal = row.Field<DateTime?>("DataFinal"),
                            DataTraspassat = row.Field<DateTime?>("DataTraspassat"),
                            DataTraspassatExtern = row.Field<DateTime?>("DataTraspassatExtern"),
                            TempsTotal = row.Field<string>("TempsTotal"),
                            DiesTotal = row.Field<long>("DiesTotal"),
                            Incidencia = row.Field<long>("Incidencia"),
                            CodiServidor = row.Field<long>("CodiServidor"),
                            Actiu = Convert.ToBoolean(row.Field<long>("Actiu"))
                        }).ToList().First();
                    }

                    openCon.Close();
                }
            }

            return registre;
        }

        /// <summary>
        /// Finds finished entries in one company that match the given description, project and
        /// contact exactly and start on the same calendar day as dataInici. Returns null when none
        /// match.
        /// </summary>
        public List<Registres> GetRegistresIguals(string descripcio, string projecteId, string contacteId, string dataInici, int EmpresaId)
        {
            List<Registres> registre = null;

            // DateTime.Parse uses the current culture and throws FormatException on text it cannot
            // read, before any connection is opened. Only the date part is used below.
            DateTime dt = DateTime.Parse(dataInici);

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // Single quotes are doubled so that a value containing an apostrophe stays
                    // inside its SQL string. descripcio must not be null because it has no ??
                    // guard. A null projecteId or contacteId becomes '', which matches rows
                    // storing an empty string but not rows storing NULL. For example, a dataInici
                    // of ten in the morning and one of late evening on the same day both compare
                    // as the same yyyy-MM-dd text against date(R.DataInici). DataFinal IS NOT NULL
                    // leaves out entries that are still open.
                    string query = "SELECT R.*, C.Nom AS NomContacte, P.Nom AS NomProjecte FROM prjRegistres AS R LEFT JOIN mesContactes AS C ON C.ClientId = R.ContacteId LEFT JOIN prjProjectes AS P ON P.ProjecteId = R.ProjecteId WHERE R.Descripcio = '" + descripcio.Replace("'", "''") + "' AND R.ProjecteId = '" + (projecteId ?? "").Replace("'", "''") + "' AND R.ContacteId = '" + (contacteId ?? "").Replace("'", "''") + "' AND R.EmpresaId = " + EmpresaId.ToString() + " AND date(R.DataInici) = '" + dt.ToString("yyyy-MM-dd") + "' AND DataFinal IS NOT NULL";

                    var dtResults = sh.Select(query);

                    if (dtResults != null && dtResults.Rows.Count > 0)
                    {
                        registre = dtResults.AsEnumerable().Select(row =>
                        new Registres
                        {
                            Codi = row.Field<long>("Codi"),
                            GrupId = row.Field<long>("EmpresaId"),
                            Descripcio = row.Field<string>("Descripcio"),
                            ProjecteId = row.Field<string>("ProjecteId"),
                            NomProjecte = row.Field<string>("NomProjecte"),
                            ContacteId = row.Field<string>("ContacteId"),
                            NomContacte = row.Field<string>("NomContacte"),
                            DataInici = row.Field<DateTime?>("DataInici"),
                            DataFinal = row.Field<DateTime?>("DataFinal"),
                            DataIniciReal = row.Field<DateTime?>("DataInici"),
                            DataFinalReal = row.Field<DateTime?>("DataFinal"),
                            DataTraspassat = row.Field<DateTime?>("DataTraspassat"),
                            TempsTotal = row.Field<string>("TempsTotal"),
                            DiesTotal = row.Field<long>("DiesTotal"),
                            Incidencia = row.Field<long>("Incidencia"),
                            CodiServidor = row.Field<long>("CodiServidor")
                        }).ToList();
                    }

                    openCon.Close();
                }
            }

            return registre;
        }

        /// <summary>
        /// Returns the active entry of the company with the latest start, or null when the company
        /// has no active entry.
        /// </summary>
        public Registres GetLastRegistre(int EmpresaId)
        {
            Registres registre = null;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // In SQLite, when a query has a single MAX aggregate and no GROUP BY, the
                    // plain columns (R.*, the names) come from the row that holds the maximum.
                    // That is why the one row returned belongs to the latest DataInici.
                    string query = "SELECT R.*, C.Nom AS NomContacte, P.Nom AS NomProjecte, MAX(R.DataInici) AS DataInici FROM prjRegistres AS R LEFT JOIN mesContactes AS C ON C.ClientId = R.ContacteId LEFT JOIN prjProjectes AS P ON P.ProjecteId = R.ProjecteId WHERE R.Actiu > 0 AND R.EmpresaId = " + EmpresaId.ToString() + ";";

                    DataTable dt = sh.Select(query);

                    // With no active entry the aggregate still gives one row, all of it null.
                    if (dt != null && dt.Rows.Count > 0 && !dt.Rows[0].IsNull("Codi"))
                    {
                        registre = dt.AsEnumerable().Select(row =>
                        new Registres
                        {
                            Codi = row.Field<long>("Codi"),
                            GrupId = row.Field<long>("EmpresaId"),
                            Descripcio = row.Field<string>("Descripcio"),
                            ProjecteId = row.Field<string>("ProjecteId"),
                            NomProjecte = row.Field<string>("NomProjecte"),
                            ContacteId = row.Field<string>("ContacteId"),
                            NomContacte = row.Field<string>("NomContacte"),
                            DataInici = row.Field<DateTime?>("DataInici"),
                            DataFinal = row.Field<DateTime?>("DataFinal"),
                            DataIniciReal = row.Field<DateTime?>("DataInici"),
                            DataFinalReal = row.Field<DateTime?>("DataFinal"),
                            DataTraspassat = row.Field<DateTime?>("DataTraspassat"),
                            TempsTotal = row.Field<string>("TempsTotal"),
                            DiesTotal = row.Field<long>("DiesTotal"),
                            Incidencia = row.Field<long>("Incidencia"),
                            CodiServidor = row.Field<long>("CodiServidor")
                        }).ToList().First();
                    }

                    openCon.Close();
                }
            }

            return registre;
        }

        /// <summary>
        /// Collects one user's entries in one company that the server has not received yet, so that
        /// they can be sent as new entries.
        /// </summary>
        public List<RegistreOriginal> GetRegistresToInsertUpload(int UsuariId, long EmpresaId)
        {
            List<RegistreOriginal> registris = null;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // A row is left out when its Codi belongs to a row with a nonzero
                    // CodiServidor. Only rows whose CodiServidor is 0 or NULL remain; a NULL value
                    // fails the != 0 test and so never enters either subquery.
                    string query = "SELECT *, IFNULL(prjRegistres.DataFinal, '2000-01-01') FROM prjRegistres WHERE codi "
                        + "NOT IN (SELECT codi FROM prjRegistres WHERE Actiu = 0 AND CodiServidor != 0)   "
                        + "AND Codi NOT IN (SELECT codi FROM prjRegistres WHERE CodiServidor != 0) "
                        + "AND UsuariId = " + UsuariId.ToString() + "  "
                        + "AND EmpresaId = " + EmpresaId.ToString();

                    DataTable dt = sh.Select(query);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // DataTraspassat is set to the current time, passed through text so that
                        // it keeps only whole seconds: 14:03:07.512 becomes 14:03:07. Actiu and
                        // Modificat are set to true in the object whatever the row holds.
                        registris = dt.AsEnumerable().Select(row =>
                        new RegistreOriginal
                        {
                            Codi = row.Field<long>("Codi"),
                            GrupId = row.Field<long>("EmpresaId"),
                            UsuariId = row.Field<long>("UsuariId"),
                            Descripcio = row.Field<string>("Descripcio"),
                            ProjecteId = row.Field<string>("ProjecteId"),
                            ContacteId = row.Field<string>("ContacteId"),
                            DataInici = row.Field<DateTime?>("DataInici"),
                            DataFinal = row.Field<DateTime?>("DataFinal"),
                            DataIniciReal = row.Field<DateTime?>("DataInici"),
                            DataFinalReal = row.Field<DateTime?>("DataFinal"),
                            DataTraspassat = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                            Actiu = true,
                            Modificat = true,
                            TempsTotal = row.Field<string>("TempsTotal"),
                            DiesTotal = row.Field<long>("DiesTotal"),
                            Incidencia = row.Field<long>("Incidencia"),
                            CodiServidor = row.Field<long>("CodiServidor")
                        }).ToList();
                    }

                    openCon.Close();
                }
            }

            return registris;
        }

        /// <summary>
        /// Collects entries that the server already knows and that must be sent again as updates.
        /// </summary>
        public List<RegistreOriginal> GetRegistresToUpdateUpload(int UsuariId, int EmpresaId, bool forcarSync = false)
        {
            List<RegistreOriginal> registris = null;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // By default a row qualifies when it is active, has a server code and has
                    // Modificat = 1, which marks a local change made since the last upload.
                    string query = "SELECT * FROM prjRegistres WHERE codi "
                        + "IN (SELECT codi FROM prjRegistres WHERE Actiu != 0 AND CodiServidor != 0) "
                        + "AND Modificat = 1 AND UsuariId = " + UsuariId.ToString() + " AND EmpresaId = " + EmpresaId.ToString();

                    // A forced sync ignores Modificat and instead resends every active, uploaded
                    // entry of the user that started within the last 60 days. It uses the same UTC
                    // lower bound and local upper bound as GetRegistres.
                    if (forcarSync)
                    {
                        query = "SELECT * FROM prjRegistres WHERE codi "
                            + "IN (SELECT codi FROM prjRegistres WHERE Actiu != 0 AND CodiServidor != 0) "
                            + "AND UsuariId = " + UsuariId.ToString() + " AND DataInici BETWEEN datetime('now', '-60 days') AND datetime('now', 'localtime') AND EmpresaId = " + EmpresaId.ToString();
                    }

                    DataTable dt = sh.Select(query);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //Obtenim la versió de l'aplicació
                        System.Version appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                        // DispositiuOrigen is built as "Desktop - v" followed by the running
                        // assembly's version. The version is read once per call, only when there
                        // are rows to map.
                        registris = dt.AsEnumerable().Select(row =>
                        new RegistreOriginal
                        {
                            Codi = row.Field<long>("Codi"),
                            GrupId = row.Field<long>("EmpresaId"),
                            UsuariId = row.Field<long>("UsuariId"),
                            Descripcio = row.Field<string>("Descripcio"),
                            ProjecteId = row.Field<string>("ProjecteId"),
                            ContacteId = row.Field<string>("ContacteId"),
                            DataInici = row.Field<DateTime?>("DataInici"),
                            DataFinal = row.Field<DateTime?>("DataFinal"),
                            DataIniciReal = row.Field<DateTime?>("DataInici"),
                            DataFinalReal = row.Field<DateTime?>("DataFinal"),
                            DataTraspassat = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                            DispositiuOrigen = "Desktop - " + string.Format("v{0}", appVersion),
                            Actiu = true,
                            Modificat = true,
                            TempsTotal = row.Field<string>("TempsTotal"),
                            DiesTotal = row.Field<long>("DiesTotal"),
                            Incidencia = row.Field<long>("Incidencia"),
                            CodiServidor = row.Field<long>("CodiServidor")
                        }).ToList();
                    }

                    openCon.Close();
                }
            }

            return registris;
        }

        /// <summary>
        /// Collects entries that were deactivated locally but exist on the server, so that the
        /// server can be told to deactivate them too.
        /// </summary>
        public List<RegistreOriginal> GetRegistresToRemove(int UsuariId, int EmpresaId, bool forcarSync = false)
        {
            List<RegistreOriginal> registris = null;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // Actiu = 0 together with CodiServidor != 0 picks deactivated entries the
                    // server knows. Modificat = 1 keeps only those whose deactivation has not yet
                    // been sent.
                    string query = "SELECT * FROM prjRegistres WHERE Actiu = 0 AND CodiServidor != 0 "
                        + "AND Modificat = 1 AND UsuariId = " + UsuariId.ToString() + " AND EmpresaId = " + EmpresaId.ToString() + " ";

                    // As in GetRegistresToUpdateUpload, a forced sync drops the Modificat test and
                    // limits the rows to those that started in the last 60 days.
                    if (forcarSync)
                    {
                        query = "SELECT * FROM prjRegistres WHERE Actiu = 0 AND CodiServidor != 0 "
                        + "AND UsuariId = " + UsuariId.ToString() + " AND DataInici BETWEEN datetime('now', '-60 days') AND datetime('now', 'localtime') AND EmpresaId = " + EmpresaId.ToString() + " ";
                    }

                    DataTable dt = sh.Select(query);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        registris = dt.AsEnumerable().Select(row =>
                        new RegistreOriginal
                        {
                            Codi = row.Field<long>("Codi"),
                            GrupId = row.Field<long>("EmpresaId"),
                            UsuariId = row.Field<long>("UsuariId"),
                            Descripcio = row.Field<string>("Descripcio"),
                            ProjecteId = row.Field<string>("ProjecteId"),
                            ContacteId = row.Field<string>("ContacteId"),
                            DataInici = row.Field<DateTime?>("DataInici"),
                            DataFinal = row.Field<DateTime?>("DataFinal"),
                            DataIniciReal = row.Field<DateTime?>("DataInici"),
                            DataFinalReal = row.Field<DateTime?>("DataFinal"),
                            DataTraspassat = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                            Actiu = true,
                            Modificat = true,
                            TempsTotal = row.Field<string>("TempsTotal"),
                            DiesTotal = row.Field<long>("DiesTotal"),
                            Incidencia = row.Field<long>("Incidencia"),
                            CodiServidor = row.Field<long>("CodiServidor")
                        }).ToList();
                    }

                    openCon.Close();
                }
            }

            return registris;
        }

        /// <summary>
        /// Produces a listing of one user's active entries between two days, with only the project,
        /// day, description and total time filled in.
        /// </summary>
        public List<Registres> GetRegistresLlistat(int UsuariId, long EmpresaId, string DataInici, string DataFinal)
        {
            List<Registres> registris = null;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // SQLite allows the DataDia alias in WHERE. date() returns yyyy-MM-dd text, so
                    // DataInici and DataFinal must use the same form for the text comparison to
                    // order by day. A null bound becomes '': as the lower bound it lets every day
                    // through, and as the upper bound it lets none through, so a null DataFinal
                    // gives null. ORDER BY keeps each project's rows together, in start order.
                    string query = "SELECT P.Nom AS NomProjecte, P.ProjecteId, date(R.DataInici) AS DataDia, R.Descripcio, R.TempsTotal " +
                        " FROM prjRegistres AS R " +
                        " LEFT JOIN mesContactes AS C ON C.ClientId = R.ContacteId " +
                        " LEFT JOIN prjProjectes AS P ON P.ProjecteId = R.ProjecteId " +
                        " WHERE R.UsuariId = " + UsuariId.ToString() + " " +
                        " AND R.EmpresaId = " + EmpresaId.ToString() + " " +
                        " AND R.Actiu = 1 " +
                        " AND DataDia >= '" + (DataInici ?? "").Replace("'", "''") + "' " +
                        " AND DataDia <= '" + (DataFinal ?? "").Replace("'", "''") + "' " +
                        " ORDER BY R.ProjecteId, R.DataInici";

                    DataTable dt = sh.Select(query);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Only the five selected columns are mapped; every other property keeps
                        // its default value.
                        registris = dt.AsEnumerable().Select(row =>
                        new Registres
                        {
                            NomProjecte = row.Field<string>("NomProjecte"),
                            ProjecteId = row.Field<string>("ProjecteId"),
                            DataDia= row.Field<string>("DataDia"),
                            Descripcio = row.Field<string>("Descripcio"),
                            TempsTotal = row.Field<string>("TempsTotal")
                        }).ToList();
                    }

                    openCon.Close();
                }
            }

            return registris;
        }

        /// <summary>
        /// Finds server codes that more than one active local row of the user and company shares,
        /// and returns for each the lowest local Codi with that server code.
        /// </summary>
        public List<RegistreOriginal> GetRegistresDuplicats(int UsuariId, long EmpresaId)
        {
            List<RegistreOriginal> registris = null;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // For example, active rows with Codi 7 and 12 both holding CodiServidor 55
                    // give one result, Codi 7 and CodiServidor 55, with COMPT 2. Rows not yet
                    // uploaded all hold CodiServidor 0, so two or more of them also form a group.
                    // The results are ordered from the highest Codi to the lowest.
                    string query = "SELECT MIN(Codi) AS Codi, CodiServidor, COUNT(*) as COMPT " +
                        " FROM prjRegistres " +
                        " WHERE UsuariId = " + UsuariId.ToString() + " " +
                        " AND EmpresaId = " + EmpresaId.ToString() + " " +
                        " AND Actiu = 1 " +
                        " GROUP BY CodiServidor " +
                        " HAVING COMPT > 1 " +
                        " ORDER BY Codi DESC";

                    DataTable dt = sh.Select(query);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        registris = dt.AsEnumerable().Select(row =>
                        new RegistreOriginal
                        {
                            Codi = row.Field<long>("Codi"),
                            CodiServidor = row.Field<long>("CodiServidor")
                        }).ToList();
                    }

                    openCon.Close();
                }
            }

            return registris;
        }


        // this function allows user to download the all registers available
        public async Task DownloadRegistresSync(List<Registres> registresOnline)
        {
            // Inserts every server entry as a new local row on one connection, with no transaction
            // and no check for a row that already holds the same server code. Calling it twice
            // with the same list inserts each entry twice.
            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);


                    foreach (var regOnline in registresOnline)
                    {
                        // The server's Codi is stored as CodiServidor, and GrupId as EmpresaId.
                        // Actiu is forced to 1 and Incidencia to 0 whatever the server sent, and
                        // DataTraspassat is left null.
                        Dictionary<string, object> data = new Dictionary<string, object>()
                        {
                            {"UsuariId", regOnline.UsuariId },
                            {"ProjecteId", regOnline.ProjecteId },
                            {"ContacteId", regOnline.ContacteId },
                            {"Descripcio", regOnline.Descripcio },
                            {"DataInici", regOnline.DataInici },                            
                            {"DataFinal", regOnline.DataFinal },
                            {"DataIniciReal", regOnline.DataIniciReal },
                            {"DataFinalReal", regOnline.DataFinalReal },
                            {"TempsTotal", regOnline.TempsTotal },
                            {"DiesTotal", regOnline.DiesTotal },
                            {"CodiServidor", regOnline.Codi },
                            {"EmpresaId", regOnline.GrupId },
                            {"Actiu", 1 },
                            {"DataTraspassat", null },
                            {"Incidencia", 0 }
                        };

                        // Each insert is awaited before the next one starts, so the rows are
                        // written in list order.
                        await sh.Insert("prjRegistres", data, false);
                    }

                    openCon.Close();
                }
            }
        }

        /// <summary>
        /// Activates or deactivates one entry by local Codi, with deactivation as the default. It
        /// also sets Modificat to 1, so that GetRegistresToUpdateUpload or GetRegistresToRemove
        /// picks the change up.
        /// </summary>
        public bool UpdateTancament(int Codi, bool Activar = false)
        {
            bool res = false;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // The bool goes into the SQL as the text True or False. res becomes true after
                    // Execute returns, whether or not any row had that Codi.
                    sh.Execute("UPDATE prjRegistres SET Actiu = " + Activar.ToString() + ", Modificat = 1 WHERE Codi = " + Codi.ToString());
                    res = true;

                    openCon.Close();
                }
            }

            return res;
        }

        /// <summary>
        /// Marks entries as sent after an upload. Each one gets the current time, the server code
        /// from the given Registres object, and Modificat 0.
        /// </summary>
        public bool UpdateDataTraspas(List<Registres> registres)
        {
            bool res = false;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    foreach (var item in registres)
                    {
                        // Each row is updated by its own statement with no transaction, so a
                        // failure partway leaves the earlier rows already marked. Because
                        // CodiServidor is set here, a row picked by GetRegistresToInsertUpload
                        // will not be picked by it again.
                        sh.Execute("UPDATE prjRegistres SET DataTraspassat = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', CodiServidor = " + item.CodiServidor.ToString() + ", Modificat = 0 WHERE Codi = " + item.Codi.ToString());
                    }
                    res = true;

                    openCon.Close();
                }
            }

            return res;
        }

        /// <summary>
        /// Clears Modificat for each given local Codi, so those entries no longer count as pending
        /// in the non-forced upload readers.
        /// </summary>
        public bool UpdateRegistresModificats(List<int> registres)
        {
            bool res = false;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    foreach (var item in registres)
                    {
                        // One UPDATE runs per code in list order. A code that matches no row
                        // changes nothing.
                        sh.Execute("UPDATE prjRegistres SET Modificat = 0 WHERE Codi = " + item.ToString());
                    }

                    openCon.Close();
                }
            }

            return res;
        }

        /// <summary>
        /// Moves every cfgTokens row of the user to the given company. It does not touch
        /// prjRegistres.
        /// </summary>
        public bool UpdateGrupUsuari(int UsuariId, int EmpresaId)
        {
            bool res = false;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    // Every token row of the user is changed; a user with no rows leaves the table
                    // unchanged.
                    sh.Execute("UPDATE cfgTokens SET EmpresaId = " + EmpresaId.ToString() + " WHERE UsuariId = " + UsuariId.ToString());

                    openCon.Close();
                }
            }

            return res;
        }

        /// <summary>
        /// Removes the row for good, unlike UpdateTancament, which only clears Actiu. A deleted row
        /// can no longer be found by GetRegistresToRemove, so no deactivation is sent for it.
        /// </summary>
        public bool DeleteRegistre(int Codi)
        {
            bool res = false;

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();

                    var sh = new SQLiteHelper(cmd);

                    sh.Execute("DELETE FROM prjRegistres WHERE Codi = " + Codi.ToString());
                    res = true;

                    openCon.Close();
                }
            }

            return res;
        }

        /// <summary>
        /// Writes a server list into the local table within one transaction. Server entries that
        /// have no local row are inserted, and those that do have one are updated, as long as no
        /// local change is pending. A forced sync only inserts missing entries and leaves existing
        /// rows alone.
        /// </summary>
        public async Task MergeRegistresSync(List<Registres> registresOnline, List<Registres> registresOffline, bool forcarSync = false)
        {
            //Ordenem els registres segons el codi del servidor
            registresOnline = registresOnline.OrderBy(o => o.CodiServidor).ThenByDescending(x => x.Actiu).ToList();
            // The timestamp is taken once before the loop, so every row written in this call gets
            // the same DataTraspassat.
            string DataActual = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            using (SQLiteConnection openCon = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = openCon;
                    openCon.Open();               

                    // All inserts and updates take effect together at Commit. If an exception
                    // escapes before that, disposing the uncommitted transaction rolls every
                    // change back.
                    using (SQLiteTransaction transaction = openCon.BeginTransaction())
                    {

                        // A null offline list is treated as empty, so every server entry takes the
                        // insert branch.
                        registresOffline = registresOffline == null ? new List<Registres>() : registresOffline;

                        // A server entry matches a local row when its Codi equals the local
                        // CodiServidor.
                        foreach (var regOnline in registresOnline)
                        {
                            //Si el registre ja està guardat, actualitzem els camps amb els que teniem en el servidor
                            if (registresOffline.Any(c => c.CodiServidor == regOnline.Codi))
                            {
                                // With forcarSync set, entries that already exist locally are
                                // skipped entirely, and only missing entries are inserted.
                                if (!forcarSync)
                                {
                                    if (!regOnline.Actiu)
                                    {
                                        //Si el registre en el servidor està desactivat, l'actualitzem en el local
                                        SQLiteHelper sh = new SQLiteHelper(cmd);
                                        // Every local row with that server code is deactivated.
                                        // Modificat is not changed, so a pending local edit stays
                                        // pending.
                                        sh.Execute("UPDATE prjRegistres SET Actiu = 0 WHERE CodiServidor = " + regOnline.Codi);
                                    }
                                    else
                                    {
                                        //Si el registre no s'ha modificat, l'actualitzem amb les dades que hi ha en el servidor, si no, no.
                                        if (registresOffline.Any(c => c.CodiServidor == regOnline.Codi && c.Modificat == 0))
                                        {
                                            // This branch runs only when a local row with that
                                            // server code has Modificat 0. A row with a pending
                                            // edit keeps its local values so that the edit can
                                            // still be uploaded.
                                            SQLiteHelper sh = new SQLiteHelper(cmd);

                                            Dictionary<string, object> data = new Dictionary<string, object>();
                                            // The update targets rows by server code and company
                                            // together, so a row with the same server code in
                                            // another company is not changed.
                                            Dictionary<string, object> where = new Dictionary<string, object>
                                        {
                                            { "CodiServidor", regOnline.Codi },
                                            { "EmpresaId", regOnline.GrupId }
                                        };
                                            data["Descripcio"] = regOnline.Descripcio;
                                            data["ContacteId"] = regOnline.ContacteId;
                                            data["ProjecteId"] = regOnline.ProjecteId;

                                            // An empty TempsTotal is stored as 00:00:00. A null
                                            // value is not "", so it passes through unchanged.
                                            data["TempsTotal"] = regOnline.TempsTotal == "" ? "00:00:00" : regOnline.TempsTotal;
                                            data["DiesTotal"] = regOnline.DiesTotal;
                                            // DataInici and DataIniciReal must have values here,
                                            // because .Value throws InvalidOperationException on a
                                            // null.
                                            data["DataInici"] = regOnline.DataInici.Value.ToString("yyyy-MM-dd HH:mm:ss");
                                            data["DataIniciReal"] = regOnline.DataIniciReal.Value.ToString("yyyy-MM-dd HH:mm:ss");
                                            // When the server entry has no DataFinal, neither end
                                            // column is added to data, so the local row keeps the
                                            // end times it already had. When DataFinal is present,
                                            // DataFinalReal is written too, as null if the server
                                            // has none.
                                            if (regOnline.DataFinal.HasValue)
                                            {
                                                if (regOnline.DataFinalReal == null)
                                                {
                                                    data["DataFinalReal"] = null;
                                                }
                                                else
                                                {
                                                    data["DataFinalReal"] = regOnline.DataFinalReal.Value.ToString("yyyy-MM-dd HH:mm:ss");
                                                }
                                                data["DataFinal"] = regOnline.DataFinal.Value.ToString("yyyy-MM-dd HH:mm:ss");
                                            }
                                            // Modificat 0 marks the row as matching the server, so
                                            // the normal upload readers will not send it back.
                                            data["Modificat"] = 0;
                                            data["Actiu"] = regOnline.Actiu;
                                            data["DataTraspassat"] = DataActual;
                                            data["DataTraspassatExtern"] = regOnline.DataTraspassatExtern;
                                            await sh.Update("prjRegistres", data, where, true);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Entries with no local row are inserted with their server Codi as
                                // CodiServidor. This keeps GetRegistresToInsertUpload from
                                // treating them as new, as long as the server code is nonzero.
                                SQLiteHelper sh = new SQLiteHelper(cmd);

                                Dictionary<string, object> data = new Dictionary<string, object>()
                                {
                                    {"UsuariId", regOnline.UsuariId },
                                    {"EmpresaId", regOnline.GrupId },
                                    {"ProjecteId", regOnline.ProjecteId },
                                    {"ContacteId", regOnline.ContacteId },
                                    {"Descripcio", regOnline.Descripcio },
                                    {"DataInici", regOnline.DataInici },
                                    {"DataIniciReal", regOnline.DataIniciReal }
                                };

                                // A DateTime.MinValue end time counts as no end, so both end
                                // columns become null and the entry is stored as still open.
                                if (regOnline.DataFinal != null && regOnline.DataFinal != DateTime.MinValue)
                                {
                                    data["DataFinal"] = regOnline.DataFinal;
                                    data["DataFinalReal"] = regOnline.DataFinalReal;
                                }
                                else
                                {
                                    data["DataFinal"] = null;
                                    data["DataFinalReal"] = null;
                                }
                                data["TempsTotal"] = regOnline.TempsTotal == "" ? "00:00:00" : regOnline.TempsTotal;
                                data["DiesTotal"] = regOnline.DiesTotal;
                                data["CodiServidor"] = regOnline.Codi;
                                data["Actiu"] = regOnline.Actiu;
                                data["DataTraspassat"] = DataActual;
                                data["DataTraspassatExtern"] = regOnline.DataTraspassatExtern;
                                data["Incidencia"] = 0;
                                // Incidencia and Modificat start at 0, so a downloaded entry is
                                // not queued for upload.
                                data["Modificat"] = 0;

                                await sh.Insert("prjRegistres", data, true);
                            }
                        }

                        // Commit is reached only after every server entry has been handled without
                        // an exception.
                        transaction.Commit();

                        Console.WriteLine("Sync: Acaba la descarrega.");
                    }

                    openCon.Close();
                }
            }
        }
    }
}
