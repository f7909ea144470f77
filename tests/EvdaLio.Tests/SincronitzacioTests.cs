/*
 * Tests the two-way sync between the local SQLite records and the server: entries are made with
 * the real Cron, BackgroundSync.DownloadUploadSync runs, and the result is read both from the
 * local tables and from the server through the Db sets. Each test gets a fresh database from the
 * constructor, since xUnit builds a new instance for every test, and a signed-in user from Entorn.
 * The cases cover a first upload, local edits and deactivations, a record made only on the server,
 * a forced resend that overwrites a server-side change, a sync with the server unreachable, and
 * filling the local contact, project, description and config tables.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using EvdaLio.DbSet;
using EvdaLio.Helpers;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.Properties;
using Xunit;

namespace EvdaLio.Tests
{
    public class SincronitzacioTests
    {
        private readonly RegistresDbLocal local;
        private readonly BackgroundSync sync;

        public SincronitzacioTests()
        {
            // Cron reads the local user once, when first used: the database must exist by then.
            Entorn.BaseDadesNova();
            local = new RegistresDbLocal();
            sync = new BackgroundSync();
        }

        /// <summary>
        /// Fetches the user's server records from 2000-01-01 10:00:00 on, so every record made by
        /// the test is included.
        /// </summary>
        private static async Task<List<Registres>> AlServidor(Usuari usuari) =>
            await new RegistresDbSet().GetRegistres((int)usuari.Codi, "2000-01-01 10:00:00", 10000, usuari.GrupId);

        /// <summary>
        /// Makes a finished half-hour task: started thirty minutes back, stopped now, and read back
        /// locally by its description.
        /// </summary>
        private async Task<Registres> TascaFeta(Usuari usuari, string descripcio)
        {
            Cron cron = new Cron();
            await cron.ComprovarTascaActiva();
            await cron.Iniciar("", "", descripcio, DateTime.Now.AddMinutes(-30));
            await cron.Stop(descripcio, "", "");
            // Single throws if two records share the description, so each test uses distinct ones.
            return (await local.GetRegistres((int)usuari.Codi, 182, usuari.GrupId)).Single(r => r.Descripcio == descripcio);
        }

        [Fact]
        public async Task TascaAturada_PujaAmbUnaSincronitzacio()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            Registres registre = await TascaFeta(usuari, "Reunió");

            await sync.DownloadUploadSync();

            Registres desat = local.GetRegistreById((int)registre.Codi);
            // A CodiServidor other than zero marks a record linked to its server copy.
            Assert.NotEqual(0, desat.CodiServidor);
            Registres online = (await AlServidor(usuari)).Single();
            Assert.Equal(desat.CodiServidor, online.Codi);
            // Thirty minutes with a few seconds of drift between start and stop, so only the
            // prefix 00:30:0 is checked.
            Assert.StartsWith("00:30:0", online.TempsTotal);
            // A completed sync moves the local user's DataSync off the query's starting date.
            Assert.NotEqual(new DateTime(2000, 1, 1, 10, 0, 0), new PreLogin.CheckDatabase().GetUsuariLocal().DataSync);
        }

        [Fact]
        public async Task CanvisIEsborratsLocals_ArribenAlServidor()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            Registres canviat = await TascaFeta(usuari, "Esborrany");
            Registres esborrat = await TascaFeta(usuari, "Sobrer");
            await sync.DownloadUploadSync();

            await new ProjectesDbLocal().SetDescripcioDetall((int)canviat.Codi, "Informe");
            local.UpdateTancament((int)esborrat.Codi, false);
            await sync.DownloadUploadSync();

            List<Registres> online = await AlServidor(usuari);
            Assert.Equal("Informe", online.Single(r => r.Codi == local.GetRegistreById((int)canviat.Codi).CodiServidor).Descripcio);
            Assert.False(online.Single(r => r.Codi == local.GetRegistreById((int)esborrat.Codi).CodiServidor).Actiu);
            // After the second sync no record is left waiting to upload; a null result counts as
            // empty.
            Assert.Empty(local.GetRegistresToUpdateUpload((int)usuari.Codi, (int)usuari.GrupId) ?? new List<RegistreOriginal>());
        }

        [Fact]
        public async Task RegistreNomesAlServidor_Baixa()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            // Written straight to the server, as another machine would, so the local database has
            // no copy of it.
            await new RegistresDbSet().InsertRegistres(new List<RegistreOriginal>
            {
                new RegistreOriginal { GrupId = usuari.GrupId, UsuariId = usuari.Codi, Descripcio = "Des d'un altre equip", DataInici = DateTime.Now.AddHours(-2), DataIniciReal = DateTime.Now.AddHours(-2), DataFinal = DateTime.Now.AddHours(-1), DataFinalReal = DateTime.Now.AddHours(-1), TempsTotal = "01:00:00", Actiu = true }
            });

            await sync.DownloadUploadSync();
            await sync.DownloadUploadSync();

            // Single proves the record came down once, not duplicated.
            Registres baixat = (await local.GetRegistres((int)usuari.Codi, 182, usuari.GrupId)).Single();
            Assert.Equal("Des d'un altre equip", baixat.Descripcio);
            Assert.Equal((await AlServidor(usuari)).Single().Codi, baixat.CodiServidor);
        }

        [Fact]
        public async Task SincronitzacioForcada_TornaAEnviarElsDarrersDies()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            Registres registre = await TascaFeta(usuari, "Original");
            await sync.DownloadUploadSync();

            // The server's copy changes; only the forced sync sends the local one again.
            RegistreOriginal copia = local.GetRegistresToUpdateUpload((int)usuari.Codi, (int)usuari.GrupId, true).Single();
            copia.Descripcio = "Canviat al servidor";
            await new RegistresDbSet().UpdateRegistres(new List<RegistreOriginal> { copia });

            // Only the forced sync resends the local record, restoring Original on the server
            // while the local record keeps it.
            await sync.DownloadUploadSync(true);

            Assert.Equal("Original", (await AlServidor(usuari)).Single().Descripcio);
            Assert.Equal("Original", local.GetRegistreById((int)registre.Codi).Descripcio);
        }

        [Fact]
        public async Task SenseServidor_TotQuedaLocal()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            Registres registre = await TascaFeta(usuari, "Fora de línia");
            // An unreachable server URL, so the sync cannot upload and the record stays unlinked.
            Settings.Default["URL"] = "http://127.0.0.1:9";

            await sync.DownloadUploadSync();

            Registres desat = local.GetRegistreById((int)registre.Codi);
            Assert.Equal(0, desat.CodiServidor);
            // Restoring the test server's URL lets the next sync upload the record that stayed
            // local.
            Settings.Default["URL"] = Entorn.Api;
            await sync.DownloadUploadSync();
            Assert.NotEqual(0, local.GetRegistreById((int)registre.Codi).CodiServidor);
        }

        [Fact]
        public async Task OmplirTaules_PortaClientsProjectesIDescripcions()
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            await new ContactesDbSet().InserirContacte(new Contacte { GrupId = usuari.GrupId, idClient = "C-1", Nom = "Fusteria Pla", OrigenDades = "0" });
            await new ProjectesDbSet().InserirProjecte(new Projecte { GrupId = usuari.GrupId, idProjecte = "P-1", idClient = "C-1", NomClient = "Fusteria Pla", Descripcio = "Web nova", OrigenDades = "0" });
            await new DescripcionsDbSet().InserirDescripcio(new RegDescripcions { GrupId = usuari.GrupId, DescripcioId = "D-1", Descripcio = "Suport", OrigenDades = "1", Actiu = 1 });

            // Copies the server's contacts, projects and descriptions into the local tables, which
            // the asserts below read back by id and group.
            await new LoadCombo().OmplirTaules(true, true);

            Assert.Equal("Fusteria Pla", new ContactesDbLocal().GetContacte("C-1").Nom);
            Assert.Equal("Web nova", (await new ProjectesDbLocal().GetProjectesLocal(usuari.GrupId, "", "0", "1")).Single().Descripcio);
            Assert.Equal("Suport", (await new DescripcionsDbLocal().GetDescripcionsLocal(usuari.GrupId, "1", "1")).Single().Descripcio);
            Assert.Equal(5, new ConfigDbLocal().GetConfig().Count);
        }
    }
}
