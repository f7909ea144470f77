using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvdaLio.DbSet;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using EvdaLio.Properties;
using Xunit;

// The settings, the local database and the open forms are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvdaLio.Tests
{
    /// <summary>
    /// Points the program at a new local database and at the API stand-in (EVDALIO_API, by default
    /// 127.0.0.1:5080), and signs a new user in the way the login form does, with a personal
    /// group unless told not to.
    /// </summary>
    internal static class Entorn
    {
        public static readonly string Api = Environment.GetEnvironmentVariable("EVDALIO_API") ?? "http://127.0.0.1:5080";

        public static string BaseDadesNova()
        {
            string fitxer = Path.Combine(Path.GetTempPath(), "evdalio-" + Guid.NewGuid().ToString("N") + ".db");
            Settings.Default["SQLite_Conn"] = "Data Source=" + fitxer + ";Version=3;";
            Settings.Default["URL"] = Api;
            Assert.True(new CheckDatabase().CheckTaules());
            return fitxer;
        }

        /// <summary>
        /// Runs the step with a new empty folder as the working folder, where the program keeps its
        /// database.db, and gives the folder back.
        /// </summary>
        public static string EnCarpetaNova(Action feina)
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "evdalio-" + Guid.NewGuid().ToString("N")), treball = Environment.CurrentDirectory;
            Directory.CreateDirectory(carpeta);
            Environment.CurrentDirectory = carpeta;
            try
            {
                feina();
            }
            finally
            {
                Environment.CurrentDirectory = treball;
            }
            return carpeta;
        }

        public static async Task<Usuari> UsuariConnectat(bool ambGrup = true)
        {
            BaseDadesNova();
            string email = "u" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.com";
            await new AuthDbSet().SetRegistre(new Registrar { Nom = "Prova", Email = email, Password = "secret123", IdiomaId = "1" });
            Login login = await new AuthDbSet().GetLogin(new Login { Email = email, Password = "secret123", Origen = "APP" });
            Usuari usuari = await new UsuariDbSet().GetUsuariByEmail(email, login.Token);
            new CheckDatabase().CrearToken(login.Token, login.TokenWeb, (int)usuari.Codi, email, (int)usuari.Codi, usuari.GrupId, usuari.NomIdioma, usuari.Nom);
            if (!ambGrup)
            {
                return new CheckDatabase().GetUsuariLocal();
            }
            int grupId = await new GrupsDbSet().CrearGrup(new Grups { Nom = "Prova", Descripcio = "Prova", TipusGrup = 1, Actiu = true, UsuariId = (int)usuari.Codi });
            await new UsuariDbSet().ActualitzarGrup(new Grups { Codi = grupId, UsuariId = (int)usuari.Codi });
            new RegistresDbLocal().UpdateGrupUsuari((int)usuari.Codi, grupId);
            return new CheckDatabase().GetUsuariLocal();
        }

        public static bool AvisEsperat;
        private static readonly System.Collections.Generic.HashSet<Form> vistes = new System.Collections.Generic.HashSet<Form>();
        private static readonly BlockingCollection<Action> feinesFinestres = new BlockingCollection<Action>();
        private static readonly Thread filFinestres = IniciarFilFinestres();

        private static Thread IniciarFilFinestres()
        {
            Thread fil = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // Notes every window while it is open, dialogs inside dialogs too, and closes the
                // no-task reminder that a test does not wait for.
                System.Windows.Forms.Timer vigilant = new System.Windows.Forms.Timer { Interval = 50 };
                vigilant.Tick += (s, e) =>
                {
                    vistes.UnionWith(Application.OpenForms.Cast<Form>());
                    foreach (frmAvisTreball avis in Application.OpenForms.OfType<frmAvisTreball>().Where(f => f.Visible && !AvisEsperat).ToList())
                    {
                        avis.Close();
                    }
                };
                vigilant.Start();
                // An error in a window's handler is written out instead of waiting on a dialog.
                Application.ThreadException += (s, e) => Console.WriteLine("Error a les finestres: " + e.Exception);
                foreach (Action feina in feinesFinestres.GetConsumingEnumerable())
                {
                    feina();
                }
            }) { IsBackground = true };
            fil.SetApartmentState(ApartmentState.STA);
            fil.Start();
            return fil;
        }

        /// <summary>
        /// Runs a test on the one thread that owns every window, as the program's message loop does,
        /// and closes the windows it left open.
        /// </summary>
        public static void AlFilDeFinestres(Func<Task> prova)
        {
            ExceptionDispatchInfo error = null;
            using ManualResetEventSlim fet = new ManualResetEventSlim();
            feinesFinestres.Add(() =>
            {
                System.Globalization.CultureInfo cultura = Thread.CurrentThread.CurrentCulture, culturaUi = Thread.CurrentThread.CurrentUICulture;
                try
                {
                    Task tasca = prova();
                    Assert.True(Esperar(() => tasca.IsCompleted, 60000), "La prova no ha acabat en un minut");
                    tasca.GetAwaiter().GetResult();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                finally
                {
                    // What the test set going ends on the windows it ran on, not on the next test's,
                    // the work that waits for a notice to close too.
                    Esperar(() => !Application.OpenForms.OfType<frmAlert>().Any(), 5000);
                    Esperar(() => false, 500);
                    // The windows' own timers outlive them (the no-task reminder would open a
                    // dialog in a later test), so every window seen is stopped too.
                    vistes.UnionWith(Application.OpenForms.Cast<Form>());
                    foreach (Form form in vistes)
                    {
                        foreach (System.Reflection.FieldInfo camp in form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Where(c => c.FieldType == typeof(System.Windows.Forms.Timer)))
                        {
                            (camp.GetValue(form) as System.Windows.Forms.Timer)?.Stop();
                        }
                        form.Dispose();
                    }
                    vistes.Clear();
                    AvisEsperat = false;
                    Thread.CurrentThread.CurrentCulture = cultura;
                    Thread.CurrentThread.CurrentUICulture = culturaUi;
                    fet.Set();
                }
            });
            fet.Wait();
            error?.Throw();
        }

        /// <summary>
        /// Lets the forms' message loop run until the condition holds or the time is up.
        /// </summary>
        public static bool Esperar(Func<bool> condicio, int millisegons = 10000)
        {
            DateTime fi = DateTime.Now.AddMilliseconds(millisegons);
            while (!condicio() && DateTime.Now < fi)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condicio();
        }
    }
}
