using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using EvdaLio.LocalMethods;
using EvdaLio.PreLogin;
using EvdaLio.Properties;
using Xunit;

namespace EvdaLio.Tests
{
    public class BaseDadesTests
    {
        private static List<string> Columnes(string taula)
        {
            using SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn);
            using SQLiteCommand cmd = new SQLiteCommand { Connection = conn };
            conn.Open();
            return new SQLiteHelper(cmd).Select("SELECT name FROM pragma_table_info(@t)", new Dictionary<string, object> { ["@t"] = taula })
                .Rows.Cast<System.Data.DataRow>().Select(r => (string)r["name"]).ToList();
        }

        private static void Executar(string sql)
        {
            using SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn);
            using SQLiteCommand cmd = new SQLiteCommand { Connection = conn };
            conn.Open();
            new SQLiteHelper(cmd).Execute(sql);
        }

        [Fact]
        public void CheckTaules_CreaLesTaulesIAfegeixLesColumnesQueFalten()
        {
            Entorn.BaseDadesNova();
            // A fresh database is expected to have the newest columns already.
            Assert.Contains("UltimaDataActivitat", Columnes("cfgTokens"));
            Assert.Contains("Updated_at", Columnes("prjRegistres"));

            // An older database: cfgTokens and prjRegistres without the columns added since.
            Executar("DROP TABLE cfgTokens; CREATE TABLE cfgTokens (Id integer PRIMARY KEY AUTOINCREMENT, Token text, UsuariId integer, Data datetime, Email text);");
            Executar("DROP TABLE prjRegistres; CREATE TABLE prjRegistres (Codi integer PRIMARY KEY AUTOINCREMENT, UsuariId integer, ProjecteId text, ContacteId text, Descripcio text, DataInici datetime, DataFinal datetime, TempsTotal text, CodiServidor integer DEFAULT 0, Incidencia integer DEFAULT 0);");
            // CheckTaules has to report success on the reduced tables, not only on a fresh
            // database.
            Assert.True(new CheckDatabase().CheckTaules());

            // Superset passes when every listed column is present again; other columns the table
            // has are allowed.
            Assert.Superset(new HashSet<string> { "UltimaDataActivitat", "TokenWeb", "EmpresaId", "IdiomaId", "UsuariNom" }, new HashSet<string>(Columnes("cfgTokens")));
            Assert.Superset(new HashSet<string> { "DiesTotal", "DataTraspassat", "Modificat", "Actiu", "DataTraspassatExtern", "EmpresaId" }, new HashSet<string>(Columnes("prjRegistres")));
        }

        [Fact]
        public async Task ConfigDbLocal_SembraUnCopIActualitza()
        {
            Entorn.BaseDadesNova();
            ConfigDbLocal config = new ConfigDbLocal();
            config.LoadConfig();
            // The second LoadConfig brings a value for Camp_Prioritari. With the count still 5
            // afterwards, it is expected to replace the seeded value rather than add a row.
            config.LoadConfig(new List<Models.ConfigReal> { new Models.ConfigReal { Definicio = "Camp_Prioritari", ValorEvdaLio = "Projecte" } });

            List<Models.Config> files = config.GetConfig();
            Assert.Equal(5, files.Count);
            Assert.Equal("Projecte", config.GetConfigOpcio("Camp_Prioritari").Valor);

            await config.InsertOrUpdateConfig("TempsInactiu", "35");
            await config.InsertOrUpdateConfig("VeureInactius", "");
            Assert.Equal("35", config.GetConfigOpcio("TempsInactiu").Valor);
            // The count staying at 5 means both options were already among the seeded rows and
            // were updated, not inserted; this includes the empty value.
            Assert.Equal(5, config.GetConfig().Count);
        }
    }
}
