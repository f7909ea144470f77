/*
 * Drives the program's windows end to end on the single window thread that Entorn.AlFilDeFinestres
 * provides. Each test opens a form, fills its controls, and fires handlers either by name through
 * Clicar or through PerformClick and reflection. It then polls with Entorn.Esperar until the local
 * SQLite data, the API at Entorn.Api, or the text of the open alerts shows the expected result.
 * Some handlers open a modal dialog that holds the test's own code until it closes. For those,
 * FinsQueFet schedules a timer step before the click, and that step answers or closes the dialog.
 * The tests share Settings.Default and the open forms, so they depend on Entorn running them one
 * at a time and disposing every window between them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using Xunit;
using static EvdaLio.Tests.FormularisTests;

namespace EvdaLio.Tests
{
    /// <summary>
    /// The jobs as a user runs them: through the windows' own handlers, against the stand-in.
    /// </summary>
    public class FeinesTests
    {
        /// <summary>
        /// Joins the direct Label children of every open frmAlert with "|". One Contains check can
        /// then find any of several alerts shown at the same moment, as in the register checks
        /// where three appear together. When no alert is open the result is "".
        /// </summary>
        private static string Alertes() => string.Join("|", Application.OpenForms.OfType<frmAlert>().SelectMany(a => a.Controls.OfType<Label>()).Select(l => l.Text));

        // A domain ending of four letters, as valid as one of two or three.
        private static string EmailNou() => "f" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.info";

        /// <summary>
        /// Follows sign-up and sign-in from an empty database: invalid register input, a good
        /// registration, a wrong password and password recovery. A correct login must then leave a
        /// grouped local user and open frmEvdaLio.
        /// </summary>
        [Fact]
        public void RegistreILogin_DesDeLaFinestraDInici() => Entorn.AlFilDeFinestres(async () =>
        {
            // A new database file, so the only local user and token are the ones this test's
            // clicks create.
            Entorn.BaseDadesNova();
            frmIniciSessio inici = new frmIniciSessio();
            inici.Show();
            // A new address each run, so registering on the shared API never meets an account from
            // an earlier run.
            string email = EmailNou();

            // Each check of the register panel raises its own alert and sends nothing.
            Control<TextBox>(inici, "txtRegistrarNom").Text = "";
            Control<TextBox>(inici, "txtRegistrarEmail").Text = "no-es-un-email";
            Control<TextBox>(inici, "txtRegistrarPasswd").Text = "curta";
            Clicar(inici, "btnRegistrarCompte_Click");
            // All three messages are awaited together, because empty name, bad email and short
            // password each raise their own alert from one click. Esperar pumps messages for up to
            // 10 s by default.
            Assert.True(Entorn.Esperar(() => Alertes().Contains("Format del email incorrecte!") && Alertes().Contains("La contrasenya ha de tenir més de 6 caràcters") && Alertes().Contains("Ha d'omplir el nom")));

            Control<TextBox>(inici, "txtRegistrarNom").Text = "Marta";
            Control<TextBox>(inici, "txtRegistrarEmail").Text = email;
            Control<TextBox>(inici, "txtRegistrarPasswd").Text = "secret123";
            Clicar(inici, "btnRegistrarCompte_Click");
            Assert.True(Entorn.Esperar(() => Alertes().Contains("Registrat correctament!")));

            Control<TextBox>(inici, "txtLoginEmail").Text = email;
            Control<TextBox>(inici, "txtLoginPasswd").Text = "dolenta";
            Clicar(inici, "btnLogin_Click");
            Assert.True(Entorn.Esperar(() => Alertes().Contains("L'email o la contrasenya són incorrectes")));
            // After a refused login no token is stored, so CheckToken gives the empty string.
            Assert.Equal("", new CheckDatabase().CheckToken());

            // Recovery uses the email still in txtLoginEmail, which is the address registered
            // above.
            Clicar(inici, "lblLoginRecuperar_Click");
            Assert.True(Entorn.Esperar(() => Alertes().Contains("Comprova el correu electrònic!")));

            // With no group yet, the login creates a personal one and opens the main window.
            Control<TextBox>(inici, "txtLoginPasswd").Text = "secret123";
            // The password is corrected and the same login button clicked again. The user has no
            // group yet, which is the case the comment above describes.
            Clicar(inici, "btnLogin_Click");
            frmEvdaLio principal = Obert<frmEvdaLio>();
            Usuari usuari = new CheckDatabase().GetUsuariLocal();
            Assert.Equal(email, usuari.Email);
            Assert.NotEqual(0, usuari.GrupId);
            // ComprovarUsuari is true here and must turn false after sign-out in
            // Configuracio_TancarSessio.
            Assert.True(new PreLoginApp().ComprovarUsuari());
        });

        /// <summary>
        /// Starts and stops the timer, checks the redrawn list and its layout, then checks a task
        /// longer than a day and the required-client rule.
        /// </summary>
        [Fact]
        public void Cronometre_IniciaIAturaLaTascaIDibuixaLaLlista() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Control<TextBox>(principal, "txtMainDescripcio").Text = "Trucada";

            // The first ClicarCron without a time starts a task at the current moment. The next
            // call stops it, as the asserts that follow show.
            await principal.ClicarCron();
            Registres activa = await new Cron().ComprovarTascaActiva();
            Assert.Equal("Trucada", activa.Descripcio);
            // The total label must leave 00:00:00 within 3 s, which only happens while Esperar
            // lets the running timer tick.
            Assert.True(Entorn.Esperar(() => Control<Label>(principal, "lblMainTempsTotal").Text != "00:00:00", 3000));

            await principal.ClicarCron();
            Assert.Null(await new Cron().ComprovarTascaActiva());
            await principal.RefrescarMain();
            // Find with true searches nested controls. "Últims 4" is the plain filter, and
            // LlistaPrincipal_VeureMesObrirGrupsIReprendre sees "Últims 6" after Veure més.
            Assert.Contains(principal.Controls.Find("lblMainInfo", true).Cast<Label>(), l => l.Text.StartsWith("Filtre: Últims 4"));
            // Each day's total lies whole inside the list, 10 px from its right edge.
            Panel llista = Control<Panel>(principal, "panel1");
            // Rows without a day total keep an empty text, so only filled totals are measured.
            Control[] totals = principal.Controls.Find("lblMainAvuiCron", true).Where(l => l.Text != "").ToArray();
            Assert.NotEmpty(totals);
            // Right is Left plus Width. For example, a list 400 px wide needs every total's Right
            // at 390.
            Assert.All(totals, l => Assert.Equal(llista.Width - 10, l.Right));

            // A task of more than a day keeps its whole days apart from the time.
            Control<TextBox>(principal, "txtMainDescripcio").Text = "Inventari";
            // Started 26 hours ago. On stopping, 26 h splits into 1 whole day plus 02:00, and the
            // final seconds digit is left open for the time the test itself takes.
            await principal.ClicarCron(DateTime.Now.AddHours(-26));
            long llarga = (await new Cron().ComprovarTascaActiva()).Codi;
            await principal.ClicarCron();
            Assert.Equal(1, new RegistresDbLocal().GetRegistreById((int)llarga).DiesTotal);
            Assert.StartsWith("02:00:0", new RegistresDbLocal().GetRegistreById((int)llarga).TempsTotal);

            // With a client required and none shown, the timer does not start.
            await new ConfigDbLocal().InsertOrUpdateConfig("ClientObligatori", "1");
            await principal.ClicarCron();
            Assert.Null(await new Cron().ComprovarTascaActiva());
            Assert.Contains("El client és obligatori!", Alertes());
        });

        /// <summary>
        /// Works offline first, then checks that the offline entry uploads when the URL works again
        /// and that losing the connection is reported.
        /// </summary>
        [Fact]
        public void Connexio_FeinaSenseXarxaPujaQuanTorna() => Entorn.AlFilDeFinestres(async () =>
        {
            try
            {
                // The window opens without a reachable server, so the stopped task stays local.
                frmEvdaLio principal = await FinestraPrincipal(senseServidor: true);
                Usuari usuari = new CheckDatabase().GetUsuariLocal();
                Control<TextBox>(principal, "txtMainDescripcio").Text = "Sense xarxa";
                await principal.ClicarCron(DateTime.Now.AddMinutes(-10));
                await principal.ClicarCron();
                // Picked by its description. A CodiServidor of 0 means the server has not given
                // the entry a code yet.
                Registres registre = (await new RegistresDbLocal().GetRegistres((int)usuari.Codi, 182, usuari.GrupId)).Single(r => r.Descripcio == "Sense xarxa");
                Assert.Equal(0, registre.CodiServidor);

                // Putting the working URL back lets CheckConnexio succeed, set the status to
                // Online, raise the alert and upload the pending entry.
                Properties.Settings.Default["URL"] = Entorn.Api;
                Assert.True(await principal.CheckConnexio());
                Assert.Equal("Online", Control<Label>(principal, "lblMainStatus").Text);
                Assert.Contains("Torna a tenir connexió", Alertes());
                Assert.NotEqual(0, new RegistresDbLocal().GetRegistreById((int)registre.Codi).CodiServidor);

                // Started offline, the window keeps its Catalan texts.
                Properties.Settings.Default["URL"] = "http://127.0.0.1:9";
                Assert.False(await principal.CheckConnexio());
                Assert.Contains("Sense connexió", Alertes());
            }
            finally
            {
                // Settings.Default is shared by every later test, so the working URL is restored
                // even when an assert throws.
                Properties.Settings.Default["URL"] = Entorn.Api;
            }
        });

        /// <summary>
        /// Seeds older entries, then checks the list order, the wider filter, the grouped rows
        /// across redraws and resuming a task from its row.
        /// </summary>
        [Fact]
        public void LlistaPrincipal_VeureMesObrirGrupsIReprendre() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Cron cron = new Cron();
            // Mid-morning of each day, so that no entry falls on the day of the window's own entry,
            // which is yesterday's when the test runs soon after midnight.
            foreach (int dies in new[] { 2, 2, 3, 5 })
            {
                await cron.Iniciar("", "", "Fa " + dies + " dies", DateTime.Today.AddDays(-dies).AddHours(10));
                await cron.Stop("Fa " + dies + " dies", "", "", DateTime.Today.AddDays(-dies).AddHours(11));
            }
            await principal.RefrescarMain();
            string Files() => string.Join(",", principal.Controls.Find("lblMainTitolTag", true).Select(l => l.Text));
            // Oldest first. The default filter hides "Fa 5 dies", and the two "Fa 2 dies" entries
            // share one row.
            Assert.Equal("Fa 3 dies,Fa 2 dies,Ahir", Files());

            // Veure més widens the filter to 6 days, which brings in the entry from 5 days back.
            principal.Controls.Find("btnMainVeureMes", true).Cast<Button>().Single().PerformClick();
            Assert.True(Entorn.Esperar(() => Files() == "Fa 5 dies,Fa 3 dies,Fa 2 dies,Ahir"));
            Assert.Equal("Filtre: Últims 6 dies", principal.Controls.Find("lblMainInfo", true).Single().Text);

            // The two entries of one day make a group that opens on a click, after a redraw too.
            for (int cop = 0; cop < 2; cop++)
            {
                // A redraw lets go of every row it replaces.
                Control[] abans = Control<Panel>(principal, "panel1").Controls.Cast<Control>().ToArray();
                // RefrescarMain disposes the rows it replaces, which the next assert checks across
                // the whole panel.
                await principal.RefrescarMain();
                Assert.All(abans, c => Assert.True(c.IsDisposed));
                // The group's button shows its entry count, so "2" picks the day with two entries.
                principal.Controls.Find("btnMainCountTag", true).Cast<Button>().Single(b => b.Text == "2").PerformClick();
                // Each entry's start and end labels share one name.
                Assert.Equal(4, principal.Controls.Find("lblDetallDataInici", true).Length);
            }

            // A row's play button starts its task again.
            principal.Controls.Find("lblMainTitolTag", true).First(l => l.Text == "Fa 3 dies").Parent.Controls.OfType<Button>().Single(b => b.Name.StartsWith("btnMainCronTag")).PerformClick();
            // Polled, because the click's handler finishes asynchronously.
            Assert.True(Entorn.Esperar(() => new Cron().ComprovarTascaActiva().Result?.Descripcio == "Fa 3 dies"));
        });

        /// <summary>
        /// Changes the grouping, the idle minutes and the language from frmConfig and checks that
        /// the main window follows each one.
        /// </summary>
        [Fact]
        public void Configuracio_AgrupacioMinutsIIdioma() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Clicar(principal, "btnConfig_Click");
            frmConfig config = Obert<frmConfig>();

            Clicar(config, "rb3ConfigGrup_Click");
            // The third radio button stores the value "2", and the main window's AgrupacioId must
            // match it.
            Assert.True(Entorn.Esperar(() => new ConfigDbLocal().GetConfigOpcio("Agrupacio").Valor == "2"));
            Assert.Equal(2, principal.AgrupacioId);

            // A new language reopens the main window in it.
            ComboBox idiomes = Control<ComboBox>(config, "cmbConfigIdioma");
            // The language list fills asynchronously. Three items shows it has finished loading.
            Assert.True(Entorn.Esperar(() => idiomes.Items.Count == 3));

            // Idle minutes are kept as typed; what is not a number is refused.
            Control<TextBox>(config, "txtConfigTempsInact").Text = "15";
            Assert.Equal("15", new ConfigDbLocal().GetConfigOpcio("TempsInactiu").Valor);
            Assert.Equal(15, principal.MinutsInactivitat);
            // A non-numeric value raises an alert and leaves the stored 15 unchanged.
            Control<TextBox>(config, "txtConfigTempsInact").Text = "quinze";
            Assert.True(Entorn.Esperar(() => Alertes().Contains("Ha de ser un valor númèric!")));
            Assert.Equal("15", new ConfigDbLocal().GetConfigOpcio("TempsInactiu").Valor);
            // Index 1 is expected to be es-ES. Committing it stores the language locally, opens a
            // new visible frmEvdaLio in that language and hides the old one.
            idiomes.SelectedIndex = 1;
            Clicar(config, "cmbConfigIdioma_SelectionChangeCommitted");
            Assert.Equal("es-ES", new CheckDatabase().GetUsuariLocal().NomIdioma);
            Assert.True(Entorn.Esperar(() => Application.OpenForms.OfType<frmEvdaLio>().Any(f => f != principal && f.Visible && f.idioma == "es-ES")));
            Assert.False(principal.Visible);
        });

        /// <summary>
        /// Renames the personal group from the settings, then switches to another group and follows
        /// the chain of windows that reopen.
        /// </summary>
        [Fact]
        public void Configuracio_ReanomenaElGrupIEnCanvia() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Usuari usuari = new CheckDatabase().GetUsuariLocal();
            Clicar(principal, "btnConfig_Click");
            frmConfig config = Obert<frmConfig>();

            // A personal group can be renamed from the first opening of the settings.
            Button editar = Control<Button>(config, "btnConfigEditarNomGrup");
            // Waiting for the three languages, with up to 20 s, is taken as the sign that the
            // settings finished loading before the edit button is checked.
            Assert.True(Entorn.Esperar(() => Control<ComboBox>(config, "cmbConfigIdioma").Items.Count == 3, 20000));
            Assert.True(editar.Visible);
            editar.PerformClick();
            TextBox nom = Control<TextBox>(config, "txtConfigNomGrup");
            Assert.True(nom.Enabled && !nom.ReadOnly, "No es pot escriure el nom del grup");
            nom.Text = "Taller";
            Control<Button>(config, "btnConfigConfirmarNom").PerformClick();
            Assert.True(Entorn.Esperar(() => Alertes().Contains("Canvis guardats correctament!")));
            Assert.Equal("Taller", (await new DbSet.GrupsDbSet().GetGrup(usuari.GrupId)).Nom);
            // Reopened, so the name must come back from stored data rather than from the text box
            // typed into.
            config.Close();
            Clicar(principal, "btnConfig_Click");
            config = Obert<frmConfig>();
            Assert.True(Entorn.Esperar(() => Control<TextBox>(config, "txtConfigNomGrup").Text == "Taller", 20000));

            // Changing group opens the groups window; the chosen group reopens the main window,
            // whose "..." opens new settings.
            int segon = await new DbSet.GrupsDbSet().CrearGrup(new Grups { Nom = "Segon", Descripcio = "Segon", TipusGrup = 1, Actiu = true, UsuariId = (int)usuari.Codi });
            bool triat = false, principalNova = false;
            frmConfig configNova = null;
            // Scheduled before the click, because btnConfigCanviGrup opens windows as dialogs and
            // Clicar does not return until they close.
            FinsQueFet(() =>
            {
                Button segonGrup = Application.OpenForms.OfType<frmGrupsTreball>().FirstOrDefault(f => f.Visible)?.Controls.Find("panelSeleccioGrup", true).Single().Controls.OfType<Button>().FirstOrDefault(b => b.Text.StartsWith("Segon"));
                // triat makes sure "Segon" is clicked only once, even though the step keeps
                // running every 200 ms.
                if (!triat && segonGrup != null)
                {
                    triat = true;
                    segonGrup.PerformClick();
                }
                frmEvdaLio nova = Application.OpenForms.OfType<frmEvdaLio>().FirstOrDefault(f => f.Visible && f != principal);
                if (nova != null)
                {
                    principalNova = true;
                    Control<Button>(nova, "btnConfig").PerformClick();
                    configNova = Application.OpenForms.OfType<frmConfig>().FirstOrDefault(f => f.Visible);
                    // Setting DialogResult on a modal form closes it, which lets Clicar at the
                    // next line return.
                    nova.DialogResult = DialogResult.Cancel;
                }
                return principalNova;
            });
            Clicar(config, "btnConfigCanviGrup_Click");
            Assert.True(principalNova);
            // The old settings ended with the old main window, so these are new ones.
            Assert.NotNull(configNova);
            // The settings opened from the new main window must be a different instance from the
            // old one.
            Assert.NotSame(config, configNova);
            Assert.Equal(segon, new CheckDatabase().GetUsuariLocal().GrupId);
        });

        /// <summary>
        /// Runs the step every 200 ms on the windows' thread until it says it is done. The
        /// program's dialogs hold the test's own code until they close, but its timers still run.
        /// </summary>
        private static void FinsQueFet(Func<bool> pas)
        {
            // A System.Windows.Forms timer, so Tick runs on the window thread, including inside a
            // modal dialog's own message loop.
            Timer rellotge = new Timer { Interval = 200 };
            rellotge.Tick += (s, e) =>
            {
                // Stopped while the step runs. A step that itself opens a dialog, or takes longer
                // than 200 ms, is then not entered a second time.
                rellotge.Stop();
                if (!pas())
                {
                    // Restarted only while the step returns false. Once it returns true the timer
                    // stays stopped for good.
                    rellotge.Start();
                }
            };
            rellotge.Start();
        }

        /// <summary>
        /// Answers the first message box it finds, and then stops checking.
        /// </summary>
        private static void RespondreSi() => FinsQueFet(() =>
        {
            // Message boxes are found by their runtime type name.
            Form pregunta = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            if (pregunta != null)
            {
                // Setting DialogResult to Yes closes the box as if Yes had been pressed.
                pregunta.DialogResult = DialogResult.Yes;
            }
            return pregunta != null;
        });

        /// <summary>
        /// Signing out after a Yes to the confirmation must clear the token and close every window.
        /// </summary>
        [Fact]
        public void Configuracio_TancarSessio() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Clicar(principal, "btnConfig_Click");
            // Set up before the click, because the confirmation blocks Clicar until it is
            // answered.
            RespondreSi();
            Clicar(Obert<frmConfig>(), "btnConfigTancarSessio_Click");
            Assert.Equal("", new CheckDatabase().CheckToken());
            Assert.False(new PreLoginApp().ComprovarUsuari());
            Assert.Empty(Application.OpenForms);
        });

        /// <summary>
        /// Deletes the local database from the settings, with the database placed where the program
        /// keeps it.
        /// </summary>
        [Fact]
        public void Configuracio_EsborraLaBaseDeDadesLocal() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            // The program keeps its database beside it, as database.db in the working folder.
            Entorn.EnCarpetaNova(() =>
            {
                // Takes the file path out of the connection string. For example, "Data
                // Source=/tmp/evdalio-x.db;Version=3;" gives "/tmp/evdalio-x.db", which is then
                // copied into the new working folder.
                File.Copy(Properties.Settings.Default.SQLite_Conn.Split(';')[0].Substring("Data Source=".Length), "database.db");
                // A relative path, so it resolves against the folder EnCarpetaNova has just made
                // current.
                Properties.Settings.Default["SQLite_Conn"] = "Data Source=database.db;Version=3;";
                Clicar(principal, "btnConfig_Click");
                RespondreSi();
                Clicar(Obert<frmConfig>(), "btnConfigEliminarBD_Click");
                Assert.False(File.Exists("database.db"));
                Assert.Empty(Application.OpenForms);
            });
        });

        /// <summary>
        /// Edits an entry through frmDetall: its description, its span, a new client, and finally
        /// deleting it.
        /// </summary>
        [Fact]
        public void Detall_EditaLaDescripcio() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Usuari usuari = new CheckDatabase().GetUsuariLocal();
            // The new user's only entry is the one set up with the main window.
            Registres registre = (await new RegistresDbLocal().GetRegistres((int)usuari.Codi, 182, usuari.GrupId)).Single();
            frmDetall detall = ObrirDetall(principal, registre);

            // Setting Text saves on its own, so the stored description is polled.
            Control<TextBox>(detall, "txtDetallDescripcio").Text = "Ahir revisat";
            Assert.True(Entorn.Esperar(() => new RegistresDbLocal().GetRegistreById((int)registre.Codi).Descripcio == "Ahir revisat"));

            // A span of more than a day keeps the time past its whole days, whichever clock time
            // is later: a new start just after the end's clock time, then an end just before the
            // start's.
            DateTimePicker inici = Control<DateTimePicker>(detall, "dtpDetallDataInici"), final = Control<DateTimePicker>(detall, "dtpDetallDataFinal");
            Assert.Contains(registre.DataInici.Value.ToString("HH:mm:ss"), inici.Text);
            // Two days back plus one minute. For example, with an end of 12:00 on Monday, the
            // start becomes 12:01 on Saturday, giving 1 day and 23:59:00.
            inici.Value = final.Value.AddDays(-2).AddMinutes(1);
            Clicar(detall, "dtpDetallDataInici_Leave");
            Assert.True(Entorn.Esperar(() => new RegistresDbLocal().GetRegistreById((int)registre.Codi).DiesTotal == 1));
            Assert.StartsWith("23:59:00", new RegistresDbLocal().GetRegistreById((int)registre.Codi).TempsTotal);
            // Three days after the new start, minus two minutes. From Saturday 12:01 that gives
            // Tuesday 11:59, which is 2 days and 23:58:00.
            final.Value = inici.Value.AddDays(3).AddMinutes(-2);
            Clicar(detall, "dtpDetallDataFinal_LeaveAsync");
            Assert.True(Entorn.Esperar(() => new RegistresDbLocal().GetRegistreById((int)registre.Codi).DiesTotal == 2));
            Assert.StartsWith("23:58:00", new RegistresDbLocal().GetRegistreById((int)registre.Codi).TempsTotal);

            // A new client made from the detail goes to the entry, the local list and the server.
            Clicar(detall, "btnDetallAfegirClient_Click");
            Assert.True(Control<Panel>(detall, "pnlDetallTercerCrear").Visible);
            Control<TextBox>(detall, "txtDetallNomCrear").Text = "Fusteria Pla";
            Clicar(detall, "btnDetallCrearConfirmar_Click");
            Assert.True(Entorn.Esperar(() => Control<TextBox>(detall, "txtDetallClient").Text == "Fusteria Pla"));
            Assert.True(Entorn.Esperar(() => new ContactesDbLocal().GetContactesDataTable("Fusteria").Rows.Count == 1));
            // Gives the upload a second to happen before the API's client list is read.
            Entorn.Esperar(() => false, 1000);
            Assert.Contains(await new DbSet.ContactesDbSet().GetContactes(usuari.GrupId, ""), c => c.Nom == "Fusteria Pla");

            Clicar(detall, "lblDetallEliminar_Click");
            // Deleting marks the entry inactive rather than removing its row.
            Assert.True(Entorn.Esperar(() => !new RegistresDbLocal().GetRegistreById((int)registre.Codi).Actiu));

        });

        /// <summary>
        /// Checks that, in English, a new detail takes the running task's description and its exact
        /// start time.
        /// </summary>
        [Fact]
        public void Detall_NouAmbTascaEnMarxaEnAngles() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            // English dates put the month first; the task began on a day past the 12th.
            new Helpers.CanviarIdioma().ChangeLanguage("en-US");
            // Goes back to the last day of the previous month, then 3 more days. For example, from
            // 15 March this gives 25 February, and a day above 12 cannot be read as a month.
            DateTime inici = DateTime.Today.AddDays(-DateTime.Today.Day - 3).AddHours(9);
            Control<TextBox>(principal, "txtMainDescripcio").Text = "Auditoria";
            await principal.ClicarCron(inici);

            principal.ObrirNouDetall();
            frmDetall detall = Obert<frmDetall>();
            Assert.True(Entorn.Esperar(() => Control<TextBox>(detall, "txtDetallDescripcio").Text == "Auditoria"));
            Entorn.Esperar(() => false, 500);
            // Compared after a short wait, so any late refresh of the picker has run first.
            Assert.Equal(inici, Control<DateTimePicker>(detall, "dtpDetallDataInici").Value);
        });

        /// <summary>
        /// Calls the main window's non-public ObrirDetall, then waits until the detail's main panel
        /// is visible.
        /// </summary>
        private static frmDetall ObrirDetall(frmEvdaLio principal, Registres registre)
        {
            typeof(frmEvdaLio).GetMethod("ObrirDetall", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(principal, new object[] { registre });
            frmDetall detall = Obert<frmDetall>();
            Assert.True(Entorn.Esperar(() => Control<Panel>(detall, "pnlDetallPrincipal").Visible));
            return detall;
        }

        /// <summary>
        /// Opens a create panel with the given add button, types the name and confirms it.
        /// </summary>
        private static void Crear(frmDetall detall, string boto, string nom)
        {
            Clicar(detall, boto);
            Control<TextBox>(detall, "txtDetallNomCrear").Text = nom;
            Clicar(detall, "btnDetallCrearConfirmar_Click");
        }

        /// <summary>
        /// Creates a client, a project and descriptions, edits and deletes rows in the search list,
        /// then deletes and reactivates the entry.
        /// </summary>
        [Fact]
        public void Detall_ProjectesDescripcionsLlistesIReactivar() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Usuari usuari = new CheckDatabase().GetUsuariLocal();
            Registres registre = (await new RegistresDbLocal().GetRegistres((int)usuari.Codi, 182, usuari.GrupId)).Single();
            frmDetall detall = ObrirDetall(principal, registre);

            Crear(detall, "btnDetallAfegirClient_Click", "Fusteria Pla");
            Assert.True(Entorn.Esperar(() => Control<TextBox>(detall, "txtDetallClient").Text == "Fusteria Pla"));
            Crear(detall, "btnDetallAfegirProjecte_Click", "Taulells");
            Assert.True(Entorn.Esperar(() => new RegistresDbLocal().GetRegistreById((int)registre.Codi).NomProjecte == "Taulells"));
            // The stand-in of the tests gives the group fixed descriptions, so their buttons show.
            Assert.True(Control<Button>(detall, "btnDetallAfegirDescripcio").Visible && Control<Button>(detall, "btnDetallCercarDescripcio").Visible);
            Crear(detall, "btnDetallAfegirDescripcio_Click", "Reunió setmanal");
            Assert.True(Entorn.Esperar(() => new RegistresDbLocal().GetRegistreById((int)registre.Codi).Descripcio == "Reunió setmanal", 8000));

            // The fixed descriptions list opens and deletes its selected row.
            Clicar(detall, "btnDetallCercarDescripcio_Click");
            // The description just created is the current row of the list.
            Assert.Equal("Reunió setmanal", Control<DataGridView>(detall, "dgvDetallFiltre").CurrentRow.Cells[0].Value);
            Clicar(detall, "btnDetallEliminarRegistre_Click");
            Assert.True(Entorn.Esperar(() => new DescripcionsDbLocal().GetDescripcionsDataTable((int)usuari.GrupId).Rows.Count == 0));
            Clicar(detall, "btnDetallCancelarFiltre_Click");
            // A new description with _ in it is a text of its own, not a pattern for another.
            Crear(detall, "btnDetallAfegirDescripcio_Click", "Visita client");
            // Each count is polled for up to 8 s. Reaching 2 shows the name containing _ was
            // stored beside "Visita client" rather than matched to it.
            Assert.True(Entorn.Esperar(() => new DescripcionsDbLocal().GetDescripcionsDataTable((int)usuari.GrupId).Rows.Count == 1, 8000));
            Crear(detall, "btnDetallAfegirDescripcio_Click", "Visita_client");
            Assert.True(Entorn.Esperar(() => new DescripcionsDbLocal().GetDescripcionsDataTable((int)usuari.GrupId).Rows.Count == 2, 8000));

            // Deleting another client from the list leaves the entry's project as it is.
            await new ContactesDbLocal().InserirContacte("Serralleria Puig", (int)usuari.GrupId);
            Clicar(detall, "btnDetallCercarClient_Click");
            Control<TextBox>(detall, "txtDetallFiltre").Text = "Serralleria";
            DataGridView llista = Control<DataGridView>(detall, "dgvDetallFiltre");
            // Looked up again on every call, because the list's rows change as the filter and
            // deletes apply.
            DataGridViewRow Fila() => llista.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells[0].Value == "Serralleria Puig");
            Assert.True(Entorn.Esperar(() => Fila() != null));
            llista.CurrentCell = Fila().Cells[0];
            Clicar(detall, "btnDetallEliminarRegistre_Click");
            Assert.True(Entorn.Esperar(() => Fila() == null));
            // An extra second lets any follow-up of the delete run before the project is checked.
            Entorn.Esperar(() => false, 1000);
            Assert.Equal("Taulells", new RegistresDbLocal().GetRegistreById((int)registre.Codi).NomProjecte);
            Clicar(detall, "btnDetallCancelarFiltre_Click");

            // A client found in the search list is renamed there; the entry shows the new name.
            Clicar(detall, "btnDetallCercarClient_Click");
            Control<TextBox>(detall, "txtDetallFiltre").Text = "Fust";
            // Opens the current search row for editing, and confirming renames the client the
            // entry uses.
            Clicar(detall, "btnDetallEditarGraella_Click");
            Control<TextBox>(detall, "txtDetallNomCrear").Text = "Fusteria Pla SL";
            Clicar(detall, "btnDetallCrearConfirmar_Click");
            Assert.True(Entorn.Esperar(() => new RegistresDbLocal().GetRegistreById((int)registre.Codi).NomContacte == "Fusteria Pla SL"));

            Clicar(detall, "lblDetallEliminar_Click");
            // Deleting closes the detail and leaves the entry inactive.
            Assert.True(Entorn.Esperar(() => detall.IsDisposed && !new RegistresDbLocal().GetRegistreById((int)registre.Codi).Actiu));
            // Reopened from the reloaded entry, where the activate link puts Actiu back to true.
            Clicar(ObrirDetall(principal, new RegistresDbLocal().GetRegistreById((int)registre.Codi)), "lblDetallActivar_Click");
            Assert.True(Entorn.Esperar(() => new RegistresDbLocal().GetRegistreById((int)registre.Codi).Actiu));
        });

        /// <summary>
        /// Each option of the idle notice, after 25 idle minutes in a task started 40 minutes ago:
        /// the task left running afterwards (its description and how long ago it began, or none)
        /// and the kind of idle period stored.
        /// </summary>
        [Theory]
        [InlineData("btnInactMantenir_Click", 1, "Feina llarga", 40)]
        [InlineData("btnInactDescartar_Click", 2, null, 0)]
        [InlineData("btnInactDescartarCont_Click", 2, "Feina llarga", 0)]
        [InlineData("btnInactAfegirTasca_Click", 4, "", 25)]
        [InlineData("btnInactNovaDescartar_Click", 5, "", 0)]
        public void Inactivitat_CadaOpcio(string boto, long tipus, string descripcioEnMarxa, int minutsEnMarxa) => Entorn.AlFilDeFinestres(async () =>
        {
            // Each run starts a task 40 minutes back and then opens the idle notice by hand.
            frmEvdaLio principal = await FinestraPrincipal();
            Control<TextBox>(principal, "txtMainDescripcio").Text = "Feina llarga";
            await principal.ClicarCron(DateTime.Now.AddMinutes(-40));
            Registres activa = await new Cron().ComprovarTascaActiva();

            // Passes 25 idle minutes, the text "10:00", the running task's code and a new
            // BackgroundSync.
            frmInactivitat inactivitat = new frmInactivitat(principal, TimeSpan.FromMinutes(25), "10:00", (int)activa.Codi, new Helpers.BackgroundSync());
            inactivitat.Show();
            Clicar(inactivitat, boto);

            Assert.True(Entorn.Esperar(() => inactivitat.IsDisposed));
            Registres enMarxa = await new Cron().ComprovarTascaActiva();
            Assert.Equal(descripcioEnMarxa, enMarxa?.Descripcio);
            if (enMarxa != null)
            {
                // A one-minute margin either side, for the time the test itself takes.
                Assert.InRange((DateTime.Now - enMarxa.DataInici.Value).TotalMinutes, minutsEnMarxa - 1, minutsEnMarxa + 1);
            }
            // Read with raw SQL. The database is new for each test, so row 0 is this test's idle
            // period.
            System.Data.DataTable inactius = Consulta("SELECT Tipus, TempsTotal, RegistreId FROM prjInactivitat");
            Assert.Equal(tipus, inactius.Rows[0]["Tipus"]);
            Assert.Equal(activa.Codi, inactius.Rows[0]["RegistreId"]);
            // The idle period stored should be about 25, with one either way allowed.
            Assert.InRange(Convert.ToInt64(inactius.Rows[0]["TempsTotal"]), 24, 26);
        });

        /// <summary>
        /// Opens its own connection on the current SQLite_Conn. The using declarations close it
        /// after Select has filled the table.
        /// </summary>
        private static System.Data.DataTable Consulta(string sql)
        {
            using System.Data.SQLite.SQLiteConnection conn = new System.Data.SQLite.SQLiteConnection(Properties.Settings.Default.SQLite_Conn);
            using System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand { Connection = conn };
            conn.Open();
            return new System.Data.SQLite.SQLiteHelper(cmd).Select(sql);
        }

        /// <summary>
        /// A user with no group creates a personal one from frmGrupsTreball and must end up working
        /// in it, both locally and on the API.
        /// </summary>
        [Fact]
        public void Grups_CreaUnGrupPersonalIElTriaPerTreballar() => Entorn.AlFilDeFinestres(async () =>
        {
            // A user with no group yet is offered the first one.
            Usuari usuari = await Entorn.UsuariConnectat(ambGrup: false);
            frmGrupsTreball grups = new frmGrupsTreball("ca-ES");
            grups.Show();
            Panel seleccio = Control<Panel>(grups, "panelSeleccioGrup");
            // The "+ " button appears only once the groups window has loaded.
            Assert.True(Entorn.Esperar(() => seleccio.Controls.OfType<Button>().Any(b => b.Text.StartsWith("+ "))));
            seleccio.Controls.OfType<Button>().Single(b => b.Text.StartsWith("+ ")).PerformClick();
            Control<TextBox>(grups, "txtGrupsNomGrup").Text = "Projectes propis";

            // The main window opens as a dialog: note it and close it so the test goes on.
            bool principalOberta = false;
            // Scheduled before the click, because the main window opens as a dialog and holds
            // Clicar until it closes.
            FinsQueFet(() =>
            {
                frmEvdaLio principal = Application.OpenForms.OfType<frmEvdaLio>().FirstOrDefault(f => f.Visible);
                if (principal != null)
                {
                    principalOberta = true;
                    principal.DialogResult = DialogResult.Cancel;
                }
                return principalOberta;
            });
            Clicar(grups, "btnGrupsCrearPersonal_Click");

            Assert.True(Entorn.Esperar(() => principalOberta, 20000));
            // The created group is found on the API by name, then checked against both the local
            // user and the server user.
            Grups creat = (await new DbSet.GrupsDbSet().GetGrups(usuari.Codi)).Single(g => g.Nom == "Projectes propis");
            Assert.Equal(creat.Codi, new CheckDatabase().GetUsuariLocal().GrupId);
            Assert.Equal(creat.Codi, (await new DbSet.UsuariDbSet().GetUsuariByEmail(usuari.Email)).GrupId);
        });

        [Fact]
        public void AvisSenseTasca_RepreLaDarrera() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            // Stops Entorn's watcher from closing frmAvisTreball. AlFilDeFinestres sets it back to
            // false after the test.
            Entorn.AvisEsperat = true;
            bool avisObert = false;
            FinsQueFet(() =>
            {
                frmAvisTreball avis = Application.OpenForms.OfType<frmAvisTreball>().FirstOrDefault(f => f.Visible);
                // Waits until the notice's first button is enabled before clicking it.
                if (avis != null && avis.Controls.OfType<Button>().First().Enabled)
                {
                    avisObert = true;
                    avis.Controls.OfType<Button>().First().PerformClick();
                }
                return avisObert;
            });

            // Calls the main window's non-public check handler directly, with a null sender,
            // instead of waiting for its timer.
            typeof(frmEvdaLio).GetMethod("ComprovarTreballActiu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(principal, new object[] { null, EventArgs.Empty });

            Assert.True(Entorn.Esperar(() => avisObert, 20000));
            // "Ahir" is the description of the entry set up with the main window, and it must be
            // running again.
            Assert.True(Entorn.Esperar(() => new Cron().ComprovarTascaActiva().Result?.Descripcio == "Ahir", 10000));
            // The resumed task opens its detail last.
            Obert<frmDetall>();
        });

        /// <summary>
        /// Hides the main window to the tray, shows it again from the tray icon, then exits through
        /// the tray menu.
        /// </summary>
        [Fact]
        public void Safata_AmagaMostraISurt() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Clicar(principal, "btnMainTancar_Click");
            // Closing only hides the window; it is not disposed.
            Assert.False(principal.Visible);
            Assert.False(principal.IsDisposed);

            // A click on the tray icon shows the window again; the tray menu's item exits.
            typeof(frmEvdaLio).GetMethod("notifyIconMain_MouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(principal, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            Assert.True(principal.Visible);
            ContextMenuStrip menu = (ContextMenuStrip)typeof(frmEvdaLio).GetField("contextMenuStrip1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(principal);
            // The menu's first item is the one that exits, which leaves no open forms.
            typeof(frmEvdaLio).GetMethod("contextMenuStrip1_ItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(principal, new object[] { menu, new ToolStripItemClickedEventArgs(menu.Items[0]) });
            Assert.Empty(Application.OpenForms);
        });

        /// <summary>
        /// A left press, a move and a release on the control, each handed on as Mono's message loop
        /// does: through the application's message filters, then to the control if none took it.
        /// </summary>
        private static void ArrossegarAmbElRatoli(Control control)
        {
            // Each pair is a message code with its button state: 1 while the left button is held
            // for the press and the move, and 0 on release.
            foreach ((int missatge, int botons) in new[] { (0x0201, 1), (0x0200, 1), (0x0202, 0) })
            {
                Message m = Message.Create(control.Handle, missatge, (IntPtr)botons, IntPtr.Zero);
                // FilterMessage returns true when a filter has taken the message, and then the
                // control does not see it.
                if (!Application.FilterMessage(ref m))
                {
                    // WndProc is protected, so it is called through reflection.
                    typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { m });
                }
            }
        }

        [Fact]
        public void Arrossegar_TitolDeLaFinestraPrincipal() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            // Both the title label and the drag panel must take a drag without closing or hiding
            // the window.
            ArrossegarAmbElRatoli(Control<Label>(principal, "lblMainTitol"));
            ArrossegarAmbElRatoli(Control<Panel>(principal, "panelMainDrag"));
            Assert.True(principal.Visible);
        });

        [Fact]
        public void Arrossegar_FinestraDInici() => Entorn.AlFilDeFinestres(async () =>
        {
            Entorn.BaseDadesNova();
            frmIniciSessio inici = new frmIniciSessio();
            inici.Show();
            // The same drag on the sign-in window's drag panel.
            ArrossegarAmbElRatoli(Control<Panel>(inici, "panelDrag"));
            Assert.True(inici.Visible);
        });

        [Fact]
        public void Arrossegar_FinestraDeGrups() => Entorn.AlFilDeFinestres(async () =>
        {
            await Entorn.UsuariConnectat();
            frmGrupsTreball grups = new frmGrupsTreball("ca-ES");
            grups.Show();
            // The same drag on the groups window, which needs a signed-in user with a group.
            ArrossegarAmbElRatoli(Control<Panel>(grups, "pnlGrupDrag"));
            Assert.True(grups.Visible);
        });

        /// <summary>
        /// Compares a synced row with one that has not been uploaded yet.
        /// </summary>
        [Fact]
        public void LlistaPrincipal_FilaSincronitzadaMostraElSeuText() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            Usuari usuari = new CheckDatabase().GetUsuariLocal();
            // Waits until the set-up entry has been uploaded, which is when DataTraspassat is
            // filled.
            Assert.True(Entorn.Esperar(() => new RegistresDbLocal().GetRegistres((int)usuari.Codi, 182, usuari.GrupId).Result.Single().DataTraspassat != null));
            Cron cron = new Cron();
            await cron.Iniciar("", "", "Sense pujar", DateTime.Today.AddDays(-2).AddHours(10));
            await cron.Stop("Sense pujar", "", "", DateTime.Today.AddDays(-2).AddHours(11));
            await principal.RefrescarMain();

            // Nothing covers a synced entry's description; an entry not yet synced keeps its warning.
            Label sincronitzada = principal.Controls.Find("lblMainTitolTag", true).Cast<Label>().Single(l => l.Text == "Ahir");
            // No other visible control in the synced row overlaps its title.
            Assert.DoesNotContain(sincronitzada.Parent.Controls.Cast<Control>(), c => c != sincronitzada && c.Visible && c.Bounds.IntersectsWith(sincronitzada.Bounds));
            Label pendent = principal.Controls.Find("lblMainTitolTag", true).Cast<Label>().Single(l => l.Text == "Sense pujar");
            // The pending row shows its warning as a visible 16×16 PictureBox that has a
            // background image.
            Assert.Contains(pendent.Parent.Controls.OfType<PictureBox>(), p => p.Visible && p.Size == new System.Drawing.Size(16, 16) && p.BackgroundImage != null);
        });
    }
}
