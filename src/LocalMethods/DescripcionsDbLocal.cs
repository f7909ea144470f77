/*
 * Maintains the local prjDescripcions list of reusable description texts, each tied to a group
 * through EmpresaId. Each public method hands straight to a private f-method. Lookups either list
 * a group's rows or return up to 100 active matches as a DataTable. fInserirDescripcio reuses a
 * row found by text or by DescripcioId; otherwise it adds one, taking a new Codi from
 * GenerarCodiNou, which reads SelectUltimId. Deleting only sets Actiu to 0, and a row reused by
 * text is set back to 1.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Threading.Tasks;
using EvdaLio.Models;
using EvdaLio.PreLogin;

namespace EvdaLio.LocalMethods
{
    public class DescripcionsDbLocal
    {
        // GET ELS DATOS LOCALES DE LAS DESCRIPCIO
        public async Task<List<RegDescripcions>> GetDescripcionsLocal(long GrupId, string OrigenDades = "", string Actiu = "-1")
        {
            return fGetDescripcions(GrupId, OrigenDades, Actiu);
        }

        // OBTE EL DATATABLE PER MOSTRAR EN EL FORM DESCRIPCIONLOCALTABLE
        public DataTable GetDescripcionsDataTable(int GrupId, string Nom = "")
        {
            return fGetDescripcionsDatatable(GrupId, Nom);
        }

        // INSERTAR DESCRIPCIO LOCAL TANT PER EL FORM CON LA TASCA
        public async Task<string> InserirDescripcioLocal(long GrupId, string Descripcio, string DescripcioId = "")
        {
            return await fInserirDescripcio(GrupId, Descripcio, DescripcioId);
        }

        private List<RegDescripcions> fGetDescripcions(long GrupId, string OrigenDades, string Actiu)
        {
            // Starting with an empty list means that when no rows are found the result is an empty
            // list rather than null.
            List<RegDescripcions> descripcionsList = new List<RegDescripcions>();

            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();
                using (var scope = conn.BeginTransaction())
                {
                    SQLiteHelper sh = new SQLiteHelper(cmd);
                    // Without OrigenDades, every row of the group is listed regardless of origin
                    // or Actiu, and the Actiu argument is ignored.
                    string command = "SELECT * FROM prjDescripcions WHERE EmpresaId = " + GrupId + " ORDER BY Descripcio;";
                    if (OrigenDades != "")
                    {
                        // With OrigenDades, both OrigenDades and Actiu must match. A value Num
                        // cannot parse becomes NULL, and a comparison with NULL matches nothing.
                        // For example, OrigenDades "1" with the default Actiu "-1" returns only
                        // rows whose Actiu is -1.
                        command = "SELECT * FROM prjDescripcions "
                            + " WHERE EmpresaId = " + GrupId + " "
                            + " AND OrigenDades = " + Num(OrigenDades) + " "
                            + " AND Actiu = " + Num(Actiu) + " "
                            + "ORDER BY Descripcio;";
                    }
                    DataTable dt = sh.Select(command);

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        descripcionsList = (from row in dt.AsEnumerable()
                                            select new RegDescripcions
                                            {
                                                GrupId = row.Field<long>("EmpresaId"),
                                                DescripcioId = row.Field<string>("DescripcioId"),
                                                Descripcio = row.Field<string>("Descripcio"),
                                                OrigenDades = row.Field<string>("OrigenDades"),
                                                Actiu = row.Field<long>("Actiu")
                                            }).ToList();
                    }
                    scope.Commit();
                }

                conn.Close();
            }
            return descripcionsList;
        }

        /// <summary>
        /// Returns at most 100 active rows of the group, sorted by text, holding only Descripcio
        /// and DescripcioId. An empty Nom applies no text filter; otherwise Nom may appear anywhere
        /// in the text, and SQLite's LIKE ignores ASCII letter case.
        /// </summary>
        private DataTable fGetDescripcionsDatatable(long GrupId, string Nom)
        {
            DataTable dt = null;

            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();

                SQLiteHelper sh = new SQLiteHelper(cmd);

                string whereNom = "";
                string whereEmpresaId = "";
                string wActiu = "";

                if (Nom != "")
                {
                    whereNom = " AND Descripcio LIKE '%" + Esc(Nom) + "%'";
                }
                whereEmpresaId = " AND EmpresaId = '" + GrupId + "'";
                wActiu = " AND Actiu = 1 ";

                string command = string.Format("SELECT Descripcio, DescripcioId "
                    + " FROM prjDescripcions "
                    + " WHERE 1=1 {0} {1} {2} "
                    + " ORDER BY Descripcio "
                    + " LIMIT 100", whereEmpresaId, wActiu, whereNom);

                dt = sh.Select(command);

                conn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Returns the DescripcioId in use, not the Codi. Without an id, the text is matched
        /// exactly, ignoring case, among the group's manual rows (OrigenDades 1). A match is
        /// reactivated and its id returned; otherwise a row with a new GUID is added. With an id,
        /// the row is looked up by id in any group, and if none exists a row with that id is added
        /// and the id returned.
        /// </summary>
        private async Task<string> fInserirDescripcio(long GrupId, string Descripcio, string DescripcioId)
        {
            string resultat = "0";
            string idDescripcio = "0";
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();

                SQLiteHelper sh = new SQLiteHelper(cmd);
                RegDescripcions des = null;
                string command = "";
                if (DescripcioId == "")
                {
                    command = "SELECT * "
                        + "FROM prjDescripcions "
                        + "WHERE Descripcio = '" + Esc(Descripcio) + "' COLLATE NOCASE "
                        + "AND EmpresaId = " + GrupId + " AND OrigenDades = 1;";
                    DataTable dt = sh.Select(command);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        des = (from row in dt.AsEnumerable()
                               select new RegDescripcions
                               {
                                   DescripcioId = row.Field<string>("DescripcioId"),
                                   Codi = row.Field<long>("Codi"),
                               }).ToList().First();
                    }
                    if (des == null) //insertem la novetat a la taula de la BBDDlocal
                    {
                        // SelectUltimId(1) returns the highest Codi among all OrigenDades 1 rows,
                        // across every group.
                        long ultimIdManual = SelectUltimId(1);

                        resultat = await GenerarCodiNou(ultimIdManual);
                        idDescripcio = Guid.NewGuid().ToString();

                        await InserirObjecteDescripcio(sh, resultat, idDescripcio, Descripcio, GrupId);
                    }
                    else
                    {
                        idDescripcio = des.DescripcioId;
                        // The text is rewritten in case it matched with different letter case.
                        sh.Execute("UPDATE prjDescripcions SET Actiu = 1, Descripcio = '" + Esc(Descripcio) + "' WHERE Codi = " + des.Codi + "");
                    }
                }
                else
                {
                    command = "SELECT * "
                        + "FROM prjDescripcions "
                        + "WHERE DescripcioId LIKE '" + Esc(DescripcioId) + "';";
                    DataTable dt = sh.Select(command);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        des = (from row in dt.AsEnumerable()
                               select new RegDescripcions
                               {
                                   DescripcioId = row.Field<string>("DescripcioId"),
                                   Codi = row.Field<long>("Codi"),
                               }).ToList().First();
                    }
                    // When a row with the given id already exists, nothing is written and
                    // idDescripcio keeps its initial "0", which is what the caller receives.
                    if (des == null)
                    {
                        long ultimIdManual = SelectUltimId(1);

                        resultat = await GenerarCodiNou(ultimIdManual);
                        idDescripcio = DescripcioId;

                        await InserirObjecteDescripcio(sh, resultat, idDescripcio, Descripcio, GrupId);
                    }
                }
                conn.Close();
            }
            return idDescripcio;
        }

        // ELIMINAR DESCRIPCIO DE LA TAULA LOCAL
        public async Task<string> DeleteDescripcio(string descripcioId)
        {
            return await fDeleteDescripcio(descripcioId);
        }

        /// <summary>
        /// Marks every row with that id as inactive and returns "OK" whether or not any row
        /// matched. An empty id changes nothing and returns "error". An exception is returned as
        /// text starting with "Error! " instead of being thrown.
        /// </summary>
        private async Task<string> fDeleteDescripcio(string descripcioId)
        {
            string result = "error";
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    SQLiteHelper sh = new SQLiteHelper(cmd);
                    if (descripcioId != "")
                    {
                        sh.Execute("UPDATE prjDescripcions SET Actiu = 0 WHERE DescripcioId = '" + Esc(descripcioId) + "'");
                        result = "OK";
                    }
                    conn.Close();
                }
                return result;
            }
            catch (Exception ex) {
                return "Error! " + ex.Message;
            }
        }

        /// <summary>
        /// Returns the highest Codi among rows with the given OrigenDades in any group, or 0 when
        /// there are none. The Projecte object serves only to carry the Codi.
        /// </summary>
        private long SelectUltimId(int OrigenDades)
        {
            long ret = 0;
            Projecte p = new Projecte();
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                cmd.Connection = conn;
                conn.Open();


                SQLiteHelper sh = new SQLiteHelper(cmd);

                DataTable dt = sh.Select("SELECT * FROM prjDescripcions WHERE OrigenDades = " + OrigenDades + " ORDER BY Codi DESC LIMIT 1;");
                if (dt != null && dt.Rows.Count > 0)
                {
                    p = (from row in dt.AsEnumerable()
                         select new Projecte
                         {
                             Codi = row.Field<long>("Codi"),
                         }).ToList().First();

                    ret = p.Codi;
                }
                conn.Close();
            }
            return ret;
        }
    
        /// <summary>
        /// The next manual Codi is one above the last manual Codi. Before any manual row exists, it
        /// is the highest OrigenDades 0 Codi times 1000, or 1000 when the table has neither kind.
        /// For example, with no manual rows and 57 as the top OrigenDades 0 Codi, the new Codi is
        /// 57000 and the next one 57001.
        /// </summary>
        private async Task<string> GenerarCodiNou(long ultimIdManual)
        {
            string resultat = "0";
            if (ultimIdManual != 0) {
                resultat = (ultimIdManual + 1).ToString();
            }
            else {
                long ultimCodi = SelectUltimId(0);
                if (ultimCodi != 0)
                {
                    resultat = (ultimCodi * 1000).ToString();
                }
                else
                {
                    resultat = "1000";
                }
            }
            
            return resultat;
        }

        /// <summary>
        /// Every row added here is stored as manual (OrigenDades 1) and active, with the Codi given
        /// as text.
        /// </summary>
        private async Task InserirObjecteDescripcio(SQLiteHelper sh, string CodiDescripcioModif, string idDescripcio, string Descripcio, long GrupId)
        {
            Dictionary<string, object> dicDataDes = new Dictionary<string, object>();

            dicDataDes["Codi"] = CodiDescripcioModif;
            dicDataDes["EmpresaId"] = GrupId;
            dicDataDes["DescripcioId"] = idDescripcio;
            dicDataDes["Descripcio"] = Descripcio;
            dicDataDes["OrigenDades"] = 1;
            dicDataDes["Actiu"] = 1;
            await sh.Insert("prjDescripcions", dicDataDes, false);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. A null value
        /// stays null and concatenates as empty text.
        /// </summary>
        private static string Esc(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the value as plain integer digits or the SQL word NULL; for example, " 12 "
        /// gives "12", while "abc" or null gives "NULL".
        /// </summary>
        private static string Num(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }
    }
}
