/*
 * Integration tests that call the client's API wrappers and APICalls against the server at the
 * configured URL. They check the answers, and also check the local SQLite log table, which
 * LogsLocals reads. Each test first prepares its state through Entorn, either with a fresh local
 * database or with a connected user. One test points the URL setting at an unreachable address and
 * restores it in a finally block, so the tests that follow keep the working address.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using EvdaLio.APIMethods;
using EvdaLio.DbSet;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.Properties;
using Xunit;

namespace EvdaLio.Tests
{
    public class ApiTests
    {
        private static List<string> LogsLocals()
        {
            using SQLiteConnection conn = new SQLiteConnection(Settings.Default.SQLite_Conn);
            using SQLiteCommand cmd = new SQLiteCommand { Connection = conn };
            conn.Open();
            // Returns the Descripcio of every row in logLogs. Each call opens its own connection
            // from the SQLite_Conn setting, so it sees rows that the code under test has already
            // committed.
            return new SQLiteHelper(cmd).Select("SELECT Descripcio FROM logLogs").Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Descripcio"]).ToList();
        }

        [Fact]
        public async Task RegistreILogin_DonenTokenIUsuari_ContrasenyaErroniaRefusada()
        {
            Entorn.BaseDadesNova();
            AuthDbSet auth = new AuthDbSet();
            // Builds a new random address on each run, so registering it does not collide with an
            // account made earlier.
            string email = "n" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
            await auth.SetRegistre(new Registrar { Nom = "Nova", Email = email, Password = "secret123", IdiomaId = "1" });

            Login login = await auth.GetLogin(new Login { Email = email, Password = "secret123", Origen = "APP" });
            Assert.False(string.IsNullOrEmpty(login.Token));
            Assert.False(string.IsNullOrEmpty(login.TokenWeb));
            Usuari usuari = await new UsuariDbSet().GetUsuariByEmail(email, login.Token);
            Assert.Equal("Nova", usuari.Nom);
            // IdiomaId "1" sent at registration is expected to come back as the language named
            // ca-ES.
            Assert.Equal("ca-ES", usuari.NomIdioma);

            // A wrong password makes GetLogin give null, not a Login with an empty token.
            Assert.Null(await auth.GetLogin(new Login { Email = email, Password = "dolenta", Origen = "APP" }));
            // A known email gets a non-empty reply; an unknown one gets an empty string.
            Assert.NotEqual("", await auth.PrestablirContrasenya(email, "ca-ES"));
            Assert.Equal("", await auth.PrestablirContrasenya("ningu@example.com", "ca-ES"));
        }

        [Fact]
        public async Task CridaRefusada_TornaBuitIQuedaAlLog()
        {
            Entorn.BaseDadesNova();
            // With a made-up token, the refused call is expected to come back as an empty string.
            // The fresh local log is expected to hold exactly one "Token no vàlid" entry.
            string resposta = await new APICalls().GetAuth("/api/v1/grups/GetGrups", new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("UsuariId", "1") }, "token-dolent");

            Assert.Equal("", resposta);
            Assert.Equal(1, LogsLocals().Count(d => d == "Token no vàlid"));

            // A refused group call answers 0, which its callers take as a failure.
            Assert.Equal(0, await new GrupsDbSet().CrearGrup(new Grups { Nom = "Feina", TipusGrup = 1 }));
            Assert.Equal(0, await new GrupsDbSet().ActualitzarGrup(new Grups { Codi = 1, Nom = "Feina" }));
            Assert.Equal(0, await new UsuariDbSet().ActualitzarGrup(new Grups { Codi = 1, UsuariId = 1 }));
        }

        [Fact]
        public async Task Grups_EsCreenILlisten()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            GrupsDbSet grups = new GrupsDbSet();
            // The returned number is the new group's Codi. It is used below to rename the group,
            // look it up and assign it to the user.
            int treball = await grups.CrearGrup(new Grups { Nom = "Feina", TipusGrup = 2, Actiu = true, UsuariId = (int)usuari.Codi });

            List<Grups> llista = await grups.GetGrups(usuari.Codi);
            // Expects types 1 and 2 once each. Type 2 is the group just created, so the user must
            // already belong to exactly one other group, of type 1.
            Assert.Equal(new[] { 1, 2 }, llista.Select(g => g.TipusGrup).OrderBy(t => t));
            Assert.Equal(1, await grups.ActualitzarGrup(new Grups { Codi = treball, UsuariId = (int)usuari.Codi, Nom = "Feina nova" }));
            Assert.Equal("Feina nova", (await grups.GetGrup(treball)).Nom);
            Assert.Equal(1, await new UsuariDbSet().ActualitzarGrup(new Grups { Codi = treball, UsuariId = (int)usuari.Codi }));
            // After UsuariDbSet.ActualitzarGrup answers 1, reading the user by email without a
            // token argument is expected to show the new group as GrupId.
            Assert.Equal(treball, (await new UsuariDbSet().GetUsuariByEmail(usuari.Email)).GrupId);
        }

        [Fact]
        public async Task Registre_EsDesaActualitzaITreuAlServidor()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            RegistresDbSet registres = new RegistresDbSet();
            string desDe = DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss");
            // Codi 7 is the local id. The insert answer is expected to keep Codi at 7 and to carry
            // the server's id in CodiServidor.
            RegistreOriginal nou = new RegistreOriginal { Codi = 7, GrupId = usuari.GrupId, UsuariId = usuari.Codi, Descripcio = "Informe", DataInici = DateTime.Now.AddHours(-1), DataFinal = DateTime.Now, TempsTotal = "01:00:00", Actiu = true };

            Registres inserit = (await registres.InsertRegistres(new List<RegistreOriginal> { nou })).Single();
            Assert.Equal(7, inserit.Codi);
            // The update and remove calls below carry the server id taken from the insert answer.
            nou.CodiServidor = inserit.CodiServidor;
            nou.Descripcio = "Informe final";
            Assert.Single(await registres.UpdateRegistres(new List<RegistreOriginal> { nou }));
            // Remove answers with the local Codi of each entry it handled, here the list {7}.
            Assert.Equal(new List<int> { 7 }, await registres.RemoveRegistres(new List<RegistreOriginal> { nou }));

            // Only entries changed since desDe, one minute before the test began, are asked for,
            // so exactly one is expected. It should hold the updated description, be marked
            // inactive rather than gone, and have the server id as its Codi.
            Registres llegit = (await registres.GetRegistres((int)usuari.Codi, desDe, 10000, usuari.GrupId)).Single();
            Assert.Equal(inserit.CodiServidor, llegit.Codi);
            Assert.Equal("Informe final", llegit.Descripcio);
            Assert.False(llegit.Actiu);
        }

        [Fact]
        public async Task CrearLog_ArribaAlServidor()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            // The result of CrearLog is not awaited, so the check below polls with Entorn.Esperar
            // until the server's log list contains the text with this user's code.
            new HomeDbSet().CrearLog("Inserir", "prjRegistres", 12, "Informe", "Error de prova " + usuari.Codi);

            APICalls api = new APICalls();
            string token = new CheckDatabase().CheckToken();
            Assert.True(Entorn.Esperar(() => api.GetAuth("/api/v1/home/GetLogs", null, token).Result.Contains("Error de prova " + usuari.Codi)));

            // With the server out of reach the log stays in the local one.
            Settings.Default["URL"] = "http://127.0.0.1:9";
            try
            {
                new HomeDbSet().CrearLog("Inserir", "prjRegistres", 12, "Informe", "Sense servidor");
                // The failed send is expected to show up locally as a log whose Descripcio starts
                // with "Error al crear el log!".
                Assert.True(Entorn.Esperar(() => LogsLocals().Any(d => d.StartsWith("Error al crear el log!"))));
            }
            finally
            {
                // Restored in finally, so that a failed assertion does not leave the tests that
                // follow pointed at the unreachable address.
                Settings.Default["URL"] = Entorn.Api;
            }
        }

        [Fact]
        public async Task TraduccionsIIdiomes()
        {
            await Entorn.UsuariConnectat();
            Assert.Equal("Veure més", await new TraduccioDbSet().GetTraduccioAsync("ca-ES", "RegistresVeureMes"));
            // The three language codes are expected in exactly this order.
            Assert.Equal(new[] { "ca-ES", "es-ES", "en-US" }, (await new IdiomesDbSet().GetIdiomes()).Select(i => i.NomOriginal));
        }
    }
}
