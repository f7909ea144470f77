/*
 * Reads and writes contact rows in a local SQLite database, mainly the mesContactes table, and
 * links contacts to rows of prjRegistres. Each public method forwards to a private worker. The
 * worker opens a fresh connection from the configured connection string and builds the SQL text,
 * quoting text values through EscapaText and numeric filters through NumeroSql. It runs the SQL
 * through SQLiteHelper and maps DataTable rows onto Contacte objects. Nothing is kept between
 * calls, so the methods can be called in any order. New contacts get a Codi counted on from the
 * highest existing one, and deleting only clears the Actiu flag after checking that no active
 * project or registre still uses the contact.
 */
using System;
using System.Collections.Generic;
using Dapper;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Forms;
using EvdaLio.Models;
using System.Data.SQLite;
using System.Data;

namespace EvdaLio.LocalMethods
{
    /// <summary>
    /// Holds no fields. Every method opens and closes its own connection, so separate calls never
    /// share a connection or a transaction.
    /// </summary>
    public class ContactesDbLocal
    {
        /// <summary>
        /// Returns the first row with this ClientId in any company, or null when none exists.
        /// </summary>
        public Contacte GetContacte(string clientId)
        {
            return fGetContacte(clientId);
        }
        /// <summary>
        /// Runs synchronously inside fGetContactes. Actiu is only applied when TipusOrigen is
        /// non-empty; its default "-1" then becomes the filter Actiu = -1.
        /// </summary>
        public async Task<List<Contacte>> GetContactesLocal(long GrupId, string Nom = "", string TipusOrigen = "", string Actiu = "-1")
        {
            return fGetContactes(GrupId, Nom, TipusOrigen,Actiu);
        }
        /// <summary>
        /// Feeds a two-column table, Nom and ID (the ClientId), for name lookups; see
        /// fGetContactesDataTable for the three query shapes.
        /// </summary>
        public DataTable GetContactesDataTable(string Nom = "", string TipusOrigen = "")
        {
            return fGetContactesDataTable(Nom, TipusOrigen);
        }
        /// <summary>
        /// ContacteId is the currently selected contact's ClientId, which is always pinned to the
        /// top of the result.
        /// </summary>
        public DataTable GetContactesMesUtilitzatsDataTable(int UsuariId, int EmpresaId, string ContacteId, string ValorCerca = "")
        {
            return fGetContactesPrioritatDataTable(UsuariId, EmpresaId, ContacteId,ValorCerca);
        }
        public Contacte GetContactePerId(int EmpresaId, string ContacteId)
        {
            // Trimming lets a padded id such as " abc " still match; a null ContacteId throws
            // NullReferenceException here.
            ContacteId = ContacteId.Trim();
            return fGetContactePerId(EmpresaId, ContacteId);
        }
        /// <summary>
        /// Resolves to the ClientId of the contact that was found or inserted.
        /// </summary>
        public async Task<string> InserirContacte(string Nom, int EmpresaId, string Alias = "", string ClientId = "")
        {
            return await fInserirContacte(Nom, Alias, EmpresaId, ClientId);
        }
        /// <summary>
        /// Resolves to the edited contact's ClientId, or "0" when no row matched.
        /// </summary>
        public async Task<string> EditarContacte(string Nom, int EmpresaId, string Alias = "", string IdContacte = "")
        {
            return await fEditarContacte(Nom, Alias, EmpresaId, IdContacte);
        }
        /// <summary>
        /// Resolves to "" on success or to "Error! " followed by the exception message.
        /// </summary>
        public async Task<string> SetContacteDetall(int Codi, string ContacteId)
        {
            return await fWriteContacteDetall(Codi, ContacteId);
        }
        /// <summary>
        /// Codi is used as a ClientId, not as a numeric Codi; returns "OK", "error" or "Error! "
        /// plus a message.
        /// </summary>
        public string DeleteContacte(string Codi)
        {
            return fDeleteContacte(Codi);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. d'Or
        /// becomes d''Or. A null input stays null, and concatenating null into the SQL adds
        /// nothing.
        /// </summary>
        private static string EscapaText(string valor)
        {
            return valor?.Replace("'", "''");
        }
        /// <summary>
        /// long.TryParse accepts an optional sign and surrounding whitespace, so "2" gives "2", "
        /// 7" gives "7" and "-1" gives "-1". Empty or non-numeric text gives the literal NULL, and
        /// an "= NULL" comparison in SQLite matches no rows.
        /// </summary>
        private static string NumeroSql(string valor)
        {
            long numero;
            return long.TryParse(valor, out numero) ? numero.ToString() : "NULL";
        }

        /// <summary>
        /// Has no EmpresaId filter and no ORDER BY, so when several rows share a ClientId, First
        /// takes whichever row SQLite returns first.
        /// </summary>
        private Contacte fGetContacte(string clientId)
        {
            Contacte contacte = null;
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    var sh = new SQLiteHelper(cmd);
                    var dataTable = sh.Select("SELECT * FROM mesContactes WHERE ClientId = '" + EscapaText(clientId) + "';");
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        // Field<long>("Codi") throws if Codi is NULL in the row; the string fields
                        // accept NULL and map it to null.
                        contacte = (from DataRow row in dataTable.AsEnumerable()
                                select new Contacte
                                {
                                    Codi = row.Field<long>("Codi"),
                                    idClient = row.Field<string>("ClientId"),
                                    Nom = row.Field<string>("Nom"),
                                    Direccio = row.Field<string>("Direccio"),
                                    NIF = row.Field<string>("NIF"),
                                    Email = row.Field<string>("Email"),
                                    OrigenDades = row.Field<string>("OrigenDades")
                                }).ToList().First();
                    }
                    conn.Close();
                }
            }
            return contacte;
        }
        /// <summary>
        /// Chooses one of three queries, each later one replacing the earlier. Nom only applies
        /// when OrigenDades is empty, and Actiu only applies when OrigenDades is given. GrupId is
        /// compared with the EmpresaId column.
        /// </summary>
        private List<Contacte> fGetContactes(long GrupId, string Nom, string OrigenDades, string Actiu)
        {
            List<Contacte> contactes = new List<Contacte>();
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    using (var transaction = conn.BeginTransaction())
                    {
                        var sh = new SQLiteHelper(cmd);
                        string strSelect = "SELECT * FROM mesContactes WHERE EmpresaId = " + GrupId + " ORDER BY Nom;";
                        if (Nom != "")
                        {
                            // LIKE is used with no added wildcards, so a plain name behaves as a
                            // whole-name match that ignores ASCII case. A caller wanting a partial
                            // match must pass its own %, e.g. "ac%".
                            strSelect = "SELECT * FROM mesContactes WHERE EmpresaId = " + GrupId + " AND Nom LIKE '" + EscapaText(Nom) + "' ORDER BY Nom;";
                        }
                        if(OrigenDades!="")
                        {
                            strSelect = "SELECT * FROM mesContactes " +
                                         " WHERE EmpresaId = " + GrupId + 
                                         " AND OrigenDades = " + NumeroSql(OrigenDades) + 
                                         " AND Actiu = " + NumeroSql(Actiu) +
                                      " ORDER BY Nom;";
                        }
                        var dataTable = sh.Select(strSelect);
                        // With no rows the method returns the empty list created above, never
                        // null.
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            contactes = (from DataRow row in dataTable.AsEnumerable()
                                         select new Contacte
                                         {
                                             Codi = row.Field<long>("Codi"),
                                             GrupId = row.Field<long>("EmpresaId"),
                                             idClient = row.Field<string>("ClientId"),
                                             Nom = row.Field<string>("Nom"),
                                             Direccio = row.Field<string>("Direccio"),
                                             NIF = row.Field<string>("NIF"),
                                             Email = row.Field<string>("Email"),
                                             OrigenDades = row.Field<string>("OrigenDades")
                                         }).ToList();
                        }
                        transaction.Commit();
                    }
                    conn.Close();
                }
            }
            return contactes;
        }
        /// <summary>
        /// Applies the first rule that fits. A non-empty Nom runs a substring search over Nom,
        /// Alias, ClientId and NIF, limited to 100 rows. An empty Nom and empty TipusOrigen returns
        /// the first 100 rows by name. Otherwise it filters by OrigenDades with no limit. None of
        /// the branches filters by company or by Actiu.
        /// </summary>
        private DataTable fGetContactesDataTable(string Nom, string TipusOrigen)
        {
            DataTable dataTable = null;
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    using (var transaction = conn.BeginTransaction())
                    {
                        var sh = new SQLiteHelper(cmd);
                        if(Nom != "")
                        {
                            // Escaped once and reused in all four LIKE patterns; e.g. "ac" becomes
                            // '%ac%' and matches "Acme" through Nom.
                            string nomSql = EscapaText(Nom);
                            dataTable = sh.Select("SELECT Nom, ClientId AS ID " +
                                              "FROM mesContactes " +
                                              "WHERE Nom LIKE '%" + nomSql + "%' " +
                                              "OR Alias LIKE '%" + nomSql + "%' " +
                                              "OR ClientId LIKE '%" + nomSql + "%' " +
                                              "OR NIF LIKE '%" + nomSql + "%' " +
                                              "ORDER BY Nom LIMIT 100;");
                        }
                        else if (TipusOrigen == ""){
                            dataTable = sh.Select("SELECT Nom, ClientId AS ID FROM mesContactes ORDER BY Nom LIMIT 100;");
                        }
                        else
                        {
                            dataTable = sh.Select("SELECT Nom, ClientId AS ID FROM mesContactes WHERE OrigenDades = " + NumeroSql(TipusOrigen) + " ORDER BY Nom;");
                        }
                        
                        transaction.Commit();
                    }
                    conn.Close();
                }
            }
            return dataTable;
        }
        /// <summary>
        /// Unions three row sets and tags each with an Ordre value. Ordre 1 is the company's active
        /// contacts. Ordre 2 is at most ten contacts this user used most in the last 30 days. Ordre
        /// 3 is the currently selected contact. Sorting by Ordre DESC puts the selected contact
        /// first, then the frequent ones, then the rest by name, capped at 200 rows.
        /// </summary>
        private DataTable fGetContactesPrioritatDataTable(int UsuariId, int EmpresaId, string ContacteId, string ValorCerca)
        {
            DataTable dataTable = null;
            // Escaped once because both query branches embed it in the part-3 literal.
            string contacteIdSql = EscapaText(ContacteId);
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    using (var transaction = conn.BeginTransaction())
                    {
                        var sh = new SQLiteHelper(cmd);
                        // The search text narrows parts 1 and 2 only. Part 3 never filters on it,
                        // so the selected contact stays in the list whatever the user types.
                        if(ValorCerca != "")
                        {
                            string cercaSql = EscapaText(ValorCerca);
                            // UNION removes only identical rows, and each part has a different
                            // Ordre, so a contact found by several parts appears once per part.
                            // The inner query counts prjRegistres rows per ContacteId and joins
                            // them to contacts by ClientId. Its C.Nom IS NOT NULL test drops
                            // registres whose contact was not found. It keeps registres whose
                            // DataInici lies between datetime('now','-30 days'), which is UTC, and
                            // local time now. It then takes the ten ContacteIds with the highest
                            // counts.
                            dataTable = sh.Select(
                                                "SELECT Nom, Alias, ClientId AS ID, 1 AS 'Ordre', Bloquejat, OrigenDades " +
                                                  "FROM mesContactes " +
                                                  "WHERE (Nom LIKE '%" + cercaSql + "%' OR Alias LIKE '%" + cercaSql + "%' OR ClientId LIKE '%" + cercaSql + "%' OR NIF LIKE '%" + cercaSql + "%')" +
                                                  " AND EmpresaId = " + EmpresaId + " AND mesContactes.Actiu = 1 " +
                                              " UNION " +
                                                "SELECT Nom, Alias, ClientId AS ID, 2 AS 'Ordre', Bloquejat, OrigenDades " +
                                                  "FROM ( " +
                                                    "SELECT C.Codi, count(*) as totalUtilitzats, C.ClientId, C.Nom, C.Alias, Bloquejat, C.OrigenDades " +
                                                    " FROM prjRegistres as R" +
                                                    " LEFT JOIN mesContactes AS C ON C.ClientId = R.ContacteId " +
                                                    " LEFT JOIN prjProjectes AS P ON P.ProjecteId = R.ProjecteId " +
                                                    " WHERE R.contacteId != 0 " +
                                                    " AND C.Nom IS NOT NULL" +
                                                    " AND DataInici BETWEEN datetime('now', '-30 days') AND datetime('now', 'localtime') " +
                                                    " AND UsuariId = " + UsuariId + 
                                                    " AND C.EmpresaId = " + EmpresaId + 
                                                    " AND R.Actiu != 0 " +
                                                    " AND C.Actiu = 1 " +
                                                    " AND (C.Nom LIKE '%" + cercaSql + "%' OR Alias LIKE '%" + cercaSql + "%' OR ClientId LIKE '%" + cercaSql + "%' OR NIF LIKE '%" + cercaSql + "%' OR ClientId LIKE '%" + cercaSql + "%')" +
                                                    " GROUP BY R.ContacteId ORDER BY totalUtilitzats DESC LIMIT 10 " +
                                                  ") AS mesutilitzats" +
                                              " UNION" +
                                                " SELECT Nom, Alias, ClientId AS ID, 3 AS 'Ordre', Bloquejat, OrigenDades" +
                                                  " FROM mesContactes "  +
                                                  " WHERE ClientId = '" + contacteIdSql + "'"  +
                                                  " AND mesContactes.Actiu = 1" +
                                              " ORDER BY Ordre DESC, Nom LIMIT 200");
                        }
                        else
                        {
                            // Same three parts as the search branch, without the text filter, so
                            // part 1 lists every active contact of the company.
                            dataTable = sh.Select(
                                                "SELECT Nom, Alias, ClientId AS ID, 1 AS 'Ordre', Bloquejat, OrigenDades " +
                                                  "FROM mesContactes " +
                                                  "WHERE EmpresaId = " + EmpresaId + " AND mesContactes.Actiu = 1 " +
                                              " UNION " +
                                                "SELECT Nom, Alias, ClientId AS ID, 2 AS 'Ordre', Bloquejat, OrigenDades " +
                                                  "FROM ( " +
                                                    "SELECT C.Codi, count(*) as totalUtilitzats, C.ClientId, C.Nom, C.Alias, Bloquejat, C.OrigenDades" +
                                                    " FROM prjRegistres as R"  +
                                                    " LEFT JOIN mesContactes AS C ON C.ClientId = R.ContacteId " +
                                                    " LEFT JOIN prjProjectes AS P ON P.ProjecteId = R.ProjecteId " +
                                                    " WHERE R.contacteId != 0 " +
                                                    " AND C.Nom IS NOT NULL" +
                                                    " AND DataInici BETWEEN datetime('now', '-30 days') AND datetime('now', 'localtime') " +
                                                    " AND UsuariId = " + UsuariId + 
                                                    " AND C.EmpresaId = " + EmpresaId + 
                                                    " AND R.Actiu != 0" +
                                                    " AND C.Actiu = 1" +
                                                " GROUP BY R.ContacteId ORDER BY totalUtilitzats DESC " +
                                                " LIMIT 10 " +
                                                ") AS mesutilitzats" +
                                              " UNION" +
                                                " SELECT Nom, Alias, ClientId AS ID, 3 AS 'Ordre', Bloquejat, OrigenDades" +
                                                  " FROM mesContactes"  +
                                                  " WHERE ClientId = '" + contacteIdSql + "'" +
                                                  " AND mesContactes.Actiu = 1" +
                                              " ORDER BY Ordre DESC, Nom LIMIT 200");
                        }

                        transaction.Commit();
                    }
                    conn.Close();
                }
            }
            return dataTable;
        }
        /// <summary>
        /// Picks the newest row, the highest Codi, for this ClientId within the company. When
        /// nothing matches it returns the empty Contacte created here rather than null, unlike
        /// fGetContacte.
        /// </summary>
        private Contacte fGetContactePerId(int EmpresaId, string ClientId)
        {
            Contacte contacte = new Contacte();
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    var sh = new SQLiteHelper(cmd);
                    var dataTable = sh.Select("SELECT * FROM mesContactes WHERE ClientId = '" + EscapaText(ClientId) + "' AND EmpresaId = " + EmpresaId + " ORDER BY Codi DESC LIMIT 1;");
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        contacte = (from DataRow row in dataTable.AsEnumerable()
                                select new Contacte
                                {
                                    Codi = row.Field<long>("Codi"),
                                    GrupId = row.Field<long>("EmpresaId"),
                                    idClient = row.Field<string>("ClientId"),
                                    Nom = row.Field<string>("Nom"),
                                    Direccio = row.Field<string>("Direccio"),
                                    NIF = row.Field<string>("NIF"),
                                    Email = row.Field<string>("Email"),
                                    OrigenDades = row.Field<string>("OrigenDades")
                                }).ToList().First();
                    }
                    conn.Close();
                }
            }
            return contacte;
        }
        /// <summary>
        /// Reads the highest Codi among rows with the given OrigenDades. When there are none it
        /// returns the Codi of the unfilled Contacte, and GenerarCodiNou compares the result with 0
        /// to detect that case.
        /// </summary>
        private long SelectUltimId(int OrigenDades)
        {
            Contacte contacte = new Contacte();
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    var sh = new SQLiteHelper(cmd);
                    var dataTable = sh.Select("SELECT * FROM mesContactes WHERE OrigenDades = " + OrigenDades + " ORDER BY Codi DESC LIMIT 1;");
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        contacte = (from DataRow row in dataTable.AsEnumerable()
                                    select new Contacte
                                    {
                                        Codi = row.Field<long>("Codi")

                                    }).ToList().First();
                    }
                    conn.Close();
                }
            }

            return contacte.Codi;
        }
        /// <summary>
        /// Codi is stored from the text built by GenerarCodiNou. OrigenDades is fixed at 1, the
        /// value SelectUltimId(1) reads, so the next insert counts on from this row's Codi.
        /// </summary>
        private async Task InserirObjecteContacte(SQLiteHelper sh, string Nom, int EmpresaId, string Alias, string CodiContacteModif, string idClient)
        {
            var fields = new Dictionary<string, object>();
            fields.Add("Nom", Nom);
            fields.Add("EmpresaId", EmpresaId);
            fields.Add("Alias", Alias);
            fields.Add("Codi", CodiContacteModif);
            fields.Add("ClientId", idClient);
            fields.Add("OrigenDades", 1);

            await sh.Insert("mesContactes", fields);
        }
        /// <summary>
        /// Worked cases: a last origin-1 Codi of 1041 gives "1042". With no origin-1 rows and a
        /// last origin-0 Codi of 57, it gives 57 * 1000. With no rows of either origin it gives
        /// "1000".
        /// </summary>
        private async Task<string> GenerarCodiNou(long ultimIdManual)
        {
            //A partir de l'últim Codi inserit manualment + 1; si és 0, a partir de l'últim Codi d'origen 0 * 1000
            string CodiContacteModif = "0";
            if (ultimIdManual != 0)
            {
                CodiContacteModif = ((ultimIdManual + 1) + "");
            }
            else
            {
                var ultimCodi = SelectUltimId(0);
                if (ultimCodi != 0)
                {
                    CodiContacteModif = ((ultimCodi * 1000) + " ");
                }
                else
                {
                    CodiContacteModif = "1000";
                }
            }
            return CodiContacteModif;
        }

        /// <summary>
        /// Has two paths. With no ClientId it looks the name up in the company: a match is
        /// reactivated and its ClientId returned, otherwise a new GUID row is inserted. With a
        /// ClientId it searches every company by that id and inserts only when the id is absent. An
        /// existing row is left unchanged, and the given id is returned either way.
        /// </summary>
        private async Task<string> fInserirContacte(string Nom, string Alias, int EmpresaId, string ClientId)
        {
            string CodiContacteModif = "0";
            string idClient = "0";
            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                    var sh = new SQLiteHelper(cmd);
                    Contacte contacte = null;
                    //Comprovació si existeix
                    string strSelect = "";
                    // Only the empty string takes the name path; a null ClientId goes to the id
                    // path below.
                    if (ClientId == "")
                    {//Comprovem que el nom no existeixi, així n'assegurem la unicitat.

                        // NOCASE compares the whole name ignoring ASCII case, so "ACME" finds
                        // "Acme". This keeps one row per name in a company.
                        strSelect = "SELECT * FROM mesContactes WHERE Nom = '" + EscapaText(Nom) + "' COLLATE NOCASE AND EmpresaId = " + EmpresaId + ";";
                        var dataTable = sh.Select(strSelect);
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            contacte = (from DataRow row in dataTable.AsEnumerable()
                                        select new Contacte
                                        {
                                            Codi = row.Field<long>("Codi"),
                                            idClient = row.Field<string>("ClientId"),
                                            Nom = row.Field<string>("Nom")
                                        }).ToList().First();
                        }
                        if (contacte == null)
                        {
                            //A partir de l'últim Codi inserit manualment
                            var idInsertat = SelectUltimId(1);
                            // SelectUltimId opens a second connection of its own while this one is
                            // still open.
                            CodiContacteModif = await GenerarCodiNou(idInsertat);

                            //Inserim client
                            idClient = Guid.NewGuid().ToString();

                            await InserirObjecteContacte(sh, Nom, EmpresaId, Alias, CodiContacteModif, idClient);
                        }
                        else
                        {//si ja existeix, omplim la variable del idClient
                            idClient = contacte.idClient;
                            // Reactivates a contact that was soft-deleted and stores the caller's
                            // spelling. For example, re-adding "ACME" over an inactive "Acme" row
                            // sets Actiu = 1 and Nom = "ACME", and no new row is inserted.
                            sh.Execute("UPDATE mesContactes SET Actiu = 1, Nom = '" + EscapaText(Nom) + "' WHERE Codi = " + contacte.Codi);
                        }
                        
                    }
                    else
                    {
                        // The given id is returned even when a row with it already exists and
                        // nothing is written.
                        idClient = ClientId;
                        strSelect = "SELECT * FROM mesContactes WHERE ClientId = '" + EscapaText(ClientId) + "';";
                        var dataTable = sh.Select(strSelect);
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            contacte = (from DataRow row in dataTable.AsEnumerable()
                                        select new Contacte
                                        {
                                            Codi = row.Field<long>("Codi"),
                                            idClient = row.Field<string>("ClientId")
                                        }).ToList().First();
                        }
                        if (contacte == null)
                        {
                            //A partir de l'últim Codi inserit manualment
                            long idInsertat = SelectUltimId(1);
                            CodiContacteModif = await GenerarCodiNou(idInsertat);

                            await InserirObjecteContacte(sh, Nom, EmpresaId, Alias, CodiContacteModif, ClientId);
                        }
                    }
                    conn.Close();
                }
            }
            return idClient;
        }
        /// <summary>
        /// Only Nom is written; the row to change is found by ClientId and company. When no row
        /// matches, nothing is updated and "0" is returned.
        /// </summary>
        private async Task<string> fEditarContacte(string Nom, string Alias, int EmpresaId, string IdContacte)
        {
            string idContacteModif = "0";

            using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();
                        var sh = new SQLiteHelper(cmd);
                        Contacte contacte = null;
                        // LIKE with no wildcards acts as an ASCII case-insensitive equality here,
                        // but any % or _ inside IdContacte would act as a wildcard.
                        string strSelect = "SELECT * FROM mesContactes WHERE ClientId LIKE '" + EscapaText(IdContacte) + "' " +
                                       "AND EmpresaId = " + EmpresaId + ";";
                        var dataTable = sh.Select(strSelect);
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            contacte = (from DataRow row in dataTable.AsEnumerable()
                                        select new Contacte
                                        {
                                            Codi = row.Field<long>("Codi"),
                                            idClient = row.Field<string>("ClientId"),
                                            Nom = row.Field<string>("Nom")
                                        }).ToList().First();
                        }
                        if (contacte != null)
                        {
                            // The stored ClientId, not the caller's text, is returned and used as
                            // the update key, so a match that differs only in case still updates
                            // the stored id.
                            idContacteModif = contacte.idClient;
                            var fields = new Dictionary<string, object>();
                            fields.Add("Nom", Nom);
                            var where = new Dictionary<string, object>();
                            where.Add("ClientId", contacte.idClient);

                            await sh.Update("mesContactes", fields, where);
                        }
                    conn.Close();
                }
            }
            return idContacteModif;
        }
        /// <summary>
        /// Points the prjRegistres row whose Codi matches at ContacteId and sets Modificat = 1 on
        /// it. Any exception is caught and returned as text instead of being thrown.
        /// </summary>
        private async Task<string> fWriteContacteDetall(int Codi, string ContacteId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();
                        using (var transaction = conn.BeginTransaction())
                        {
                            var sh = new SQLiteHelper(cmd);
                            var fields = new Dictionary<string, object>();
                            var where = new Dictionary<string, object>();

                            where.Add("Codi", Codi);
                            fields.Add("ContacteId", ContacteId);
                            fields.Add("Modificat", 1);

                            await sh.Update("prjRegistres", fields, where);
                            transaction.Commit();
                        }
                        conn.Close();
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return "Error! " + ex.Message;
            }
        }
        /// <summary>
        /// Soft-deletes a contact. It returns "OK" only after setting Actiu = 0. It returns "error"
        /// when an active project or registre still references the id, or when the id is empty, and
        /// "Error! " plus the message when an exception is thrown.
        /// </summary>
        private string fDeleteContacte(string ContacteId)
        {
            string resultat = "error";
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();
                        var sh = new SQLiteHelper(cmd);
                        string contacteIdSql = EscapaText(ContacteId);
                        //Comprovació que no hagi estat usat en els projectes.
                        Projecte prj = null;
                        // Only whether a row exists matters; the mapped Projecte serves as a
                        // not-null flag, and its Codi is never read.
                        var dataTable = sh.Select("SELECT * FROM prjProjectes WHERE ContacteId LIKE '" + contacteIdSql + "' AND Actiu = 1;");
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            prj = (from DataRow row in dataTable.AsEnumerable()
                                        select new Projecte
                                        {
                                            Codi = row.Field<long>("Codi")
                                        }).ToList().First();
                        }

                        //Comprovació que no hagi estat usat en registres.
                        Contacte contacte = null;
                        // Same existence check against active registres; the Contacte built from
                        // the registre row is again just a flag.
                        var dataTableReg = sh.Select("SELECT * FROM prjRegistres WHERE ContacteId LIKE '" + contacteIdSql + "' AND Actiu = 1;");
                        if (dataTableReg != null && dataTableReg.Rows.Count > 0)
                        {
                            contacte = (from DataRow row in dataTableReg.AsEnumerable()
                                        select new Contacte
                                        {
                                            Codi = row.Field<long>("Codi")
                                        }).ToList().First();
                        }

                        // The empty-id check keeps a blank argument from running UPDATE ... WHERE
                        // ClientId = '', which would deactivate every row whose ClientId is empty.
                        if(prj == null && contacte == null && ContacteId != "")
                        {
                            sh.Execute("UPDATE mesContactes SET Actiu = 0 WHERE ClientId = '" + contacteIdSql + @"'");
                            resultat = "OK";
                        }

                        conn.Close();
                    }
                }
                return resultat;
            }
            catch (Exception ex)
            {
                return "Error! " + ex.Message;
            }
        }
    }
}
