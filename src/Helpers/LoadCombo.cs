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
                return;
            }
            try
            {
                Usuari usu = dbLocal.GetUsuariLocal();
                List<Contacte> contactes = await contactesDbOnline.GetContactes(usu.GrupId, "");
                List<Projecte> projectes = await projectesDbOnline.GetProjectes(usu.GrupId, "");
                List<RegDescripcions> descripcions = await descripcionsDbOnline.GetDescripcions(usu.GrupId, "");
                List<ConfigReal> config = await configDbOnline.GetConfig(usu.GrupId);
                if (contactes == null || projectes == null || descripcions == null)
                {
                    return;
                }

                if (esborrarTemporals)
                {
                    await dbLocal.DeleteTaulesTemp();
                }

                using SQLiteConnection conn = new SQLiteConnection(Properties.Settings.Default.SQLite_Conn);
                using SQLiteCommand cmd = new SQLiteCommand { Connection = conn };
                conn.Open();
                SQLiteHelper sh = new SQLiteHelper(cmd);

                foreach (Contacte c in contactes)
                {
                    if (sh.Select("SELECT Codi FROM mesContactes WHERE ClientId = @id AND EmpresaId = @grup", new Dictionary<string, object> { ["@id"] = c.idClient, ["@grup"] = usu.GrupId }).Rows.Count == 0)
                    {
                        await sh.Insert("mesContactes", new Dictionary<string, object>
                        {
                            ["EmpresaId"] = usu.GrupId, ["ClientId"] = c.idClient, ["Nom"] = c.Nom, ["Alias"] = c.Alias,
                            ["Direccio"] = c.Direccio, ["NIF"] = c.NIF, ["Email"] = c.Email, ["OrigenDades"] = c.OrigenDades ?? "0"
                        });
                    }
                }
                foreach (Projecte p in projectes)
                {
                    if (sh.Select("SELECT Codi FROM prjProjectes WHERE ProjecteId = @id AND EmpresaId = @grup", new Dictionary<string, object> { ["@id"] = p.idProjecte, ["@grup"] = usu.GrupId }).Rows.Count == 0)
                    {
                        await sh.Insert("prjProjectes", new Dictionary<string, object>
                        {
                            ["EmpresaId"] = usu.GrupId, ["ProjecteId"] = p.idProjecte, ["ContacteId"] = p.idClient, ["Nom"] = p.Descripcio,
                            ["NomClient"] = p.NomClient, ["idEstatProjecte"] = p.idEstatProjecte, ["Tipus"] = p.Tipus,
                            ["UsuariResponsable"] = p.UsuariResponsable, ["OrigenDades"] = p.OrigenDades ?? "0"
                        });
                    }
                }
                foreach (RegDescripcions d in descripcions)
                {
                    if (sh.Select("SELECT Codi FROM prjDescripcions WHERE DescripcioId = @id AND EmpresaId = @grup", new Dictionary<string, object> { ["@id"] = d.DescripcioId, ["@grup"] = usu.GrupId }).Rows.Count == 0)
                    {
                        await sh.Insert("prjDescripcions", new Dictionary<string, object>
                        {
                            ["EmpresaId"] = usu.GrupId, ["DescripcioId"] = d.DescripcioId, ["Descripcio"] = d.Descripcio,
                            ["OrigenDades"] = d.OrigenDades ?? "0", ["Actiu"] = d.Actiu
                        });
                    }
                }
                configDbLocal.LoadConfig(config);
            }
            catch (Exception ex)
            {
                await dbLog.Log("Error al carregar les taules! " + ex.Message, "", "", "");
            }
        }
    }
}
