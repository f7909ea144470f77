/*
 * Downloads the user's group's contacts, projects, descriptions and options from the server, then
 * writes each contact, project and description into its local table unless the group already has a
 * row with that id, and hands the options to ConfigDbLocal. All rows go through one connection and
 * one SQLiteHelper, and the inserts run in download order, one at a time.
 */
using EvdaLio.DbSet;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Fills the local client, project, description and config tables with what the server holds
    /// for the user's group, so that the lists and the settings have data offline too.
    /// </summary>
    public class LoadCombo
    {
        private CheckDatabase dbLocal = new CheckDatabase();
        private ContactesDbSet contactesDbOnline = new ContactesDbSet();
        private ProjectesDbSet projectesDbOnline = new ProjectesDbSet();
        private DescripcionsDbSet descripcionsDbOnline = new DescripcionsDbSet();
        private ConfigDbSet configDbOnline = new ConfigDbSet();
        private ConfigDbLocal configDbLocal = new ConfigDbLocal();
        private ControlarLogs dbLog = new ControlarLogs();

        /// <summary>
        /// With esborrarTemporals, the rows that came from the server last time are dropped first
        /// (CheckDatabase.DeleteTaulesTemp) and loaded again. Offline nothing changes.
        /// </summary>
        public async Task OmplirTaules(bool esborrarTemporals, bool online)
        {
            if (!online)
            {
                // Offline the local tables are left as they are.
                return;
            }
            try
            {
                Usuari usu = dbLocal.GetUsuariLocal();
                // "" is sent as the data origin for all three lists.
                List<Contacte> contactes = await contactesDbOnline.GetContactes(usu.GrupId, "");
                List<Projecte> projectes = await projectesDbOnline.GetProjectes(usu.GrupId, "");
                List<RegDescripcions> descripcions = await descripcionsDbOnline.GetDescripcions(usu.GrupId, "");
                List<ConfigReal> config = await configDbOnline.GetConfig(usu.GrupId);
                // The check comes before any deletion, so a failed list download keeps the earlier
                // local rows; config is not checked and reaches LoadConfig as it came.
                if (contactes == null || projectes == null || descripcions == null)
                {
                    return;
                }

                if (esborrarTemporals)
                {
                    // The delete runs only after all the lists have arrived.
                    await dbLocal.DeleteTaulesTemp();
                }

                using SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn);
                using SQLiteCommand cmd = new SQLiteCommand { Connection = conn };
                conn.Open();
                // One helper, and so one command, serves every check and insert below.
                SQLiteHelper sh = new SQLiteHelper(cmd);

                foreach (Contacte c in contactes)
                {
                    // The server's idClient is the key; a null OrigenDades is stored as "0".
                    await InserirSiFalta(sh, "mesContactes", "ClientId", c.idClient, usu.GrupId, new Dictionary<string, object>
                    {
                        ["Nom"] = c.Nom, ["Alias"] = c.Alias, ["Direccio"] = c.Direccio, ["NIF"] = c.NIF, ["Email"] = c.Email, ["OrigenDades"] = c.OrigenDades ?? "0"
                    });
                }
                foreach (Projecte p in projectes)
                {
                    // Descripcio is stored in the Nom column and idClient in ContacteId.
                    await InserirSiFalta(sh, "prjProjectes", "ProjecteId", p.idProjecte, usu.GrupId, new Dictionary<string, object>
                    {
                        ["ContacteId"] = p.idClient, ["Nom"] = p.Descripcio, ["NomClient"] = p.NomClient, ["idEstatProjecte"] = p.idEstatProjecte,
                        ["Tipus"] = p.Tipus, ["UsuariResponsable"] = p.UsuariResponsable, ["OrigenDades"] = p.OrigenDades ?? "0"
                    });
                }
                foreach (RegDescripcions d in descripcions)
                {
                    await InserirSiFalta(sh, "prjDescripcions", "DescripcioId", d.DescripcioId, usu.GrupId, new Dictionary<string, object>
                    {
                        ["Descripcio"] = d.Descripcio, ["OrigenDades"] = d.OrigenDades ?? "0", ["Actiu"] = d.Actiu
                    });
                }
                // The options are loaded last, after all three lists.
                configDbLocal.LoadConfig(config);
            }
            catch (Exception ex)
            {
                // An error at any step is logged; rows inserted before it stay in the tables.
                await dbLog.Log("Error al carregar les taules! " + ex.Message, "", "", "");
            }
        }

        /// <summary>
        /// Inserts the server's row unless the group already has one with the same id.
        /// </summary>
        private static async Task InserirSiFalta(SQLiteHelper sh, string taula, string columnaId, string id, long grupId, Dictionary<string, object> dades)
        {
            // The lookup is by id and EmpresaId together, so the same id in another group does not
            // count; a repeated id within one download is inserted once, because the second lookup
            // finds the first row.
            Dictionary<string, object> clau = new Dictionary<string, object> { ["@id"] = id, ["@grup"] = grupId };
            if (sh.Select("SELECT Codi FROM " + taula + " WHERE " + columnaId + " = @id AND EmpresaId = @grup", clau).Rows.Count == 0)
            {
                // EmpresaId and the id column are set here, overwriting any entries of the same
                // name in dades.
                dades["EmpresaId"] = grupId;
                dades[columnaId] = id;
                await sh.Insert(taula, dades);
            }
        }
    }
}
