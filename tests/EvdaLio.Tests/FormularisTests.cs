/*
 * Drives the program's windows from tests: each test builds its data through the program's own
 * local classes, shows a form, then polls the form's controls until they reach an expected state.
 * Three helpers carry most tests: Clicar invokes a form's private click handlers by reflection,
 * Obert waits for a form of a type to appear in Application.OpenForms, and Control looks a named
 * child control up anywhere in a form's tree. FinestraPrincipal prepares a signed-in user with one
 * finished entry and waits for the main window to finish loading, so later steps can open the
 * config, detail and listing windows from it. The last test feeds raw messages to the keyboard and
 * mouse filters without showing any window.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvdaLio.Helpers;
using EvdaLio.Models;
using Xunit;

namespace EvdaLio.Tests
{
    /// <summary>
    /// Each window opens the way the program opens it, under the X display of the test run.
    /// </summary>
    public class FormularisTests
    {
        /// <summary>
        /// Looks the handler up as a non-public instance method and calls it with a null sender and
        /// EventArgs.Empty; a misspelt name makes GetMethod return null, so the call throws instead
        /// of doing nothing.
        /// </summary>
        internal static void Clicar(object formulari, string metode)
        {
            formulari.GetType().GetMethod(metode, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(formulari, new object[] { null, EventArgs.Empty });
        }

        internal static T Obert<T>() where T : Form
        {
            // The wait's result is asserted, so a window that never opens fails the test with the
            // form type's name instead of hanging.
            Assert.True(Entorn.Esperar(() => Application.OpenForms.OfType<T>().Any()), typeof(T).Name + " no s'ha obert");
            // When several forms of the type are open, Last takes the last one in OpenForms.
            return Application.OpenForms.OfType<T>().Last();
        }

        /// <summary>
        /// Find searches every nested container, and Single throws unless exactly one control has
        /// that name, so a renamed or duplicated control fails loudly; the cast throws if the
        /// control is of another type.
        /// </summary>
        internal static T Control<T>(Form form, string nom) where T : Control => (T)form.Controls.Find(nom, true).Single();

        /// <summary>
        /// Opens the main window of a new user with one entry from an hour ago; senseServidor
        /// opens it with the server out of reach.
        /// </summary>
        internal static async Task<frmEvdaLio> FinestraPrincipal(bool senseServidor = false)
        {
            await Entorn.UsuariConnectat();
            LocalMethods.Cron cron = new LocalMethods.Cron();
            // Every test here checks for an active task before Iniciar is called on a new Cron.
            await cron.ComprovarTascaActiva();
            await cron.Iniciar("", "", "Ahir", DateTime.Now.AddHours(-2));
            await cron.Stop("Ahir", "", "", DateTime.Now.AddHours(-1));
            if (senseServidor)
            {
                // Set before the window is built, so its connection check already sees the
                // unreachable URL.
                Properties.Settings.Default["URL"] = "http://127.0.0.1:9";
            }
            frmEvdaLio principal = new frmEvdaLio();
            principal.Show();
            // The status label is the sign that the window has tested the connection: Online when
            // the server answers, Offline otherwise.
            Assert.True(Entorn.Esperar(() => Control<Label>(principal, "lblMainStatus").Text == (senseServidor ? "Offline" : "Online")), "La finestra principal no ha comprovat la connexió");
            // The load ends by drawing the list of entries, with its notice line.
            Assert.True(Entorn.Esperar(() => principal.Controls.Find("lblMainInfo", true).Any(), 30000), "La llista no s'ha dibuixat");
            return principal;
        }

        [Fact]
        public void SenseSessio_ObreElLogin() => Entorn.AlFilDeFinestres(async () =>
        {
            // A fresh database with no user, so ComprovarUsuari has no session to find.
            Entorn.BaseDadesNova();
            // The start makes the program's database.db in its folder, and no other file.
            string carpeta = Entorn.EnCarpetaNova(() => Assert.False(new PreLogin.PreLoginApp().ComprovarUsuari()));
            // GetFiles is compared as an exact array, so any extra file in the folder fails the
            // test.
            Assert.Equal(new[] { "database.db" }, System.IO.Directory.GetFiles(carpeta).Select(System.IO.Path.GetFileName));
            frmIniciSessio login = new frmIniciSessio();
            login.Show();
            Assert.True(Control<Panel>(login, "pnlLogin").Visible);
            Assert.False(Control<Panel>(login, "pnlRegistrar").Visible);
        });

        [Fact]
        public void FinestraPrincipal_ObreConfiguracioDetallILlistat() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            // The main window is only useful here if the prepared user counts as a signed-in
            // session.
            Assert.True(new PreLogin.PreLoginApp().ComprovarUsuari(), "Sense sessió");

            Clicar(principal, "btnConfig_Click");
            frmConfig config = Obert<frmConfig>();
            // The config form fills its labels after opening, so the name is polled for up to 20
            // seconds.
            Assert.True(Entorn.Esperar(() => Control<Label>(config, "lblConfigNomValue").Text == "Prova", 20000), "Configuració buida");

            principal.ObrirNouDetall();
            frmDetall detall = Obert<frmDetall>();
            Assert.True(Entorn.Esperar(() => Control<Panel>(detall, "pnlDetallPrincipal").Visible), "Detall buit");
            // A new entry has no sync state to show.
            Assert.False(Control<Label>(detall, "lblDetallSyncNom").Visible);

            Clicar(principal, "btnMainPrint_Click");
            Assert.True(Obert<frmLlistat>().Visible);
        });

        [Fact]
        public void GrupsTreball_LlistaElsGrups() => Entorn.AlFilDeFinestres(async () =>
        {
            await Entorn.UsuariConnectat();
            // The form takes its culture name as a string.
            frmGrupsTreball grups = new frmGrupsTreball("ca-ES");
            grups.Show();
            Panel seleccio = Control<Panel>(grups, "panelSeleccioGrup");
            // Groups are listed as buttons in the selection panel; the user's personal group shows
            // as its name followed by (Personal).
            Assert.True(Entorn.Esperar(() => seleccio.Controls.OfType<Button>().Any(b => b.Text == "Prova (Personal)")));
        });

        [Fact]
        public void AvisosIInactivitat_SObren() => Entorn.AlFilDeFinestres(async () =>
        {
            frmEvdaLio principal = await FinestraPrincipal();
            await principal.ClicarCron();
            Registres activa = await new LocalMethods.Cron().ComprovarTascaActiva();

            // Twenty-five idle minutes with the idle start shown as 10:00, which the label must
            // show unchanged.
            frmInactivitat inactivitat = new frmInactivitat(principal, TimeSpan.FromMinutes(25), "10:00", (int)activa.Codi, new BackgroundSync());
            inactivitat.Show();
            Assert.Equal("10:00", Control<Label>(inactivitat, "lblInactHora").Text);

            frmAvisTreball avis = new frmAvisTreball(principal);
            avis.Show();
            Assert.Equal("frmAvisTreball", avis.Name);

            // A new user has no last task to resume.
            Entorn.AvisEsperat = true;
            await Entorn.UsuariConnectat();
            frmAvisTreball senseRegistres = new frmAvisTreball(principal);
            senseRegistres.Show();
            // With no records, the form's first button ends up disabled.
            Assert.True(Entorn.Esperar(() => !senseRegistres.Controls.OfType<Button>().First().Enabled));
        });

        [Fact]
        public void Alerta_EsTancaSola() => Entorn.AlFilDeFinestres(async () =>
        {
            frmAlert alerta = new frmAlert();
            Task mostrada = alerta.setAlert(frmAlert.tipusNoti.Success, "Desat", 300);
            // The alert is visible as soon as setAlert returns its task, before that task is
            // awaited.
            Assert.True(alerta.Visible);
            // A dialog opened at once, as the listing's folder dialog is, outlasts the alert.
            using Form dialeg = new Form();
            bool tancadaAmbDialeg = false;
            // Shown fires inside the modal loop, so the wait runs while the dialog blocks; the
            // alert must dispose itself within three seconds even then.
            dialeg.Shown += (s, e) =>
            {
                tancadaAmbDialeg = Entorn.Esperar(() => alerta.IsDisposed, 3000);
                dialeg.Close();
            };
            dialeg.ShowDialog();
            Assert.True(tancadaAmbDialeg, "L'alerta segueix oberta amb el diàleg");
            // The task from setAlert has completed once the alert has closed itself.
            Assert.True(mostrada.IsCompleted);
        });

        [Fact]
        public void TeclaIRatoli_AvisenDeLActivitat()
        {
            KeyboardInput teclat = new KeyboardInput();
            MouseInput ratoli = new MouseInput();
            int tecles = 0, moviments = 0;
            teclat.KeyBoardKeyPressed += (s, e) => tecles++;
            ratoli.MouseMoved += (s, e) => moviments++;
            DateTime abans = DateTime.Now;

            // Three raw messages with no window handle: one for each filter's event, and a third
            // that neither filter counts.
            Message tecla = Message.Create(IntPtr.Zero, 0x0100, IntPtr.Zero, IntPtr.Zero);
            Message moviment = Message.Create(IntPtr.Zero, 0x0200, IntPtr.Zero, IntPtr.Zero);
            Message altre = Message.Create(IntPtr.Zero, 0x000F, IntPtr.Zero, IntPtr.Zero);
            teclat.PreFilterMessage(ref tecla);
            ratoli.PreFilterMessage(ref moviment);
            teclat.PreFilterMessage(ref altre);
            ratoli.PreFilterMessage(ref altre);

            Assert.Equal(1, tecles);
            Assert.Equal(1, moviments);
            // Filtering the messages also moves the recorded last input time to no earlier than
            // the test's start.
            Assert.True(new TempsInactivitat().GetLastInputTime() >= abans);
        }
    }
}
