/*
 * Reads and updates projects (prjProjectes) and time records (prjRegistres) in a local SQLite
 * database named by Settings.Default.SQLite_Conn. The class keeps no fields, so each method opens
 * and closes its own connection and calls share nothing but the database. Reads are mapped into
 * Projecte objects or returned as a DataTable through SelectParametritzat. Changing a record's
 * start or end time first calls RecalculHores, which reads the stored other end and works out the
 * elapsed time and day count written beside it. New projects get a Codi from SelectUltimId and
 * GenerarCodiNou before InserirObjecteProjecte stores them.
 */
using EvdaLio.Models;
using EvdaLio.Properties;
using Dapper;
using Dapper.Contrib.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvdaLio.LocalMethods
{
    public class ProjectesDbLocal
    {
        /// <summary>
        /// Returns null when no project matches; an empty idProjecte reads the row whose ProjecteId
        /// is '0' instead.
        /// </summary>
        public Projecte GetProjecte(int EmpresaId, string idProjecte)
        {
            return fReadProjecte(EmpresaId, idProjecte);
        }

        /// <summary>
        /// The Actiu filter is applied only when idClient is empty; see fReadProjectes for how the
        /// three filters combine.
        /// </summary>
        public async Task<List<Projecte>> GetProjectesLocal(long GrupId, string idClient, string OrigenDades, string Actiu = "")
        {
            return await fReadProjectes(GrupId, idClient, OrigenDades, Actiu);
        }

        /// <summary>
        /// An idClient of "0" means no client filter, and OrigenDades takes effect only when a
        /// client is given.
        /// </summary>
        public DataTable GetProjectesDataTable(string idClient, int EmpresaId, string IdProjecte, int OrigenDades = 0, string Nom = "")
        {
            return fReadProjectesDataTable(idClient, EmpresaId, IdProjecte, OrigenDades, Nom);
        }

        /// <summary>
        /// Returns "" on success or a message starting with "Error! " when the update throws.
        /// </summary>
        public async Task<string> SetDescripcioDetall(int Codi, string descripcio)
        {
            return await fWriteDescripcioDetall(Codi, descripcio);
        }

        /// <summary>
        /// Unlike the description and project setters, this one does not catch exceptions, so a
        /// start later than the stored end reaches the caller as an exception.
        /// </summary>
        public async Task<string> SetHoraIniciDetall(int Codi, DateTime DataInici)
        {
            return await fWriteHoraIniciDetall(Codi, DataInici);
        }

        /// <summary>
        /// Throws when the new end is earlier than the stored start, with the same handling as
        /// SetHoraIniciDetall.
        /// </summary>
        public async Task<string> SetHoraFinalDetall(int Codi, DateTime DataFinal)
        {
            return await fWriteHoraFinalDetall(Codi, DataFinal);
        }

        public async Task<string> SetProjecteDetall(int Codi, string ProjecteId)
        {
            return await fWriteProjecteDetall(Codi, ProjecteId);
        }

        /// <summary>
        /// The argument is matched against ProjecteId, not the Codi column, despite its name.
        /// </summary>
        public string DeleteProjecte(string Codi)
        {
            return fDeleteProjecte(Codi);
        }

        /// <summary>
        /// Runs a SELECT on a command the caller has already tied to an open connection and returns
        /// every row in a new DataTable.
        /// </summary>
        private DataTable SelectParametritzat(SQLiteCommand cmd, string SQL, Dictionary<string, object> parametres)
        {
            DataTable dt = new DataTable();

            cmd.CommandText = SQL;
            cmd.Parameters.Clear();
            foreach (KeyValuePair<string, object> parametre in parametres)
            {
                // A null value is bound as an empty string, so a missing argument compares against
                // '' rather than SQL NULL.
                cmd.Parameters.AddWithValue(parametre.Key, parametre.Value ?? "");
            }

            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                da.Fill(dt);
            }

            // Parameters are cleared before and after so the same command can run the next
            // statement without stale bindings.
            cmd.Parameters.Clear();
            return dt;
        }

        /// <summary>
        /// Same binding rules as SelectParametritzat, but for statements that return no rows.
        /// </summary>
        private void ExecuteParametritzat(SQLiteCommand cmd, string SQL, Dictionary<string, object> parametres)
        {
            cmd.CommandText = SQL;
            cmd.Parameters.Clear();
            foreach (KeyValuePair<string, object> parametre in parametres)
            {
                cmd.Parameters.AddWithValue(parametre.Key, parametre.Value ?? "");
            }

            cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
        }

        /// <summary>
        /// A partide de la hora d'inici o fi n'obtenim les dades absents a la base de dades.
        /// </summary>
        /// <param name="Codi">Codi del parthe (Milisegons)</param>
        /// <param name="Data">Hora d'inici o hora de fi.</param>
        /// <param name="EsInici">Inidica si la data serà d'inici (true) o de fi (false)</param>
        /// <returns>Una matriu amb dos posicions. [0]-> Total de temps transcurregut. [1] -> Nombre de dies transcurreguts.</returns>
        private string[] RecalculHores(int Codi, DateTime Data, bool EsInici)
        {
            // Both entries stay null when no prjRegistres row has this Codi.
            string[] hores = new string[2];
            TimeSpan temps = new TimeSpan();
            double dies = 0;

            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new(cmd);

                    // Codi is an int, so the concatenated text holds only digits and an optional
                    // sign.
                    DataTable dt = sh.Select("SELECT DataInici, DataFinal FROM prjRegistres WHERE Codi = " + Codi.ToString() + ";");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Codi is expected to match one row; only the first is used.
                        var r = (from DataRow row in dt.AsEnumerable()
                                 select new Registres()
                                 {
                                     DataInici = row.Field<DateTime?>("DataInici"),
                                     DataFinal = row.Field<DateTime?>("DataFinal")
                                 }).ToList().First();

                        if (EsInici == true)
                        {
                            if (r.DataFinal != null)
                            {
                                // Throws when the new start is later than the stored end, which
                                // stops the write in the calling method.
                                ValidarDates(Data, r.DataFinal);
                                DateTime datafinal = r.DataFinal.Value;
                                temps = datafinal.Subtract(Data);

                                // Spans longer than 23:59:59 keep only the time within the last
                                // day. For example, a start of 1 Mar 09:00 and an end of 3 Mar
                                // 17:30 give 08:30:00 here and 2 in the day count.
                                if (TimeSpan.Compare(temps, new TimeSpan(23, 59, 59)) == 1)
                                {
                                    // The whole days are taken off, so a start at 18:00 with an
                                    // end at 09:00 two days later gives 15:00:00 and 1 day.
                                    temps = temps.Subtract(TimeSpan.FromDays(temps.Days));
                                }
                                // The day count comes from the full span, before any clipping, so
                                // it still holds the whole days taken off above.
                                dies = Math.Floor(datafinal.Subtract(Data).TotalDays);

                            }
                            else
                            {
                                //Si ja tenim horaInici, no poguem actualitzar-la amb una data o hora posterior a la data final
                                // o a la data actual.
                                ValidarDates(Data, DateTime.Now);
                            }

                        }
                        else
                        {
                            // The end branch needs a stored start: if DataInici is null, casting
                            // it inside ValidarDates throws InvalidOperationException.
                            ValidarDates(r.DataInici, Data);
                            DateTime datainici = r.DataInici.Value;
                            temps = Data.Subtract(datainici);

                            // This clips the span the same way as the start branch. For example, a
                            // start of 1 Mar 09:00 and an end of 3 Mar 17:30 give 08:30:00.
                            if (TimeSpan.Compare(temps, new TimeSpan(23, 59, 59)) == 1)
                            {
                                // For example, a start of 1 Mar 09:00 and an end of 2 Mar 11:00
                                // give 26 hours, clipped to 02:00:00, with a day count of 1.
                                temps = temps.Subtract(TimeSpan.FromDays(temps.Days));
                            }
                            dies = Math.Floor(Data.Subtract(datainici).TotalDays);


                        }

                        // When a start is set on a row that has no end, temps and dies keep their
                        // zero values, so this gives "00:00:00" and "0".
                        hores[0] = temps.ToString();
                        hores[1] = dies.ToString();

                    }

                    // The using blocks dispose the connection anyway; closing here only ends it
                    // before the method returns.
                    conn.Close();
                }
            }


            return hores;
        }
        /// <summary>
        /// Looks up one project by ProjecteId within a company and fills only the fields that
        /// callers of GetProjecte use.
        /// </summary>
        private Projecte fReadProjecte(int EmpresaId, string idProjecte)
        {
            Projecte projecte = null;

            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        Dictionary<string, object> parametres = new Dictionary<string, object>();
                        string SQL = "";
                        if (idProjecte != "")
                        {
                            // ProjecteId is bound as a parameter, while EmpresaId, an int, is put
                            // straight into the SQL text.
                            SQL = "SELECT * FROM prjProjectes WHERE ProjecteId = @idProjecte AND EmpresaId = " + EmpresaId.ToString() + " ORDER BY Nom";
                            parametres["@idProjecte"] = idProjecte;
                        }
                        else
                        {
                            SQL = "SELECT * FROM prjProjectes WHERE ProjecteId = '0' AND EmpresaId = " + EmpresaId.ToString() + " ORDER BY Nom";
                        }
                        DataTable dt = SelectParametritzat(cmd, SQL, parametres);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // If several rows share the id, the one whose Nom sorts first is
                            // returned.
                            projecte = (from DataRow row in dt.AsEnumerable()
                                        select new Projecte()
                                        {
                                            Codi = row.Field<long>("Codi"),
                                            idProjecte = row.Field<string>("ProjecteId"),
                                            idClient = row.Field<string>("ContacteId"),
                                            NomClient = row.Field<string>("NomClient"),
                                            Descripcio = row.Field<string>("Nom"),
                                            UsuariResponsable = row.Field<string>("UsuariResponsable"),
                                            OrigenDades = row.Field<string>("OrigenDades")
                                        }).ToList().First();
                        }

                        // The transaction covers only this read and changes nothing that needs
                        // committing.
                        transaction.Commit();
                    }


                    conn.Close();
                }
            }
            return projecte;
        }
        /// <summary>
        /// Picks one of three queries. With no client it filters by origin and Actiu. With a client
        /// and no origin it filters by ContacteId. With both, the client filter is dropped and only
        /// OrigenDades is used. For example, idClient "C1" with dadesOrigen "1" returns every
        /// origin-1 project of the group, whatever its client.
        /// </summary>
        private async Task<List<Projecte>> fReadProjectes(long GrupId, string idClient, String dadesOrigen, string Actiu)
        {
            List<Projecte> projectes = new List<Projecte>();

            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        Dictionary<string, object> parametres = new Dictionary<string, object>();
                        string SQL = "SELECT * FROM prjProjectes WHERE EmpresaId = " + GrupId.ToString() + " ORDER BY Nom"; ;
                        if (idClient != "")
                        {
                            SQL = "SELECT * FROM prjProjectes WHERE EmpresaId = " + GrupId.ToString() + " AND ContacteId = @idClient ORDER BY Nom";
                            parametres["@idClient"] = idClient;
                            if (dadesOrigen != "")
                            {
                                SQL = "SELECT * FROM prjProjectes WHERE EmpresaId = " + GrupId.ToString() + " AND OrigenDades = @dadesOrigen ORDER BY Nom";
                                // Removing the client parameter keeps the bound set in step with
                                // the query that replaced it.
                                parametres.Remove("@idClient");
                                parametres["@dadesOrigen"] = dadesOrigen;
                            }
                        }
                        else
                        {
                            SQL = "SELECT * FROM prjProjectes  WHERE EmpresaId = " + GrupId.ToString() + "  AND OrigenDades = @dadesOrigen  AND Actiu = @Actiu ORDER BY Nom";
                            parametres["@dadesOrigen"] = dadesOrigen;
                            // With the default Actiu of "", this compares Actiu to an empty
                            // string.
                            parametres["@Actiu"] = Actiu;
                        }
                        DataTable dt = SelectParametritzat(cmd, SQL, parametres);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // No matching rows leaves the empty list created at the start, so the
                            // caller never gets null.
                            projectes = (from DataRow row in dt.AsEnumerable()
                                         select new Projecte()
                                         {
                                             Codi = row.Field<long>("Codi"),
                                             GrupId = row.Field<long>("EmpresaId"),
                                             idProjecte = row.Field<string>("ProjecteId"),
                                             NomClient = row.Field<string>("NomClient"),
                                             idClient = row.Field<string>("ContacteId"),
                                             Descripcio = row.Field<string>("Nom"),
                                             UsuariResponsable = row.Field<string>("UsuariResponsable"),
                                             OrigenDades = row.Field<string>("OrigenDades")
                                         }).ToList();
                        }


                        transaction.Commit();
                    }


                    conn.Close();
                }
            }
            return projectes;
        }
        /// <summary>
        /// Builds the list behind a project picker. Active projects of the company, filtered by
        /// name and client, are listed, and the project IdProjecte is added even when other filters
        /// would drop it, with Ordre 3 so it sorts to the top.
        /// </summary>
        private DataTable fReadProjectesDataTable(string idClient, int EmpresaId, string IdProjecte, int dadesOrigen, string Nom)
        {
            DataTable dt = null;

            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    Dictionary<string, object> parametres = new Dictionary<string, object>();

                    string filtreNom = "";
                    string filtreClient = "";
                    string filtreEmpresa = "0";
                    string filtreHistoric = "";
                    string filtreActiu = "";

                    /* --- VALORS FILTRES --- */
                    if (Nom != "")
                    {
                        // The || operator builds the LIKE pattern in SQL, so Nom "ab" matches any
                        // name or ProjecteId containing "ab" while staying a bound parameter.
                        filtreNom = " AND (Nom LIKE '%' || @Nom || '%' OR ProjecteId LIKE '%' || @Nom || '%')";
                        parametres["@Nom"] = Nom;
                    }

                    filtreEmpresa = " AND EmpresaId = '" + EmpresaId.ToString() + "'";
                    filtreActiu = " AND Actiu = 1 ";


                    // "0" means every client; in that case dadesOrigen is not checked at all.
                    if (idClient != "0")
                    {
                        filtreClient = " AND ContacteId = @idClient";
                        parametres["@idClient"] = idClient;
                        if (dadesOrigen == 1)
                        {
                            filtreClient = "";
                            parametres.Remove("@idClient");
                            // Origin 1 replaces the client filter: all origin-1 projects are
                            // shown, whatever client they belong to.
                            filtreHistoric = " AND OrigenDades = 1";
                        }
                    }

                    // Always bound, because both halves of the UNION use it even when IdProjecte
                    // is empty.
                    parametres["@IdProjecte"] = IdProjecte;

                    // Placeholder {1}, the company filter, is used in both halves, so the pinned
                    // project must belong to the same company. The first half leaves the pinned
                    // project out, so it is listed once, first.
                    string SQL = string.Format(
                    @"SELECT Nom, UsuariResponsable AS 'Usuari Responsable', ProjecteId AS ID, 0 AS Ordre, 'N', OrigenDades  FROM prjProjectes WHERE ProjecteId IS NOT @IdProjecte {0} {1} {2} {3} {4} " +
                    @" UNION SELECT Nom, UsuariResponsable AS 'Usuari Responsable', ProjecteId AS ID, 3 AS Ordre, 'N', OrigenDades  FROM prjProjectes WHERE ProjecteId = @IdProjecte " +
                    @" AND Actiu = 1 {1} " +
                    @" ORDER BY Ordre DESC, Nom LIMIT 100",
                    filtreClient, filtreEmpresa, filtreActiu, filtreHistoric, filtreNom);

                    // The LIMIT applies after the UNION, so at most 100 rows come back, the pinned
                    // project first.
                    dt = SelectParametritzat(cmd, SQL, parametres);

                    conn.Close();
                }
            }

            return dt;
        }
        /// <summary>
        /// Sets the free-text description of the time record Codi and flags the row with Modificat
        /// = 1; errors are returned as text instead of thrown.
        /// </summary>
        private async Task<string> fWriteDescripcioDetall(int Codi, string descripcio)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();

                        SQLiteHelper sh = new(cmd);

                        Dictionary<string, dynamic> updates = new();
                        Dictionary<string, dynamic> where = new();


                        where["Codi"] = Codi;

                        updates["Descripcio"] = descripcio;
                        updates["Modificat"] = 1;

                        await sh.Update("prjRegistres", updates, where);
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
        /// Writes a new start time for record Codi together with the recalculated elapsed time and
        /// day count, all in one update.
        /// </summary>
        private async Task<string> fWriteHoraIniciDetall(int Codi, DateTime DataInici)
        {

            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new(cmd);

                    Dictionary<string, dynamic> updates = new();
                    Dictionary<string, dynamic> where = new();

                    // RecalculHores opens a second connection while this one is open and reads the
                    // stored end. Any exception from its date check leaves this method before the
                    // update, so nothing is written.
                    string[] SHores = RecalculHores(Codi, DataInici, true);

                    where["Codi"] = Codi;

                    // Stored as text to the second; fractions of a second are dropped.
                    updates["dataInici"] = DataInici.ToString("yyyy-MM-dd HH:mm:ss"); ;
                    updates["Modificat"] = 1;

                    // RecalculHores never returns empty strings: entries are either null or hold
                    // the computed values.
                    if (SHores[0] != "")
                    {
                        updates["TempsTotal"] = SHores[0];
                    }
                    if (SHores[1] != "")
                    {
                        updates["DiesTotal"] = SHores[1];
                    }

                    await sh.Update("prjRegistres", updates, where);
                }
            }
            return "";

        }
        /// <summary>
        /// Mirror of fWriteHoraIniciDetall for the end time: the stored start is read and the span
        /// from it to DataFinal is written.
        /// </summary>
        private async Task<string> fWriteHoraFinalDetall(int Codi, DateTime DataFinal)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new(cmd);

                    Dictionary<string, dynamic> updates = new();
                    Dictionary<string, dynamic> where = new();

                    // Throws when DataFinal is earlier than the stored start or when the row has
                    // no start.
                    string[] SHores = RecalculHores(Codi, DataFinal, false);

                    where["Codi"] = Codi;

                    updates["dataFinal"] = DataFinal.ToString("yyyy-MM-dd HH:mm:ss");
                    updates["Modificat"] = 1;

                    if (SHores[0] != "") 
                    { 
                        updates["TempsTotal"] = SHores[0]; 
                    }
                    if (SHores[1] != "") 
                    { 
                        updates["DiesTotal"] = SHores[1]; 
                    }

                    await sh.Update("prjRegistres", updates, where);
                }
            }
            return "";

        }
        /// <summary>
        /// Moves time record Codi to another project and flags it as modified; returns "" or
        /// "Error! " with the message.
        /// </summary>
        private async Task<string> fWriteProjecteDetall(int Codi, string ProjecteId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();

                        SQLiteHelper sh = new(cmd);

                        Dictionary<string, dynamic> updates = new();
                        Dictionary<string, dynamic> where = new();


                        where["Codi"] = Codi;

                        updates["ProjecteId"] = ProjecteId;
                        updates["Modificat"] = 1;

                        await sh.Update("prjRegistres", updates, where);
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
        /// Adds a project row through the helper the caller already built on its open command,
        /// always with OrigenDades = 1.
        /// </summary>
        private async Task InserirObjecteProjecte(SQLiteHelper sh, string CodiProjecteModif, string idProjecte, string Nom, string ContacteId, int EmpresaId, string NomContacte)
        {
            Dictionary<string, dynamic> insert = new Dictionary<string, dynamic>();
            insert["Codi"] = CodiProjecteModif;
            insert["ProjecteId"] = idProjecte;
            insert["Nom"] = Nom;
            insert["ContacteId"] = ContacteId;
            insert["EmpresaId"] = EmpresaId;
            insert["NomClient"] = NomContacte;
            insert["OrigenDades"] = 1;

            await sh.Insert("prjProjectes", insert); //Afegir el registre a la taula prjProjectes

        }
        /// <summary>
        /// Picks the Codi for a new origin-1 project. The method has no awaits, so it completes
        /// synchronously.
        /// </summary>
        private async Task<string> GenerarCodiNou (long ultimIdManual)
        {
                string CodiProjecteModif = "0";
                if (ultimIdManual != 0)
                {
                    // Origin-1 codes follow on from the highest one: 1004 gives "1005".
                    CodiProjecteModif = (ultimIdManual + 1).ToString();
                }
                else
                {
                    // With no origin-1 project yet, numbering starts above the highest origin-0
                    // Codi: 37 gives "37000", and an empty table gives "1000".
                    long ultimCodi = SelectUltimId(0);
                    if (ultimCodi != 0)
                    {
                        CodiProjecteModif = (ultimCodi * 1000).ToString();
                    }
                    else
                    {
                        CodiProjecteModif = "1000";
                    }
                }
            return CodiProjecteModif;
        }
        /// <summary>
        /// Creates a project or reuses an existing one and returns its ProjecteId. Without
        /// ProjecteId it matches by name within the company. With ProjecteId it matches by id
        /// across all companies. Only a miss inserts a new row.
        /// </summary>
        public async Task<string> InserirProjecte(string Nom, string ContacteId, string NomContacte, int EmpresaId, string ProjecteId = "")
        {
            string CodiProjecteModif = "0";
            string idProjecte = "0";

            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    Projecte projecte = null;

                    SQLiteHelper sh = new SQLiteHelper(cmd);

                    string SQL = "";

                    if (ProjecteId == "")
                    {
                        // NOCASE makes the name match case-insensitive for ASCII characters.
                        SQL = "SELECT * FROM prjProjectes WHERE Nom = @Nom COLLATE NOCASE AND EmpresaId = " + EmpresaId.ToString() + " AND OrigenDades = 1;";
                        // The name is bound as a parameter, so quotes in Nom need no escaping.
                        DataTable dt = SelectParametritzat(cmd, SQL, new Dictionary<string, object>() { { "@Nom", Nom } });
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            projecte = (from DataRow row in dt.AsEnumerable()
                                        select new Projecte()
                                        {
                                            // Only the id and Codi are read; the first matching
                                            // row wins if names repeat.
                                            idProjecte = row.Field<string>("ProjecteId"),
                                            Codi = row.Field<long>("Codi")
                                        }).ToList().First();
                        }

                        if (projecte == null)
                        {

                            // SelectUltimId and GenerarCodiNou each open their own connection, so
                            // the new Codi is read outside this one.
                            long ultimIdManual = SelectUltimId(1);
                            
                            CodiProjecteModif = await GenerarCodiNou (ultimIdManual);

                            // A project added by name gets a fresh GUID string as its ProjecteId.
                            idProjecte = Guid.NewGuid().ToString();

                            await InserirObjecteProjecte(sh, CodiProjecteModif, idProjecte, Nom, ContacteId, EmpresaId, NomContacte);

                        }
                        else
                        {
                            idProjecte = projecte.idProjecte;
                            // An existing project with this name is reactivated and its Nom
                            // overwritten, so a change of letter case is stored; no new row is
                            // added.
                            ExecuteParametritzat(cmd, "UPDATE prjProjectes SET Actiu = 1, Nom = @Nom WHERE Codi = " + projecte.Codi.ToString(), new Dictionary<string, object>() { { "@Nom", Nom } });
                        }
                    }
                    else
                    {
                        // LIKE treats % and _ in ProjecteId as wildcards and compares ASCII
                        // letters without case; no company filter is applied here.
                        SQL = "SELECT * FROM prjProjectes WHERE ProjecteId LIKE @ProjecteId;";

                        DataTable dt = SelectParametritzat(cmd, SQL, new Dictionary<string, object>() { { "@ProjecteId", ProjecteId } });
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            projecte = (from DataRow row in dt.AsEnumerable()
                                        select new Projecte()
                                        {
                                            idProjecte = row.Field<string>("ProjecteId"),
                                            Codi = row.Field<long>("Codi")
                                        }).ToList().First();
                        }

                        // The id given by the caller is returned whether or not a row matched.
                        idProjecte = ProjecteId;

                        // A matching project is left unchanged: it is neither renamed nor
                        // reactivated.
                        if (projecte == null)
                        {
                            long ultimIdManual = SelectUltimId(1);

                            CodiProjecteModif = await GenerarCodiNou(ultimIdManual);

                            await InserirObjecteProjecte(sh, CodiProjecteModif, idProjecte, Nom, ContacteId, EmpresaId, NomContacte);

                        }

                    }

                    conn.Close();
                }
            }

            // Stays "0" only when no branch set it, which does not happen in the paths above.
            return idProjecte;
        }
        /// <summary>
        /// The project is looked up by its ProjecteId. The rename is applied by ProjecteId, not by
        /// Codi, so every row with that id is renamed.
        /// Returns "0" when nothing matched.
        /// </summary>
        public async Task<string> EditarProjecte(string Nom, string ProjecteId, string NomContacte, int EmpresaId)
        {

            string idProjecte = "0";

            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    Projecte projecte = null;
                    SQLiteHelper sh = new SQLiteHelper(cmd);
                    // The lookup is limited to the company, while the update below is not.
                    string SQL = "SELECT * FROM prjProjectes WHERE ProjecteId LIKE @ProjecteId AND EmpresaId = " + EmpresaId.ToString() + ";";

                    DataTable dt = SelectParametritzat(cmd, SQL, new Dictionary<string, object>() { { "@ProjecteId", ProjecteId } });
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        projecte = (from DataRow row in dt.AsEnumerable()
                                    select new Projecte()
                                    {
                                        idProjecte = row.Field<string>("ProjecteId"),
                                        Descripcio = row.Field<string>("Nom")
                                    }).ToList().First();
                    }

                    if (projecte != null)
                    {
                        // The stored id from the first match is used, not the argument, so a LIKE
                        // pattern resolves to one concrete ProjecteId.
                        idProjecte = projecte.idProjecte;

                        Dictionary<string, dynamic> updates = new Dictionary<string, dynamic>();
                        updates["Nom"] = Nom;

                        Dictionary<string, dynamic> wheres = new Dictionary<string, dynamic>();
                        wheres["ProjecteId"] = projecte.idProjecte;

                        await sh.Update("prjProjectes", updates, wheres);
                    }

                    conn.Close();
                }
            }

            return idProjecte;
        }
        /// <summary>
        /// Returns the highest Codi among projects with the given OrigenDades. When none match, the
        /// value comes from a new Projecte, and GenerarCodiNou treats 0 as none found.
        /// </summary>
        private long SelectUltimId(int OrigenDades)
        {
            Projecte projecte = new Projecte();

            using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
            {
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    conn.Open();

                    SQLiteHelper sh = new SQLiteHelper(cmd);
                    // ORDER BY Codi DESC with LIMIT 1 returns only the row with the largest Codi.
                    string SQL = "SELECT * FROM prjProjectes WHERE OrigenDades = " + OrigenDades.ToString() + " ORDER BY Codi DESC LIMIT 1;";

                    DataTable dt = sh.Select(SQL);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        projecte = (from DataRow row in dt.AsEnumerable()
                                    select new Projecte()
                                    {
                                        Codi = row.Field<long>("Codi")
                                    }).ToList().First();
                    }
                }
            }

            return projecte.Codi;
        }
        /// <summary>
        /// Throws when DataInici is later than DataFinal; equal times pass, so a zero-length span
        /// is allowed.
        /// </summary>
        private bool ValidarDates(DateTime? DataInici, DateTime? DataFinal)
        {

            // For example, a start of 10:00 and an end of 09:59 on the same day compare as 1 and
            // throw; 10:00 and 10:00 compare as 0 and pass.
            if (DateTime.Compare((DateTime)DataInici, (DateTime)DataFinal) == 1)
            {
                throw new Exception("La fecha final debe ser más grande que la inicial.");
            }

            // Every return yields false; the only other outcome is the exception above.
            return false;

        }

        /// <summary>
        /// Comprova si està associat a algun registre. Si no està associat el deleteix.
        /// </summary>
        private string fDeleteProjecte(string ProjecteId)
        {
            // Three outcomes: "OK" after deactivating, "error" when the project is still in use or
            // the id is empty, and "Error! " with a message when an exception occurs.
            string resultat = "error";
            //Comprovem que no hi ha cap registre prou actiu amb aquest idProjecte.
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn))
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.Connection = conn;
                        conn.Open();

                        Projecte projecte = null;

                        // LIKE is used here too, so % or _ in the id match more than one project's
                        // records.
                        string SQL = "SELECT * FROM prjRegistres WHERE ProjecteId LIKE @ProjecteId AND Actiu = 1;";
                        DataTable dt = SelectParametritzat(cmd, SQL, new Dictionary<string, object>() { { "@ProjecteId", ProjecteId } });
                        if (dt != null && dt.Rows.Count > 0)
                        {

                            // Only whether a row exists matters; the Codi read into it is never
                            // used.
                            projecte = (from DataRow row in dt.AsEnumerable()
                                        select new Projecte()
                                        {
                                            Codi = row.Field<long>("Codi")
                                        }).ToList().First();
                        }

                        // The empty-id check stops an empty string from deactivating every project
                        // with an empty ProjecteId.
                        if (projecte == null && ProjecteId != "")
                        {
                            // The project is not removed: Actiu = 0 is set on every prjProjectes
                            // row with this id, in all companies.
                            ExecuteParametritzat(cmd, "UPDATE prjProjectes SET Actiu = 0 WHERE ProjecteId = @ProjecteId", new Dictionary<string, object>() { { "@ProjecteId", ProjecteId } });
                            resultat = "OK";
                        }

                        conn.Close();
                    }
                }


                return resultat;
            }
            catch (Exception ex)
            {
                // Connection and SQL errors are returned as text, so callers must check the
                // returned string rather than catch.
                return "Error! " + ex.Message;
            }

        }
    }
}
