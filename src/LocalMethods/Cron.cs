/*
 * Records timed work entries for the signed-in user in the local SQLite table prjRegistres and
 * reads them back for display. Iniciar inserts an entry with no DataFinal, which marks it as open.
 * Stop asks ComprovarTascaActiva for the newest open entry and closes it. GetMainRegistres lists
 * recent closed entries, folded by a grouping mode. GetDetallRegistres lists the entries behind
 * one of those rows, using the same mode numbers and DataDia text. The static usuari is shared by
 * all instances: ComprovarTascaActiva reloads it, and Iniciar and GetDetallRegistres read whatever
 * it holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using EvdaLio.Models;
using EvdaLio.PreLogin;

namespace EvdaLio.LocalMethods
{
    public class Cron
    {
        /// <summary>
        /// Shared by every Cron instance; here it only serves to load the local user.
        /// </summary>
        private static CheckDatabase bd = new CheckDatabase();
        /// <summary>
        /// Loaded when the class is first used and replaced on each ComprovarTascaActiva call.
        /// Iniciar and GetDetallRegistres take their user and group from the latest load, while
        /// GetMainRegistres uses its own usuari parameter instead.
        /// </summary>
        private static Usuari usuari = bd.GetUsuariLocal();

        /// <summary>
        /// Inserts one new entry in the current user's group with no end time, so
        /// ComprovarTascaActiva sees it as open. An entry that is already open is left as it is,
        /// and ComprovarTascaActiva then returns whichever open entry has the higher Codi.
        /// </summary>
        public async Task Iniciar(string projecteId, string contacte, string descripcio, DateTime? dataInici = null)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();

                SQLiteHelper sh = new SQLiteHelper(cmd);

                Dictionary<string, object> dicDatas = new Dictionary<string, object>();

                // When no start is given, the local time now is used.
                DateTime dataAct = dataInici.HasValue ? dataInici.Value : DateTime.Now;

                dicDatas["EmpresaId"] = usuari.GrupId;
                dicDatas["UsuariId"] = usuari.Codi;
                dicDatas["ProjecteId"] = projecteId;
                dicDatas["ContacteId"] = contacte;
                dicDatas["Descripcio"] = descripcio;
                // The start is written to both DataInici and DataIniciReal. The end fields and
                // TempsTotal stay empty until Stop fills them.
                dicDatas["DataInici"] = dataAct;
                dicDatas["DataFinal"] = null;
                dicDatas["DataIniciReal"] = dataAct;
                dicDatas["DataFinalReal"] = null;
                dicDatas["TempsTotal"] = "";
                dicDatas["DataTraspassat"] = null;
                dicDatas["Incidencia"] = 0;
                await sh.Insert("prjRegistres", dicDatas, true);

                conn.Close();
            }
        }

        /// <summary>
        /// Closes the newest open entry and overwrites its description, contact and project with
        /// the values passed here; the parameter order differs from Iniciar. When no entry is open,
        /// nothing is written and the call returns normally.
        /// </summary>
        public async Task Stop(string descripcio, string projecteId, string contacte, DateTime? dataFinal = null)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();

                SQLiteHelper sh = new SQLiteHelper(cmd);

                Dictionary<string, object> dicDataCap = new Dictionary<string, object>();
                Dictionary<string, object> dicCondCap = new Dictionary<string, object>();

                // Called with the default group, so it also reloads usuari and searches only that
                // user's own group. It opens a second connection while this one is still open.
                Registres tascaActiva = await ComprovarTascaActiva();

                if (tascaActiva != null)
                {
                    // When no end is given, the local time now is used.
                    DateTime dataFinalDef = dataFinal.HasValue ? dataFinal.Value : DateTime.Now;

                    // The stored start passes through its string form and back before the
                    // subtraction. For example, a start of 09:00 and an end of 17:30 on the next
                    // day give 1 day 8 h 30 min.
                    TimeSpan diff = dataFinalDef.Subtract(DateTime.Parse(tascaActiva.DataInici.ToString()));

                    // Matching on Codi alone means only the entry found above is updated.
                    dicCondCap["Codi"] = tascaActiva.Codi;

                    dicDataCap["Descripcio"] = descripcio;
                    dicDataCap["ContacteId"] = contacte;
                    dicDataCap["ProjecteId"] = projecteId;

                    dicDataCap["DataFinal"] = dataFinalDef;
                    dicDataCap["DataFinalReal"] = dataFinalDef;
                    // As the detail form stores it: the time within the day, with its sign, and
                    // the whole days apart. For example, 1 day 2 h 5 min is "02:05:00" and 1.
                    dicDataCap["TempsTotal"] = new TimeSpan(diff.Hours, diff.Minutes, diff.Seconds).ToString();
                    // Whole days are kept separately because TempsTotal holds only the part within
                    // one day. GetMainRegistres sums these values as TotalDies.
                    dicDataCap["DiesTotal"] = diff.Days;
                    dicDataCap["Modificat"] = 1;

                    await sh.Update("prjRegistres", dicDataCap, dicCondCap, true);
                }
            }
        }

        /// <summary>
        /// Returns the newest open entry (DataFinal null, Actiu 1) for the loaded user, with
        /// contact and project names, or null when there is none. The default GrupId of 9999
        /// selects the user's own group; any other value is used as the group directly.
        /// </summary>
        public async Task<Registres> ComprovarTascaActiva(int GrupId = 9999)
        {
            // Reloading the user on every call also refreshes the static field that the other
            // methods read.
            usuari = bd.GetUsuariLocal();
            Registres result = null;
            int empresaId = 0;
            if (GrupId == 9999)
            {
                empresaId = (int)usuari.GrupId;
            }
            else
            {
                empresaId = GrupId;
            }
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();

                SQLiteHelper sh = new SQLiteHelper(cmd);
                // The LEFT JOINs keep an entry whose contact or project has no match; its names
                // are then null. Only the open entry with the highest Codi is kept.
                string command = "SELECT reg.*, C.Nom AS NomContacte, P.Nom AS NomProjecte FROM prjRegistres AS reg LEFT JOIN mesContactes AS C ON C.ClientId = reg.ContacteId LEFT JOIN prjProjectes AS P ON P.ProjecteId = reg.ProjecteId WHERE DataFinal IS NULL AND UsuariId = " + usuari.Codi + " AND reg.EmpresaId = " + empresaId + " AND reg.Actiu = 1 ORDER BY Codi DESC LIMIT 1";

                DataTable dt = sh.Select(command);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // LIMIT 1 leaves at most one row, which First takes.
                    result = (from row in dt.AsEnumerable()
                              select new Registres
                              {
                                  Codi = row.Field<long>("Codi"),
                                  GrupId = row.Field<long>("EmpresaId"),
                                  ProjecteId = row.Field<string>("ProjecteId"),
                                  ContacteId = row.Field<string>("ContacteId"),
                                  NomProjecte = row.Field<string>("NomProjecte"),
                                  NomContacte = row.Field<string>("NomContacte"),
                                  Descripcio = row.Field<string>("Descripcio"),
                                  DataInici = row.Field<DateTime?>("DataInici"),
                                  DataFinal = row.Field<DateTime?>("DataFinal"),
                              }).ToList().First();
                }
            }
            return result;
        }

        /// <summary>
        /// Lists the given user's closed entries whose start lies between midnight diesFiltre days
        /// ago (date('now') is UTC in SQLite) and the local time now. They are folded by
        /// agrupacioId: 0 or any unlisted value groups by day, contact and project; 1 by day and
        /// contact; 2 by day and project; 3 keeps each entry separate; 4 groups by day only.
        /// Returns null, not an empty list, when nothing matches.
        /// </summary>
        public List<SelectRegistres> GetMainRegistres(Usuari usuari, long agrupacioId = 0, int diesFiltre = 4, bool veureInactius = false)
        {
            List<SelectRegistres> listRegistres = null;
            int actiu = 0;
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();

                using (var scope = conn.BeginTransaction())
                {
                    SQLiteHelper sh = new SQLiteHelper(cmd);
                    // The query filters on Actiu != actiu. With 0 it drops rows whose Actiu is 0;
                    // with 9999 it drops only rows holding 9999, so rows with Actiu 0 are kept.
                    actiu = veureInactius ? 9999 : 0;
                    string groupIf = "date(reg.DataInici), reg.ContacteId, reg.ProjecteId";
                    switch (agrupacioId)
                    {
                        case 1:
                            groupIf = "date(reg.DataInici), reg.ContacteId";
                            break;
                        case 2:
                            groupIf = "date(reg.DataInici), reg.ProjecteId";
                            break;
                        case 3:
                            groupIf = "reg.Codi";
                            break;
                        case 4:
                            groupIf = "date(reg.DataInici)";
                            // Day-only grouping resets actiu to 0, so rows with Actiu 0 are left
                            // out even when veureInactius is true.
                            actiu = 0;
                            break;
                    }

                    // TotalTasca converts each TempsTotal to seconds after midnight, counts rows
                    // whose Actiu is not 1 as zero, sums them and formats the result with time().
                    // time() keeps only the time of day, so 10:00:00 plus 16:30:00 shows as
                    // 02:30:00. The totalDia subquery does the same per day. Because it selects
                    // MAX(DataInici), SQLite takes its Codi from the day's latest entry. The outer
                    // reg.Codi likewise comes from each group's latest entry, so only the row
                    // holding the day's latest entry gets TotalDia; the others get null.
                    string command = "SELECT reg.Codi, reg.ContacteId, reg.ProjecteId, IFNULL(reg.Descripcio, '') AS Descripcio, strftime('%Y/%m/%d %H:%M:%S', MAX(reg.DataInici)) AS DataInici, reg.DataFinal, strftime('%d-%m-%Y', reg.DataInici) AS DataDia, reg.Updated_at, count(*) AS TotalRegistres, IFNULL(time(SUM(strftime('%s', IIF(reg.Actiu == 1, reg.TempsTotal, '00:00:00')) - strftime('%s', '00:00:00')), 'unixepoch'), '00:00:00') AS TotalTasca , IFNULL(SUM(DiesTotal), 0) AS TotalDies, Projecte.Nom AS NomProjecte, Contacte.Nom AS NomContacte , totalDia.TempsTotalDia AS TotalDia, reg.Actiu, reg.DataTraspassat FROM prjRegistres AS reg LEFT JOIN (SELECT Codi AS CodiResum, time(sum(strftime('%s', IIF(Actiu == 1, TempsTotal, '00:00:00')) - strftime('%s', '00:00:00')), 'unixepoch') AS TempsTotalDia, date(DataInici) dataDia, MAX(DataInici) AS dataMax FROM prjRegistres WHERE DataFinal IS NOT NULL AND Actiu != " + actiu + " AND UsuariId = " + usuari.Codi + " AND EmpresaId = " + usuari.GrupId + "  GROUP BY dataDia) as totalDia ON totalDia.CodiResum = reg.Codi LEFT JOIN mesContactes AS Contacte ON Contacte.ClientId = reg.ContacteId LEFT JOIN prjProjectes AS Projecte ON Projecte.ProjecteId = reg.ProjecteId WHERE DataFinal IS NOT NULL AND reg.Actiu != " + actiu + " AND UsuariId = " + usuari.Codi + " AND reg.EmpresaId = " + usuari.GrupId + " AND DataInici BETWEEN date('now', '-" + diesFiltre + " days') AND datetime('now', 'localtime') GROUP BY " + groupIf + " ORDER BY DATE(reg.DataInici) ASC, reg.Actiu ASC, reg.DataInici ASC";
                    DataTable dt = sh.Select(command);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        listRegistres = (from row in dt.AsEnumerable()
                                         select new SelectRegistres
                                         {
                                             Codi = row.Field<long>("Codi"),
                                             Descripcio = row.Field<string>("Descripcio"),
                                             ProjecteId = row.Field<string>("ProjecteId"),
                                             ContacteId = row.Field<string>("ContacteId"),
                                             NomContacte = row.Field<string>("NomContacte"),
                                             NomProjecte = row.Field<string>("NomProjecte"),
                                             DataInici = row.Field<string>("DataInici"),
                                             DataFinal = row.Field<DateTime?>("DataFinal"),
                                             TotalTasca = row.Field<string>("TotalTasca"),
                                             DiesTotal = row.Field<long>("TotalDies"),
                                             TotalDia = row.Field<string>("TotalDia"),
                                             DataDia = row.Field<string>("DataDia"),
                                             DataTraspassat = row.Field<DateTime?>("DataTraspassat"),
                                             TotalRegistres = row.Field<long>("TotalRegistres"),
                                             Actiu = row.Field<long>("Actiu"),
                                         }).ToList();
                    }
                    scope.Commit();
                }

                conn.Close();
            }
            return listRegistres;
        }

        /// <summary>
        /// Lists the closed entries behind one row of GetMainRegistres, newest first, using the
        /// same agrupacioId numbers and the static usuari for user and group. DataDia must be in
        /// the DD-MM-YYYY form that GetMainRegistres returns, because it is compared with the
        /// DataDia alias built by strftime. Returns null when nothing matches.
        /// </summary>
        public List<Registres> GetDetallRegistres(string ContacteId, string ProjecteId, string DataDia, long agrupacioId = 0, bool veureInactius = false, long Codi = 0)
        {
            List<Registres> listRegistres = null;
            int actiu = 0;
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                // Applies the same Actiu != actiu filter as GetMainRegistres, but mode 4 does not
                // reset it here.
                actiu = veureInactius ? 9999 : 0;
                string whereCommand = "reg.ContacteId = '" + Esc(ContacteId) + "' AND reg.ProjecteId = '" + Esc(ProjecteId) + "' AND DataDia = '" + Esc(DataDia) + "'";
                string orderCommand = "reg.DataInici DESC ";
                switch (agrupacioId)
                {
                    case 1:
                        whereCommand = "reg.ContacteId = '" + Esc(ContacteId) + "'  AND DataDia = '" + Esc(DataDia) + "'";
                        break;
                    case 2:
                        whereCommand = "reg.ProjecteId = '" + Esc(ProjecteId) + "' AND DataDia = '" + Esc(DataDia) + "'";
                        break;
                    case 3:
                        // Single entries: the row's own entry.
                        whereCommand = "reg.Codi = " + Codi;
                        break;
                    case 4:
                        whereCommand = " DataDia = '" + Esc(DataDia) + "'";
                        if (actiu == 9999)
                        {
                            // When inactive rows are shown in mode 4, rows sort by day, newest
                            // first, then by ascending Actiu, so rows with Actiu 0 come before
                            // active ones on the same day.
                            orderCommand = "DATE(reg.DataInici) DESC, reg.Actiu";
                        }
                        break;
                }
                cmd.Connection = conn;
                conn.Open();
                SQLiteHelper sh = new SQLiteHelper(cmd);
                // TotalTasca here is a single entry's TempsTotal converted to seconds and back,
                // which puts it in HH:MM:SS form.
                string command = "SELECT reg.Codi, reg.ContacteId, reg.ProjecteId, reg.Descripcio, reg.DataInici, reg.DataFinal, strftime('%d-%m-%Y', reg.DataInici) AS DataDia, reg.Updated_at , time(strftime('%s', reg.TempsTotal) - strftime('%s', '00:00:00'), 'unixepoch') AS TotalTasca , Projecte.Nom AS NomProjecte, Contacte.Nom AS NomContacte, reg.Actiu FROM prjRegistres AS reg LEFT JOIN mesContactes AS Contacte ON Contacte.ClientId = reg.ContacteId LEFT JOIN prjProjectes AS Projecte ON Projecte.ProjecteId = reg.ProjecteId WHERE " + whereCommand + " AND reg.Actiu != " + actiu + " AND DataFinal IS NOT NULL AND UsuariId = " + usuari.Codi + " AND reg.EmpresaId = " + usuari.GrupId + " ORDER BY " + orderCommand + "";
                DataTable dt = sh.Select(command);

                if (dt != null && dt.Rows.Count > 0)
                {
                    listRegistres = (from row in dt.AsEnumerable()
                                     select new Registres
                                     {
                                         Codi = row.Field<long>("Codi"),
                                         Descripcio = row.Field<string>("Descripcio"),
                                         ProjecteId = row.Field<string>("ProjecteId"),
                                         ContacteId = row.Field<string>("ContacteId"),
                                         NomContacte = row.Field<string>("NomContacte"),
                                         NomProjecte = row.Field<string>("NomProjecte"),
                                         DataInici = row.Field<DateTime?>("DataInici"),
                                         DataFinal = row.Field<DateTime?>("DataFinal"),
                                         TotalTasca = row.Field<string>("TotalTasca"),
                                         Actiu = Convert.ToBoolean(row.Field<long>("Actiu")),
                                     }).ToList();
                }
                conn.Close();
            }
            return listRegistres;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. A null value stays null and concatenates as empty text.
        /// </summary>
        private static string Esc(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
