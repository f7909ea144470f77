/*
 * Runs the main borderless window of a time tracker. It lists recorded entries, starts and stops
 * one running task, and watches for inactivity. On load it reads the local user, probes
 * connectivity, translates and syncs only when online, loads config, restores any running task
 * from the database and draws the entry list in panel1. The header time is the stopwatch plus
 * TempsRestant. ClicarCron flips cronReady and hands it to ExecutarCron, which starts or stops
 * through Cron, syncs and redraws. State shared across handlers includes the static dataIniciCron,
 * Conn (refreshed every 45 s by CheckConnexio), DiesFiltreCarrega (the days window that
 * RefrescarMain loads) and UltimaDataActivitat (written by input events and stored by timers).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using EvdaLio.DbSet;
using EvdaLio.Helpers;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using Brushes = System.Drawing.Brushes;

namespace EvdaLio
{
    /// <summary>
    /// Implementing IMessageFilter lets PreFilterMessage, registered in the constructor through
    /// Application.AddMessageFilter, see every message of the application's thread before the
    /// target control handles it.
    /// </summary>
    public class frmEvdaLio : System.Windows.Forms.Form, IMessageFilter
    {
        #region VARIABLES

        #region Objectes

        /// <summary>
        /// Shared helper for the running-task query (ComprovarTascaActiva), for start and stop
        /// (Iniciar, Stop) and for the list queries. btnMainCronTag_ActualitzarCron builds its own
        /// local instance for the active-task check.
        /// </summary>
        private Cron cron = new Cron();
        /// <summary>
        /// Used only by CheckConnexio, where a non-null result from GetRegistres counts as being
        /// online.
        /// </summary>
        private RegistresDbSet dbReg = new RegistresDbSet();
        /// <summary>
        /// Its OmplirTaules is called on load and on manual sync, each time with the current Conn.
        /// </summary>
        private LoadCombo combo = new LoadCombo();
        /// <summary>
        /// The same instance is handed to frmConfig, frmDetall and frmInactivitat. Its
        /// DownloadUploadSync runs after every start, stop, task switch and manual sync.
        /// </summary>
        private BackgroundSync bgSync = new BackgroundSync();
        /// <summary>
        /// Created in the constructor rather than here, because it needs usu, which is only read
        /// there.
        /// </summary>
        private BackgroundClientsServeis bgSyncCS;
        private CheckDatabase dbLocal = new CheckDatabase();
        private TraduccioDbSet traduccions = new TraduccioDbSet();
        private ConfigDbSet configOnline = new ConfigDbSet();
        private ConfigDbLocal config = new ConfigDbLocal();
        private ControlarLogs dbLog = new ControlarLogs();
        /// <summary>
        /// Replaced by a fresh read of the local user in the constructor, in LoadPreferenciesConfig
        /// and at the start of each RefrescarMain.
        /// </summary>
        private Usuari usu = new Usuari();
        /// <summary>
        /// Built once in CarregarTimerInactivitat. The same instance is reused for every ShowDialog
        /// call in ComprovarTreballActiu.
        /// </summary>
        private frmAvisTreball avisTreball;

        #endregion Objectes

        #region Variables divers

        /// <summary>
        /// Culture name used to format the date label. The constructor overwrites the default with
        /// the user's NomIdioma.
        /// </summary>
        public string idioma = "ca-ES";
        /// <summary>
        /// Measures the time run in this session. It is created on load, and timerMain1_Tick
        /// recreates it if it is still null, so the other methods can call it without null checks
        /// after the first tick.
        /// </summary>
        public Stopwatch stopwatch;
        /// <summary>
        /// Start time of the running task, or null when none runs. ExecutarCron and ActualitzarCron
        /// set it to now, CheckTascaOberta sets it from the database, and NetejarInputs clears it.
        /// </summary>
        public static DateTime? dataIniciCron = null;
        public static string descripcio = "";
        public static int IdProjecte = 0;
        public static int IdContacte = 0;
        /// <summary>
        /// Offset added to stopwatch.Elapsed so the header shows the time since the task's
        /// DataInici, even when the task began before this session. For example, a task started at
        /// 09:00 and found at 09:30 with the stopwatch at zero gets 30 minutes here.
        /// </summary>
        public TimeSpan TempsRestant;
        /// <summary>
        /// Captured at construction. ComprovarTreballActiu refreshes the list only while the
        /// current date still equals this one.
        /// </summary>
        private DateTime dataAvui = DateTime.Now;
        /// <summary>
        /// Number of days back that the list query loads. It starts at 4, "Veure més" adds 2,
        /// "Veure menys" subtracts 2, and a full RefrescarMain resets it to 4.
        /// </summary>
        private int DiesFiltreCarrega = 4;
        /// <summary>
        /// Once DiesFiltreCarrega reaches this value, btnMainVeureMes_Click hides its button
        /// instead of querying.
        /// </summary>
        private int MaxDiesFiltreCarrega = 62;
        /// <summary>
        /// Row count from the last RefrescarMain. The more and less handlers compare new counts
        /// against it to skip day windows that add or remove no rows.
        /// </summary>
        private int TotalRegistresCarregats;
        /// <summary>
        /// Saved by ObrirDetall before a detail window opens, and restored by RefrescarMain when it
        /// lies strictly inside the scroll range.
        /// </summary>
        private int posicioScroll;
        /// <summary>
        /// True while a task runs. ToggleEstatCron flips it before ExecutarCron reads it, and
        /// CheckTascaOberta sets it from the database.
        /// </summary>
        private bool cronReady = false;
        /// <summary>
        /// Horizontal DPI read by LoadDpiPantalla, with 96 as the baseline. It selects font and
        /// header sizes and divides CurrentAutoScaleDimensions.Width to get the factor each dynamic
        /// panel is scaled by.
        /// </summary>
        private int ppiEscalat = 96;
        /// <summary>
        /// While true, clicks on list rows are ignored by pnlMainTag_Detall, so no new detail
        /// window opens.
        /// </summary>
        public bool detallCarregant = false;
        /// <summary>
        /// Read from the "Agrupacio" config entry and passed to every list query. With value 4,
        /// RefrescarMain shows the filter header even when no rows come back.
        /// </summary>
        public long AgrupacioId = 0;
        /// <summary>
        /// Makes TancarForms show the tray icon and balloon only the first time the window hides.
        /// </summary>
        public bool PrimeraCarregaTooltip = true;
        /// <summary>
        /// Last connectivity result. CheckConnexio acts only on changes: offline to online starts
        /// the background worker and syncs, online to offline stops it, and each change shows an
        /// alert.
        /// </summary>
        public bool Conn = true;
        /// <summary>
        /// Codes of the groups whose detail rows are expanded. btnMainCountTag_VeureTasques adds
        /// and removes entries; RefrescarMain clears them because it rebuilds every group closed.
        /// </summary>
        private List<int> TasquesObertes = new List<int>();
        public bool ActualitzarDescripcions = true;
        /// <summary>
        /// Passed to every list and detail query.
        /// </summary>
        public bool VeureInactius = false;

        #endregion Variables divers

        #region Variables Inactivitat

        /// <summary>
        /// Inactivity threshold in minutes, overridden by the TempsInactiu config entry. A value of
        /// 0 makes ConfigInactivitat skip input watching, and ComprovarInactivitat acts only from 1
        /// upward.
        /// </summary>
        public int MinutsInactivitat = 20;
        /// <summary>
        /// Initial timerInactiu interval in milliseconds (60000 = 1 minute). ComprovarTreballActiu
        /// raises it to 600000 once it shows the work reminder.
        /// </summary>
        public int TempsSenseActivitat = 60000;
        /// <summary>
        /// Fires every 100 ms into timerInactiu_Tick, which stores the last input time once input
        /// has been idle for 10 seconds.
        /// </summary>
        private DispatcherTimer timerInput;
        private KeyboardInput keyboard;
        private MouseInput mouse;
        private TempsInactivitat inactivitat = new TempsInactivitat();
        /// <summary>
        /// Polls connectivity every 45 seconds through ComprovarConnexio.
        /// </summary>
        public System.Windows.Forms.Timer timerConnectivitat = new System.Windows.Forms.Timer();
        /// <summary>
        /// Fires ComprovarTreballActiu. ExecutarCron stops it while a task runs and restarts it on
        /// stop.
        /// </summary>
        public System.Windows.Forms.Timer timerInactiu = new System.Windows.Forms.Timer();
        /// <summary>
        /// Last input time not yet stored. timerInactiu_Tick sets it to null after storing it, and
        /// the input handlers read a null as "first input after a pause", which triggers
        /// ComprovarInactivitat.
        /// </summary>
        private DateTime? UltimaDataActivitat = DateTime.Now;

        #endregion Variables Inactivitat

        #region TRADUCCIONS

        #region TRADUCCIONS GLOBALS

        /// <summary>
        /// Default texts for the main window, used as they are offline. TraduirForm replaces them
        /// with fetched translations when online.
        /// </summary>
        private string tSenseConnexio = "Sense connexió";
        private string tSincronitzat = "Sincronitzat";
        private string tAlertaConnexio = "Torna a tenir connexió";

        private string tAlertaSenseConnexio = "Sense connexió";

        #endregion TRADUCCIONS GLOBALS

        #region TRADUCCIONS MAIN

        /// <summary>
        /// TraduirForm and TraduirFormDetall both assign this field. The detail version runs second
        /// on load, so its "DetallAfegirDescripcio" text is what NetejarInputs shows.
        /// </summary>
        private string tAfegirDescripcio = "Afegir descripció";
        private string tRegistresVeureMes = "Veure més";
        private string tRegistresVeureMenys = "Veure menys";
        private string tRegistresAvui = "Avui";
        private string tRegistresAhir = "Ahir";
        private string tCarregant = "Carregant...";
        private string tSenseDescripcio = "Sense descripció";
        private string tUltimsDiesFiltre = "Filtre: Últims ";
        private string tDies = " dies";
        private string tSenseRegistres = "Sense registres";

        #endregion TRADUCCIONS MAIN

        #region TRADUCCIONS DETALL

        /// <summary>
        /// Holds the texts each frmDetall receives. TraduirFormDetall fills it with fetched values,
        /// and TraduirFormDetallOffline fills it with the defaults below.
        /// </summary>
        private TraduccioDetall traduccionsDetall = new TraduccioDetall();
        private string tEditarDescripcio = "Editar descripció";
        private string tClients = "Clients";
        private string tProjectes = "Projectes";
        private string tCrearClient = "CREAR CLIENT";
        private string tCrearProjecte = "CREAR PROJECTE";
        private string tDataActualitzada = "Data actualitzada";
        private string tPrjDescartat = "Projecte descartat";
        private string tPrjEliminat = "Projecte eliminat";
        private string tOmplirNom = "Omple el nom";
        private string tClientEliminat = "Client eliminat";
        private string tRegistreEliminat = "Eliminat correctament";
        private string tRegistreActivat = "Activat correctament";
        private string tActualitzarDescripcions = "Vols actualitzar la resta de descripcions similars?";
        private string tNoSincronitzat = "No sincronitzat";
        private string tEditarRegistre = "Editar registre";
        private string tRegistreUtilitzant = "No es pot eliminar perquè s'està utilitzant!";
        private string tRegistreSincronitzat = "No es pot editar.";

        #endregion TRADUCCIONS DETALL

        #endregion TRADUCCIONS

        #region Metodes Windows

        /// <summary>
        /// Used by PreFilterMessage to send a caption click to this window.
        /// </summary>
        [DllImport("user32.DLL", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.DLL", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Only a left click on one of these controls starts a window drag. Clicks on any other
        /// control pass through unchanged.
        /// </summary>
        private HashSet<Control> controlsToMove = new HashSet<Control>();
        private Stopwatch swVelocitat = new Stopwatch();
        private double tempsVelocitat;

        #endregion Metodes Windows

        #region Constants

        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat a click as a click on the
        /// title bar, which starts its own move loop.
        /// </summary>
        public const Int32 WM_NCLBUTTONDOWN = 0xA1;
        public const Int32 HT_CAPTION = 0x2;
        /// <summary>
        /// Client-area left button down (0x201). This is the message PreFilterMessage intercepts.
        /// </summary>
        public const Int32 WM_LBUTTONDOWN = 513;
        /// <summary>
        /// Class style ORed into CreateParams, which gives the borderless window a drop shadow.
        /// </summary>
        private const int CS_DROPSHADOW = 0x00020000;
        /// <summary>
        /// WndProc watches both scroll messages and rewrites their request code.
        /// </summary>
        private const int WM_HSCROLL = 276; // Horizontal scroll
        private const int WM_VSCROLL = 277; // Vertical scroll

        #endregion Constants

        #endregion VARIABLES

        #region INICIALITZACIÓ FORM

        /// <summary>
        /// The user's language is applied before InitializeComponent, whose ApplyResources calls
        /// load the localized resources. The rest of the setup is in a try block, so a failure
        /// there is only logged and the window is still built.
        /// </summary>
        public frmEvdaLio()
        {
            var canviarIdioma = new CanviarIdioma();
            usu = dbLocal.GetUsuariLocal();
            canviarIdioma.ChangeLanguage(usu.NomIdioma);

            idioma = usu.NomIdioma;
            InitializeComponent();
            SetStyle((System.Windows.Forms.ControlStyles)CS_DROPSHADOW, true);
            // Built only after usu has been read, because it takes the user.
            bgSyncCS = new BackgroundClientsServeis(usu);
            try
            {
                // Checks the local tables before any query runs.
                dbLocal.CheckTaules();

                // Registers PreFilterMessage for the whole application. btnMainPrint_Click removes
                // it before it hands over to a new main window.
                Application.AddMessageFilter(this);

                // These are the surfaces without buttons where dragging moves the window.
                controlsToMove.Add(this);
                controlsToMove.Add(panelMainDrag);
                controlsToMove.Add(lblMainTitol);

                // Sets the 45-second polling interval. ComprovarConnexio discards the result
                // because CheckConnexio updates Conn itself.
                timerConnectivitat.Interval = 45000;
                timerConnectivitat.Enabled = true;
                timerConnectivitat.Tick += new EventHandler(ComprovarConnexio);
            }
            catch (Exception ex)
            {
                // Only the message is logged. The form continues without whatever step failed.
                dbLog.Log("Error al inicialitzar! " + ex.Message, "", "", "");
            }
        }

        /// <summary>
        /// Load sequence: a loading header, a connectivity probe, translations and sync only when
        /// online, table fill, background work, config, inactivity watching, restoring any running
        /// task, then the first full list draw. Any exception stops the sequence at that step and
        /// shows an error alert.
        /// </summary>
        private async void frmEvdaLio_Load(object sender, EventArgs e)
        {
            try
            {
                stopwatch = new Stopwatch();

                // Runs before any dynamic control is built, because those controls size themselves
                // from ppiEscalat.
                LoadDpiPantalla();

                // A null date makes AfegirCapData show the "loading" text. The header stays until
                // RefrescarMain disposes panel1's contents.
                await AfegirCapData(null, "");

                // Conn starts as true, so if this first probe fails, CheckConnexio also shows the
                // offline alert and stops the background worker.
                Conn = await CheckConnexio();
                if (Conn)
                {
                    // The translation lookups are only attempted online. Offline, the default
                    // texts remain.
                    await TraduirForm();
                    await TraduirFormDetall();

                    await bgSync.DownloadUploadSync(false);

                    await bgSyncCS.SyncClientsProjectesLocals();
                }
                else
                {
                    // Offline, the detail texts are copied from the default fields instead of
                    // being fetched.
                    await TraduirFormDetallOffline();
                }
                await combo.OmplirTaules(true, Conn);

                if (bgSyncCS != null)
                {
                    bgSyncCS.StartBackgroundWorkerCP(Conn);
                }

                // This async void call is not awaited. When Conn is true, the code after its
                // GetConfig await (which sets AgrupacioId and MinutsInactivitat) resumes later on
                // the UI thread.
                LoadPreferenciesConfig();

                // Subscribes to keyboard and mouse input only when MinutsInactivitat is above
                // zero.
                await ConfigInactivitat();

                CarregarTooltips();

                // Starts both the 100 ms input timer and the minute-based work check.
                CarregarTimerInactivitat();

                lblMainDataActual.Text = DateTime.Today.ToString("D", new CultureInfo(idioma));

                // Needs the stopwatch created at the top of this method, because it may start it
                // and subtract its Elapsed time.
                await CheckTascaOberta();
                _ = await RefrescarMain();
            }
            catch (Exception ex)
            {
                Alert(ex.Message, frmAlert.tipusNoti.Error, 4000);
            }
        }

        /// <summary>
        /// The format gives hours, minutes and seconds of the elapsed time plus TempsRestant; with
        /// "hh", whole days do not show. For example, 5 minutes elapsed plus a TempsRestant of 1
        /// hour displays 01:05:00.
        /// </summary>
        private void timerMain1_Tick(object sender, EventArgs e)
        {
            if (stopwatch != null)
            {
                lblMainTempsTotal.Text = string.Format("{0:hh\\:mm\\:ss}", stopwatch.Elapsed + TempsRestant);
            }
            else
            {
                stopwatch = new Stopwatch();
                lblMainTempsTotal.Text = string.Format("{0:hh\\:mm\\:ss}", stopwatch.Elapsed + TempsRestant);
            }
        }

        #endregion INICIALITZACIÓ FORM

        #region GENERALS

        /// <summary>
        /// async void, so callers continue without waiting for the popup to finish.
        /// </summary>
        public async void Alert(string missatge, frmAlert.tipusNoti tipus, int tempsAlerta)
        {
            frmAlert frm = new frmAlert();
            await frm.setAlert(tipus, missatge, tempsAlerta);
        }

        /// <summary>
        /// This is an application-wide filter. A left click on the form, the drag panel or the
        /// title label is turned into a caption click, so Windows drags the borderless window.
        /// Returning true swallows the original click. Only Windows has user32; elsewhere (Mono) the
        /// click is left to the control.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN && controlsToMove.Contains(FromHandle(m.HWnd)) && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // The mouse capture taken on button down is released first, so Windows can start
                // its move loop from the caption message.
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Read when the window handle is created. It ORs in the drop-shadow class style and one
        /// extended style bit.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_DROPSHADOW;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        /// <summary>
        /// A scroll message whose low word is the thumb-position code is rewritten to the
        /// thumb-track code before the base handler sees it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL)
            {
                if ((((int)m.WParam) & 0xFFFF) == /*SB_THUMBPOSITION*/5)
                {
                    // Only the low word changes; the high word carrying the position is kept. For
                    // example, wParam 0x00C80005 becomes 0x00C80004, still at position 200.
                    m.WParam = (IntPtr)(((int)m.WParam & unchecked((int)0xFFFF0000)) | /*SB_THUMBTRACK*/4);
                }
            }
            base.WndProc(ref m);
        }

        #endregion GENERALS

        #region ASYNC

        /// <summary>
        /// Runs to completion synchronously. Tag keeps the project id that ClicarCron and
        /// ObrirNouDetall read back, and the label is placed right after the contact label, so it
        /// depends on the contact label's current width.
        /// </summary>
        public async Task ActualitzarProjecteLabel(string NomProjecte, string IdProjecte)
        {
            lblMainProjecte.Text = NomProjecte;

            lblMainProjecte.Tag = IdProjecte;
            lblMainProjecte.Location = new Point(lblMainContacte.Location.X + lblMainContacte.Width, lblMainContacte.Location.Y);
        }

        /// <summary>
        /// Tag holds the contact id read by ClicarCron and ObrirNouDetall. The project label is
        /// moved again because the new bold text changes this label's width.
        /// </summary>
        public async Task ActualitzarContacteLabel(string NomContacte, string IdContacte)
        {
            lblMainContacte.Text = NomContacte;
            lblMainContacte.Tag = IdContacte;
            lblMainContacte.Font = new Font(lblMainContacte.Font, FontStyle.Bold);
            lblMainProjecte.Location = new Point(lblMainContacte.Location.X + lblMainContacte.Width, lblMainContacte.Location.Y);
        }

        #endregion ASYNC

        #region ButtonsCliked

        /// <summary>
        /// Closing hides the window to the tray. The application exits only through the tray menu
        /// item whose Tag is "0".
        /// </summary>
        private void btnMainTancar_Click(object sender, EventArgs e)
        {
            TancarForms();
        }

        /// <summary>
        /// Behaves like the close button: the window hides and any detail window is closed.
        /// </summary>
        private void btnMainMinim_Click(object sender, EventArgs e)
        {
            TancarForms();
        }

        /// <summary>
        /// Looks for an already open frmConfig by Name. If one is found, its load handler runs
        /// again to refresh it before it is shown; otherwise a new one is created owned by this
        /// window.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            bool frmConfigActiu = false;
            frmConfig config = new frmConfig(bgSync, idioma);

            List<Form> openForms = new List<Form>();
            foreach (Form form in Application.OpenForms)
                openForms.Add(form);
            // The forms are iterated from a copy of Application.OpenForms, so opening or closing
            // forms during the loop does not change the collection being walked.
            foreach (Form form in openForms)
            {
                //Check if form is of the type you are after
                if (form.Name == "frmConfig")
                {
                    frmConfigActiu = true;
                    config = (frmConfig)form;
                }
            }
            if (!frmConfigActiu)
            {
                frmConfig frm = new frmConfig(bgSync, idioma);
                frm.StartPosition = FormStartPosition.Manual;

                frm.Show(this);
            }
            else
            {
                config.frmConfig_Load(sender, e);
                config.Show();
            }
        }

        private void notifyIconMain_BalloonTipClicked(object sender, EventArgs e)
        {
            this.Show();
        }

        /// <summary>
        /// A left click brings the window back and focuses it. A right click opens the context
        /// menu.
        /// </summary>
        private void notifyIconMain_MouseClick(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    this.Show();
                    this.BringToFront();
                    this.Activate();
                    this.Focus();
                    break;

                case MouseButtons.Right:
                    contextMenuStrip1.Show();
                    // The handler is attached once, however many times the menu opens.
                    contextMenuStrip1.ItemClicked -= new ToolStripItemClickedEventHandler(contextMenuStrip1_ItemClicked);
                    contextMenuStrip1.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuStrip1_ItemClicked);
                    break;
            }
        }

        /// <summary>
        /// Only the item tagged "0" (toolStripMenuItem1) exits the application.
        /// </summary>
        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag.ToString() == "0")
                System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// The detail window opens with the header's values after the cron has started or stopped.
        /// </summary>
        private async void btnMainCron_Click(object sender, EventArgs e)
        {
            await ClicarCron();
            ObrirNouDetall();
        }

        private async void btnMainPlayPause_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The data arrives packed as six "*&amp;*"-separated fields: description, project id,
        /// contact id, contact name, project name, group id. For example,
        /// "Reunió*&amp;*12*&amp;*7*&amp;*Client A*&amp;*Web*&amp;*3" gives project "12", contact
        /// "7" and group 3. Descriptions saved through ClicarCron have "*&amp;*" replaced by a
        /// space, so they keep the field count at six.
        /// </summary>
        private async Task btnMainCronTag_ActualitzarCron(object sender, EventArgs e, string dades)
        {
            Cron cron = new Cron();
            string[] dadesInicialitzar = dades.Split(new string[] { "*&*" }, StringSplitOptions.None);
            string NovaDescripcio = dadesInicialitzar[0];
            string IdProjecte = dadesInicialitzar[1];
            string IdContacte = dadesInicialitzar[2];
            string NomContacte = dadesInicialitzar[3];
            string NomProjecte = dadesInicialitzar[4];
            string EmpresaId = dadesInicialitzar[5];

            // If a task is running, it is switched only when the project, contact or description
            // differ. If nothing differs, only the header labels are refreshed. If no task runs, a
            // new one is started.
            Registres RegActiu = await cron.ComprovarTascaActiva(9999);
            if (RegActiu != null)
            {
                // A null description becomes "", so it compares equal to an empty description from
                // the split, which is never null.
                RegActiu.Descripcio = RegActiu.Descripcio != null ? RegActiu.Descripcio : "";

                if (RegActiu.ProjecteId != IdProjecte || RegActiu.ContacteId != IdContacte || RegActiu.Descripcio != NovaDescripcio)
                {
                    // Stops the old task with its own values, then starts the new one, which
                    // resets the stopwatch and dataIniciCron.
                    await ActualitzarCron(RegActiu.ProjecteId, RegActiu.ContacteId, RegActiu.Descripcio, IdProjecte, IdContacte, NovaDescripcio);

                    Registres reg = new Registres();
                    reg.Codi = 0;
                    reg.Descripcio = NovaDescripcio;
                    reg.ProjecteId = IdProjecte;
                    reg.ContacteId = IdContacte;
                    // dataIniciCron already holds the new start time set by ActualitzarCron.
                    reg.DataInici = dataIniciCron;
                    reg.NomProjecte = NomProjecte;
                    reg.NomContacte = NomContacte;
                    ObrirDetall(reg);
                }
            }
            else
            {
                // Starts the task and opens its detail window.
                await ClicarCronTasca(NovaDescripcio, IdProjecte, IdContacte, Convert.ToInt64(EmpresaId), dataIniciCron, NomProjecte, NomContacte);
            }
            txtMainDescripcio.Text = NovaDescripcio;
            await ActualitzarContacteLabel(NomContacte, IdContacte);

            // With "Projecte" as the priority field, the header shows the id first. For example,
            // project 12 named Web becomes "12 - Web".
            if (config.GetConfigOpcio("Camp_Prioritari").Valor == "Projecte")
            {
                NomProjecte = IdProjecte + " - " + NomProjecte;
            }
            await ActualitzarProjecteLabel(NomProjecte, IdProjecte);
        }

        /// <summary>
        /// Toggles a group's detail rows. The first click loads the group's registrations into the
        /// pnlMainDetall panel built by AfegirContenidor under the same code; the next click
        /// removes them. Find takes element [0], so the panel must exist.
        /// </summary>
        private void btnMainCountTag_VeureTasques(object sender, EventArgs e, long CodiPanell, string ProjecteId, string ContacteId, string DataDia)
        {
            Control c = this.Controls.Find("pnlMainDetall" + CodiPanell, true)[0];
            if (!TasquesObertes.Contains((int)CodiPanell))
            {
                List<Registres> resultat = cron.GetDetallRegistres(ContacteId, ProjecteId, DataDia, AgrupacioId, VeureInactius, CodiPanell);
                // The panel is hidden while rows are added, then shown again.
                c.Visible = false;
                if (resultat != null)
                {
                    // These values live outside the loop: a row with a null DataFinal shows the
                    // previous row's end time, or 00:00 for the first row.
                    DateTime dataInici = new DateTime();
                    DateTime dataFinal = new DateTime();
                    int posicio = 0;
                    // Stays false here, so every start time uses the normal text colour in
                    // AfegirDetall.
                    bool diferenciaData = false;
                    foreach (Registres r in resultat)
                    {
                        if (r.DataInici != null)
                        {
                            dataInici = r.DataInici.Value;
                        }
                        if (r.DataFinal != null)
                        {
                            dataFinal = r.DataFinal.Value;
                        }

                        AfegirDetall(c, r, posicio, dataInici, dataFinal, diferenciaData);
                        // Each detail row sits 40 px below the previous one inside the group
                        // panel.
                        posicio += 40;
                    }
                    TasquesObertes.Add((int)CodiPanell);
                }
                c.Visible = true;
            }
            else
            {
                TasquesObertes.Remove((int)CodiPanell);
                c.Controls.Clear();
            }

            // Focus moves to the config button so the clicked count button does not keep it.
            btnConfig.Focus();
        }

        /// <summary>
        /// The Tag goes from "N" to "M" once the description is non-empty. NetejarInputs resets it
        /// to "N".
        /// </summary>
        private void txtMainDescripcio_TextChanged(object sender, EventArgs e)
        {
            if ((txtMainDescripcio.Text != "") && (txtMainDescripcio.Tag.ToString() == "N"))
            {
                txtMainDescripcio.Tag = "M";
            }
        }

        /// <summary>
        /// Opens the detail window with the running task's names, or empty names when no task runs.
        /// </summary>
        private async void txtMainDescripcio_Click(object sender, EventArgs e)
        {
            Registres RegActiu = await cron.ComprovarTascaActiva(9999);
            if (RegActiu != null)
            {
                ObrirNouDetall(RegActiu.NomContacte, RegActiu.NomProjecte);
            }
            else
            {
                ObrirNouDetall();
            }
        }

        private async void pnlMainCapcalera_Click(object sender, EventArgs e)
        {
            Registres RegActiu = await cron.ComprovarTascaActiva(9999);
            if (RegActiu != null)
            {
                ObrirNouDetall(RegActiu.NomContacte, RegActiu.NomProjecte);
            }
            else
            {
                ObrirNouDetall();
            }
        }

        private void pnlMainTag_Detall(object sender, EventArgs e, Registres dades)
        {
            if (!detallCarregant)
            {
                ObrirDetall(dades);
            }
        }

        /// <summary>
        /// Widens the window by 2 days and keeps adding 2 more, up to 5 extra tries, while the row
        /// count equals the last drawn count. For example, from 4 days with 10 rows: 6 days gives
        /// 10, 8 days gives 14, so the list is redrawn at 8. If the row count has not grown when
        /// the sixth query returns, the list is not redrawn, though DiesFiltreCarrega keeps the
        /// larger value.
        /// </summary>
        private async void btnMainVeureMes_Click(object sender, EventArgs e)
        {
            DiesFiltreCarrega += 2;
            if (DiesFiltreCarrega < MaxDiesFiltreCarrega)
            {
                List<SelectRegistres> resultat = cron.GetMainRegistres(usu, AgrupacioId, DiesFiltreCarrega, VeureInactius);
                if (resultat != null)
                {
                    int totalReg = resultat.Count();
                    int cops = 0;
                    while (TotalRegistresCarregats == totalReg && cops < 5)
                    {
                        DiesFiltreCarrega += 2;
                        List<SelectRegistres> resultat2 = cron.GetMainRegistres(usu, AgrupacioId, DiesFiltreCarrega, VeureInactius);
                        totalReg = resultat2 != null ? resultat2.Count() : 0;
                        cops++;
                    }

                    if (cops < 5)
                    {
                        // resetDiesCarrega false keeps the widened DiesFiltreCarrega instead of
                        // returning to 4.
                        _ = await RefrescarMain(false, true);
                        // Scrolls to the bottom, where the "Veure més" panel is placed.
                        this.panel1.VerticalScroll.Value = this.panel1.VerticalScroll.Maximum;
                    }
                }
            }
            else
            {
                // Reached once the window is at or above MaxDiesFiltreCarrega (62).
                btnMainVeureMes.Visible = false;
            }
        }

        /// <summary>
        /// Narrows the window by 2 days and keeps narrowing while the row count equals the last
        /// drawn count, never below 4. For example, at 10 days with 20 rows: 8 days gives 20, 6
        /// days gives 15, so the list is redrawn at 6. At the 4-day floor, or when a query returns
        /// null, the window is set to 4 and the more and less buttons are switched back.
        /// </summary>
        private async void btnMainVeureMenys_Click(object sender, EventArgs e)
        {
            int totalReg = 0;

            DiesFiltreCarrega -= 2;

            if (DiesFiltreCarrega < MaxDiesFiltreCarrega)
            {
                btnMainVeureMes.Visible = true;
            }

            List<SelectRegistres> resultat = cron.GetMainRegistres(usu, AgrupacioId, DiesFiltreCarrega, VeureInactius);

            if (resultat != null)
            {
                totalReg = resultat.Count();
            }
            else
            {
                totalReg = 0;
            }
            // The loop always ends, because DiesFiltreCarrega falls by 2 on each pass until the
            // 4-day floor breaks out.
            while (TotalRegistresCarregats == totalReg)
            {
                if (DiesFiltreCarrega > 4)
                {
                    DiesFiltreCarrega -= 2;
                    List<SelectRegistres> resultat2 = cron.GetMainRegistres(usu, AgrupacioId, DiesFiltreCarrega, VeureInactius);
                    if (resultat2 != null)
                    {
                        totalReg = resultat2.Count();
                        continue;
                    }
                    else
                    {
                        DiesFiltreCarrega = 4;
                        btnMainVeureMes.Visible = true;
                        btnMainVeureMenys.Visible = false;
                        break;
                    }
                }
                else
                {
                    DiesFiltreCarrega = 4;
                    btnMainVeureMes.Visible = true;
                    btnMainVeureMenys.Visible = false;
                    break;
                }
            }
            // The redraw rebuilds both buttons. AfegirBtnVeureMes sets their visibility from
            // DiesFiltreCarrega.
            _ = await RefrescarMain(false, true);
            this.panel1.VerticalScroll.Value = this.panel1.VerticalScroll.Maximum;
        }

        /// <summary>
        /// Keeps any frmDetall docked 1 px to the right of this window. For example, a window at
        /// (100, 50) that is 430 px wide puts the detail at (531, 50).
        /// </summary>
        private void frmEvdaLio_LocationChanged(object sender, EventArgs e)
        {
            int offset = 1;

            Point NovaPosicio = new Point(this.Location.X + this.Width + offset, this.Location.Y);

            #region Moviment altres forms

            List<Form> openForms = new List<Form>();
            foreach (Form form in Application.OpenForms)
                openForms.Add(form);
            foreach (Form form in openForms)
            {
                if (form.Name == "frmDetall")
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = NovaPosicio;
                }
            }

            #endregion Moviment altres forms
        }

        /// <summary>
        /// The button is disabled for the duration so a second click cannot start an overlapping
        /// sync. The alert reflects Conn from the last probe, not the result of this sync.
        /// </summary>
        private async void btnMainSync_Click(object sender, EventArgs e)
        {
            btnMainSync.Enabled = false;

            await bgSync.DownloadUploadSync(false);
            await combo.OmplirTaules(true, Conn);
            await bgSyncCS.SyncClientsProjectesLocals();

            await CheckTascaOberta();

            _ = await RefrescarMain();

            btnMainSync.Enabled = true;
            if (Conn)
            {
                Alert(tSincronitzat, frmAlert.tipusNoti.Info, 1500);
            }
            else
            {
                Alert(tSenseConnexio, frmAlert.tipusNoti.Info, 1500);
            }
        }

        private void picBoxBellerio_Click(object sender, EventArgs e)
        {
            // Opens the address through the shell's default handler.
            Process.Start(new ProcessStartInfo("www.vendor.example") { UseShellExecute = true, Verb = "open" });
        }

        /// <summary>
        /// An existing list window is closed first. Above 96 DPI, this window hides, stops all its
        /// timers, workers and its message filter, and hands over to a new main window. When the
        /// new window closes, this one closes too. The list window is still owned by this window.
        /// </summary>
        private void btnMainPrint_Click(object sender, EventArgs e)
        {
            frmLlistat frmLlistat = new frmLlistat(this);
            TancarDetall("frmLlistat");
            if (ppiEscalat > 96)
            {
                this.Hide();
                // The new window runs the timers, syncs and input filter; the hidden one stops its own.
                timerConnectivitat.Stop();
                timerInactiu.Stop();
                timerMain1.Stop();
                timerInput?.Stop();
                bgSync.StopBackgroundWorker();
                bgSyncCS.StopBackgroundWorker();
                Application.RemoveMessageFilter(this);
                frmEvdaLio frmMain = new frmEvdaLio();
                frmMain.Closed += (s, args) => this.Close();
                frmMain.Show();
            }
            frmLlistat.Show(this);
        }

        #endregion ButtonsCliked

        #region Metodes GetData

        /// <summary>
        /// The task is discarded; CheckConnexio updates Conn and the status label itself.
        /// </summary>
        private async void ComprovarConnexio(object sender, EventArgs e)
        {
            _ = CheckConnexio();
        }

        /// <summary>
        /// Runs to completion synchronously. ClicarCron and ClicarCronTasca call it just before
        /// ExecutarCron reads the new value.
        /// </summary>
        private async Task ToggleEstatCron()
        {
            cronReady = !cronReady;
        }

        /// <summary>
        /// Carrega les preferencies del config a la part local, i si s''està online en carrega les preferencies.
        /// </summary>
        private async void LoadPreferenciesConfig()
        {
            // The user is read again, so the group id sent to GetConfig is current.
            usu = dbLocal.GetUsuariLocal();
            List<EvdaLio.Models.ConfigReal> configLocal = null;

            // Offline, null is passed, and LoadConfig works from the local store alone.
            if (Conn)
            {
                configLocal = await configOnline.GetConfig(usu.GrupId);
            }

            config.LoadConfig(configLocal);
            List<Config> Config = config.GetConfig();

            // An "Agrupacio" entry is required: First throws when there is none, and int.Parse
            // throws on a non-numeric value.
            AgrupacioId = int.Parse(Config.Where(c => c.Nom == "Agrupacio").First().Valor);

            // The stored TempsInactiu overrides the default of 20 minutes. When it is missing, the
            // default is written so later loads find it.
            if (Config.Where(c => c.Nom == "TempsInactiu").Count() > 0)
            {
                MinutsInactivitat = int.Parse(Config.Where(c => c.Nom == "TempsInactiu").First().Valor);
            }
            else
            {
                config.InsertOrUpdateConfig("TempsInactiu", MinutsInactivitat.ToString(), "");
            }

            // A missing "ComboContactes" entry is created with "10".
            if (Config.Where(c => c.Nom == "ComboContactes").Count() == 0)
            {
                config.InsertOrUpdateConfig("ComboContactes", "10", "");
            }
        }

        /// <summary>
        /// Comprova si hi ha una tasca oberta.
        /// </summary>
        public async Task CheckTascaOberta()
        {
            lblMainDataActual.Text = DateTime.Today.ToString("D", new CultureInfo(idioma));

            Registres regActiu = await cron.ComprovarTascaActiva(9999);
            if (regActiu != null)
            {
                // With Elapsed plus this offset equal to the time since DataInici, the header
                // shows the task's full duration. For example, a task started at 09:00, checked at
                // 11:15 with 15 minutes on the stopwatch, gets 2 hours and displays 02:15:00. A
                // running task is assumed to have a DataInici.
                TempsRestant = DateTime.Now.Subtract(regActiu.DataInici.Value) - stopwatch.Elapsed;

                btnMainCron.BackgroundImage = global::EvdaLio.Properties.Resources.stopCronColor;
                txtMainDescripcio.Text = regActiu.Descripcio;
                string nomProjecte = regActiu.NomProjecte != null ? regActiu.NomProjecte : "";
                string nomContacte = regActiu.NomContacte != null ? regActiu.NomContacte : "";

                await ActualitzarContacteLabel(nomContacte, regActiu.ContacteId.ToString());
                await ActualitzarProjecteLabel(nomProjecte, regActiu.ProjecteId.ToString());

                cronReady = true;
                dataIniciCron = regActiu.DataInici;

                stopwatch.Start();
            }
            else
            {
                // With no running task, the header, start time and stopwatch are all reset, so the
                // display returns to TempsRestant alone, which NetejarInputs zeroes.
                btnMainCron.BackgroundImage = global::EvdaLio.Properties.Resources.playCron2;
                NetejarInputs();

                cronReady = false;

                stopwatch.Stop();
                stopwatch.Reset();
            }
        }

        #endregion Metodes GetData

        #region Altres Metodes

        /// <summary>
        /// When ClientObligatori is "1" and no contact is set, a warning is shown and nothing
        /// toggles. Otherwise the state flips and the ids are read from the label Tags.
        /// </summary>
        public async Task ClicarCron(DateTime? dataModificada = null)
        {
            try
            {
                if (lblMainContacte.Text == "" && config.GetConfigOpcio("ClientObligatori").Valor == "1")
                {
                    Alert("El client és obligatori!", frmAlert.tipusNoti.Warning, 4000);
                    return;
                }

                await ToggleEstatCron();

                String projectesId = lblMainProjecte.Tag.ToString();
                String contactesId = lblMainContacte.Tag.ToString();
                String descripcio = txtMainDescripcio.Text;
                // Removes the field separator used by the row buttons' packed data, so a saved
                // description cannot add fields.
                descripcio = descripcio.Replace("*&*", " ");

                await ExecutarCron(cronReady, projectesId, contactesId, descripcio, dataModificada);
            }
            catch (Exception ex)
            {
                Alert(ex.Message, frmAlert.tipusNoti.Error, 4000);
            }
        }

        /// <summary>
        /// Toggles and runs the cron with the given ids, then opens the detail window for those
        /// values. With avis true, the header labels are also updated here.
        /// </summary>
        public async Task ClicarCronTasca(string NovaDescripcio, string IdProjecte, string IdContacte, long EmpresaId, DateTime? dataIniciCron = null, string NomProjecte = "", string NomContacte = "", bool avis = false)
        {
            await ToggleEstatCron();
            await ExecutarCron(cronReady, IdProjecte, IdContacte, NovaDescripcio);

            Registres reg = new Registres();
            reg.Codi = 0;
            // EmpresaId is stored as the registration's GrupId.
            reg.GrupId = EmpresaId;
            reg.Descripcio = NovaDescripcio;
            reg.ProjecteId = IdProjecte;
            reg.ContacteId = IdContacte;
            reg.DataInici = dataIniciCron;
            reg.NomContacte = NomContacte;
            reg.NomProjecte = NomProjecte;
            ObrirDetall(reg);

            if (avis)
            {
                txtMainDescripcio.Text = NovaDescripcio;
                await ActualitzarContacteLabel(NomContacte, IdContacte.ToString());
                await ActualitzarProjecteLabel(NomProjecte, IdProjecte.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the entry list. The dynamic controls are disposed, the days window is chosen,
        /// rows are queried and one card is added per row, with a date header after each row that
        /// carries TotalDia. With Dock Top, every control added later is placed above the earlier
        /// ones, so the info and buttons panels end at the bottom and each date header sits above
        /// its day's rows. Returns the row count.
        /// </summary>
        public async Task<int> RefrescarMain(bool resetDiesCarrega = true, bool sumarDies = false)
        {
            string comptadorDetall = "";
            string DataInici = "";
            string DataFinal = "";
            string totalDia = "";
            string btnFiltre = "";

            int Posicio = 0;

            usu = dbLocal.GetUsuariLocal();
            // Layout stays suspended while all controls are replaced and resumes at the end.
            panel1.SuspendLayout();
            // A copy is walked: each Dispose takes its control out of panel1.Controls.
            foreach (System.ComponentModel.Component control in panel1.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }

            panel1.Controls.Clear();
            // The redrawn groups start closed.
            TasquesObertes.Clear();

            List<SelectRegistres> registresLin = null;
            int i = DiesFiltreCarrega;
            if (resetDiesCarrega)
            {
                // A full refresh goes back to the 4-day window.
                DiesFiltreCarrega = 4;
                i = 4;
            }
            // A null result widens the local window by 4 days and retries, stopping once it passes
            // 60 days. For example, 4, 8, 12 and so on. DiesFiltreCarrega itself keeps its value,
            // and the filter label shows that value.
            while (registresLin == null)
            {
                registresLin = cron.GetMainRegistres(usu, AgrupacioId, i, VeureInactius);
                i += 4;
                if (DiesFiltreCarrega > 60 || i > 60)
                {
                    break;
                }
            }

            #region PRINT LLISTAT

            if (registresLin != null)
            {
                // The filter label and buttons appear when there is at least one row, or always
                // when AgrupacioId is 4.
                if (registresLin.Count() >= 1 || AgrupacioId == 4)
                {
                    AfegirLabelInformacio(tUltimsDiesFiltre + DiesFiltreCarrega.ToString() + tDies);
                    AfegirBtnVeureMes();
                }
                if (registresLin.Count() == 0)
                {
                    AfegirLabelInformacio(tSenseRegistres);
                }
                // The last row is compared by Equals to flag the final header with "llistar".
                SelectRegistres ultimRegistre = registresLin.LastOrDefault();

                foreach (SelectRegistres reg in registresLin)
                {
                    // The count button text is set only for groups of two or more registrations.
                    // An empty text makes AfegirContenidor leave the button out.
                    comptadorDetall = reg.TotalRegistres > 1 ? reg.TotalRegistres.ToString() : "";
                    totalDia = reg.TotalDia;
                    // The start date goes through a string and back with DateTime.Parse, both in
                    // the current culture.
                    DataInici = reg.DataInici.ToString();
                    DataFinal = reg.DataFinal != null ? reg.DataFinal.ToString() : "";
                    Registres novaReg = new Registres
                    {
                        Codi = reg.Codi,
                        GrupId = reg.EmpresaId,
                        Descripcio = reg.Descripcio,
                        ProjecteId = reg.ProjecteId,
                        ContacteId = reg.ContacteId,
                        NomProjecte = reg.NomProjecte,
                        NomContacte = reg.NomContacte,
                        DataDia = reg.DataDia != null ? reg.DataDia : "",
                        DataInici = DateTime.Parse(DataInici),
                        DiesTotal = reg.DiesTotal,
                        DataTraspassat = reg.DataTraspassat,
                        Actiu = reg.Actiu == 1
                    };
                    if (DataFinal != "")
                    {
                        novaReg.DataFinal = DateTime.Parse(DataFinal);
                    }
                    if (reg.Equals(ultimRegistre))
                    {
                        btnFiltre = "llistar";
                    }
                    await AfegirContenidor(novaReg, reg.TotalTasca, Posicio, comptadorDetall);
                    // Posicio adds up the card and header heights and ends up in each count
                    // button's Tag. Docking, not Location, places the panels.
                    Posicio += pnlMainTag.Height;

                    if (reg.TotalDia != null)
                    {
                        await AfegirCapData(reg.DataDia, totalDia, btnFiltre);
                        Posicio += pnlMainDataTag.Height;
                    }
                }
                // The count that the more and less handlers compare against.
                TotalRegistresCarregats = registresLin.Count();
            }

            #endregion PRINT LLISTAT

            //Mantenim la posició del scroll després de refrescar el main.
            if (posicioScroll > this.panel1.VerticalScroll.Minimum && posicioScroll < this.panel1.VerticalScroll.Maximum)
            {
                this.panel1.VerticalScroll.Value = posicioScroll;
            }

            // DoubleBuffered is protected on Panel, so reflection is used to switch it on for
            // panel1.
            typeof(System.Windows.Forms.Panel).InvokeMember("DoubleBuffered",
            BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, panel1, new object[] { true });
            panel1.ResumeLayout();

            return TotalRegistresCarregats;
        }

        /// <summary>
        /// Opens the detail window for the header's current description, the ids in the label Tags
        /// and dataIniciCron.
        /// </summary>
        public void ObrirNouDetall(string NomContacte = "", string NomProjecte = "")
        {
            Registres reg = new Registres();
            reg.Codi = 0;
            reg.Descripcio = txtMainDescripcio.Text;
            reg.ProjecteId = lblMainProjecte.Tag.ToString();
            reg.ContacteId = lblMainContacte.Tag.ToString();
            reg.DataInici = dataIniciCron;
            reg.NomContacte = NomContacte;
            reg.NomProjecte = NomProjecte;
            ObrirDetall(reg);
        }

        /// <summary>
        /// Connectivity probe: a non-null result from GetRegistres (user code, current time, 10000,
        /// group) counts as online. Only a change of state starts or stops the background worker
        /// and shows an alert. The date label is refreshed too, so it rolls over during the
        /// 45-second polling.
        /// </summary>
        public async Task<bool> CheckConnexio()
        {
            lblMainDataActual.Text = DateTime.Today.ToString("D", new CultureInfo(idioma));

            if (await dbReg.GetRegistres(Convert.ToInt32(usu.Codi), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 10000, usu.GrupId) != null)
            {
                lblMainStatus.Text = "Online";

                if (!Conn)
                {
                    await bgSync.StartBackgroundWorker(true, this);
                    await bgSync.DownloadUploadSync(false);

                    Alert(tAlertaConnexio, frmAlert.tipusNoti.Info, 2000);
                }

                Conn = true;
                return true;
            }
            else
            {
                lblMainStatus.Text = "Offline";

                if (Conn)
                {
                    Alert(tAlertaSenseConnexio, frmAlert.tipusNoti.Info, 3000);
                    bgSync.StopBackgroundWorker();
                }
                Conn = false;
                return false;
            }
        }

        /// <summary>
        /// Closes open forms whose Name matches. frmDetall closes through its
        /// TancarFormulari(false, false), frmLlistat through Close, and other names are left open.
        /// </summary>
        public void TancarDetall(string nomFormulari)
        {
            List<Form> openForms = new List<Form>();
            foreach (Form form in Application.OpenForms)
                openForms.Add(form);
            foreach (Form form in openForms)
            {
                //Check if form is of the type you are after
                if (form.Name == nomFormulari)
                {
                    if (nomFormulari == "frmDetall")
                    {
                        (form as frmDetall).TancarFormulari(false, false);
                    }
                    if (nomFormulari == "frmLlistat")
                    {
                        form.Close();
                    }
                }
            }
        }

        /// <summary>
        /// The first time the window hides, the tray icon appears and shows its balloon for 1000
        /// ms. Any detail window is closed before hiding.
        /// </summary>
        public void TancarForms()
        {
            if (PrimeraCarregaTooltip)
            {
                PrimeraCarregaTooltip = false;
                notifyIconMain.Visible = true;
                notifyIconMain.ShowBalloonTip(1000);
            }
            TancarDetall("frmDetall");
            this.Hide();
        }

        #region Creacio Controls

        /// <summary>
        /// Replaces the lblMainInfo and pnlMainInfo fields on each call, so they point to the
        /// newest instance. AfegirBtnVeureMes positions from lblMainInfo, so it must run after
        /// this. For example, with panel1 430 px wide, the label starts at x 165.
        /// </summary>
        private void AfegirLabelInformacio(string text)
        {
            lblMainInfo = new Label();
            pnlMainInfo = new Panel();

            this.pnlMainInfo.SuspendLayout();

            //
            // LABEL INFORMACIÓ
            //
            this.lblMainInfo.AutoSize = true;
            this.lblMainInfo.Location = new Point(((panel1.Width / 2) - 50), 18);
            this.lblMainInfo.Name = "lblMainInfo";
            this.lblMainInfo.Text = text;
            this.lblMainInfo.Font = new Font("Segoe UI", 9F, (FontStyle.Bold), GraphicsUnit.Point);
            this.lblMainInfo.TabStop = false;
            this.lblMainInfo.ForeColor = System.Drawing.Color.Gray;

            this.pnlMainInfo.Controls.Add(lblMainInfo);

            //
            // PANEL CONTENIDOR
            //
            this.pnlMainInfo.Dock = DockStyle.Top;
            this.pnlMainInfo.Name = "pnlMainInfo";
            this.pnlMainInfo.Size = new System.Drawing.Size(panel1.Width, 80);
            this.pnlMainInfo.TabIndex = 19;

            this.pnlMainInfo.ResumeLayout(false);
            this.pnlMainInfo.PerformLayout();

            this.panel1.Controls.Add(pnlMainInfo);
        }

        /// <summary>
        /// Builds new "more" and "less" buttons on every redraw; the click lambdas call the
        /// handlers. Up to 7 days, "more" sits 15 px right of the info label and "less" is hidden.
        /// Beyond 7 days, "more" moves 25 px left of it and "less" appears 10 px after it. Both sit
        /// 10 px below the label.
        /// </summary>
        private void AfegirBtnVeureMes()
        {
            btnMainVeureMes = new System.Windows.Forms.Button();
            btnMainVeureMenys = new System.Windows.Forms.Button();
            pnlMainBtnVeureMes = new System.Windows.Forms.Panel();

            pnlMainBtnVeureMes.SuspendLayout();

            //
            // BTN VEURE MES
            //
            this.btnMainVeureMes.AutoSize = true;
            this.btnMainVeureMes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMainVeureMes.FlatAppearance.BorderSize = 0;
            if (DiesFiltreCarrega <= 7)
            {
                this.btnMainVeureMes.Location = new Point(lblMainInfo.Location.X + 15, lblMainInfo.Location.Y + lblMainInfo.Height + 10);
            }
            else
            {
                this.btnMainVeureMes.Location = new Point(lblMainInfo.Location.X - 25, lblMainInfo.Location.Y + lblMainInfo.Height + 10);
            }
            this.btnMainVeureMes.Name = "btnMainVeureMes";
            this.btnMainVeureMes.Text = tRegistresVeureMes;
            this.btnMainVeureMes.Font = new Font("Segoe UI", 9F, (FontStyle.Bold), GraphicsUnit.Point);
            this.btnMainVeureMes.TabStop = false;
            this.btnMainVeureMes.BackColor = System.Drawing.Color.LightGray;
            this.btnMainVeureMes.Cursor = System.Windows.Forms.Cursors.Hand;

            this.btnMainVeureMes.UseVisualStyleBackColor = true;
            this.btnMainVeureMes.Click += (sender2, e2) => { btnMainVeureMes_Click(sender2, e2); };

            //
            // BTN VEURE MENYS
            //
            this.btnMainVeureMenys.AutoSize = true;
            this.btnMainVeureMenys.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMainVeureMenys.FlatAppearance.BorderSize = 0;
            if (DiesFiltreCarrega <= 7)
            {
                this.btnMainVeureMenys.Visible = false;
            }
            else
            {
                this.btnMainVeureMenys.Visible = true;
                this.btnMainVeureMenys.Location = new Point(this.btnMainVeureMes.Location.X + this.btnMainVeureMes.Width + 10, this.btnMainVeureMes.Location.Y);
            }
            this.btnMainVeureMenys.Name = "btnMainVeureMenys";
            this.btnMainVeureMenys.Text = tRegistresVeureMenys;
            this.btnMainVeureMenys.Font = new Font("Segoe UI", 9F, (FontStyle.Bold), GraphicsUnit.Point);
            this.btnMainVeureMenys.TabStop = false;
            this.btnMainVeureMenys.BackColor = System.Drawing.Color.LightGray;
            this.btnMainVeureMenys.Cursor = System.Windows.Forms.Cursors.Hand;

            this.btnMainVeureMenys.UseVisualStyleBackColor = true;
            this.btnMainVeureMenys.Click += (sender2, e2) => { btnMainVeureMenys_Click(sender2, e2); };

            //
            // PANEL CONTENIDOR
            //
            this.pnlMainBtnVeureMes.Controls.Add(this.btnMainVeureMes);
            this.pnlMainBtnVeureMes.Controls.Add(this.btnMainVeureMenys);
            this.pnlMainBtnVeureMes.Dock = DockStyle.Top;
            this.pnlMainBtnVeureMes.Name = "pnlMainVeureMes";
            this.pnlMainBtnVeureMes.Size = new System.Drawing.Size(423, 80);
            this.pnlMainBtnVeureMes.TabIndex = 19;

            this.pnlMainBtnVeureMes.ResumeLayout(false);
            this.pnlMainBtnVeureMes.PerformLayout();

            this.panel1.Controls.Add(pnlMainBtnVeureMes);
        }

        /// <summary>
        /// Builds a date header. A null date gives the loading text. An empty total leaves the time
        /// label blank. Otherwise the TimeSpan's hours and minutes are shown, so "08:15:00" becomes
        /// "08 h 15 min", and "1.02:30:00" shows as "02 h 30 min" because whole days do not appear.
        /// </summary>
        private async Task AfegirCapData(string data, string totalDia, string btnFiltre = "")
        {
            lblMainAvui = new System.Windows.Forms.Label();
            lblMainAvuiCron = new System.Windows.Forms.Label();
            pnlMainDataTag = new System.Windows.Forms.Panel();
            this.pnlMainDataTag.SuspendLayout();

            //
            // PANEL
            //
            this.lblMainAvui.AutoSize = true;
            this.lblMainAvui.Font = new Font("Segoe UI", 9.5F, (FontStyle.Bold), GraphicsUnit.Point);
            this.lblMainAvui.ForeColor = System.Drawing.Color.Black;
            this.lblMainAvui.Location = new Point(12, 9);
            this.lblMainAvui.Name = "lblMainAvui";
            this.lblMainAvui.Size = new Size(28, 14);
            this.lblMainAvui.TabIndex = 22;

            if (data != null)
            {
                // DataDia must be "dd-MM-yyyy" for today and yesterday to become "Avui" and
                // "Ahir". A null date gives the loading header added by frmEvdaLio_Load.
                data = data == DateTime.Now.ToString("dd-MM-yyyy") ? tRegistresAvui : data;
                data = data == DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy") ? tRegistresAhir : data;
            }
            else
            {
                data = tCarregant;
            }

            this.lblMainAvui.Text = data;

            this.lblMainAvuiCron.AutoSize = true;
            this.lblMainAvuiCron.Font = new Font("Segoe UI", 10F, (FontStyle.Bold), GraphicsUnit.Point);
            this.lblMainAvuiCron.ForeColor = System.Drawing.Color.Black;
            this.lblMainAvuiCron.Name = "lblMainAvuiCron";
            this.lblMainAvuiCron.Size = new Size(55, 14);

            if (totalDia != "")
            {
                TimeSpan result = TimeSpan.Parse(totalDia);
                this.lblMainAvuiCron.Text = string.Format("{0:D2} h {1:D2} min", result.Hours, result.Minutes);
            }

            this.pnlMainDataTag.Controls.Add(this.lblMainAvuiCron);
            // Placed once in its panel, where the label takes its text's width under Mono too.
            this.lblMainAvuiCron.Location = new Point(panel1.Width - lblMainAvuiCron.Width - 10, 9);
            this.pnlMainDataTag.Controls.Add(this.lblMainAvui);
            this.pnlMainDataTag.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMainDataTag.Name = "pnlMainDataTag";
            // Headers are 34 px tall at 96 DPI and 40 px otherwise, before scaling.
            this.pnlMainDataTag.Size = ppiEscalat == 96 ? new Size(423, 34) : new Size(423, 40);
            this.pnlMainDataTag.BackColor = System.Drawing.Color.FromArgb(218, 223, 225);

            // With AutoScaleMode.Dpi, CurrentAutoScaleDimensions.Width is the current DPI. A value
            // equal to ppiEscalat gives a factor of 1, while 120 over 96 would give 1.25.
            float escala = (this.CurrentAutoScaleDimensions.Width / ppiEscalat);
            this.pnlMainDataTag.Scale(new SizeF(escala, escala));

            this.pnlMainDataTag.ResumeLayout(false);
            this.pnlMainDataTag.PerformLayout();
            this.panel1.Controls.Add(this.pnlMainDataTag);
        }

        /// <summary>
        /// Builds one card for a group of registrations. Names end with the registration code, so
        /// VeureTasques can find pnlMainDetall plus that code. Sizes and fonts are multiplied by
        /// the rounded AutoScaleFactor. Math.Round rounds halves to even, so 1.25 gives 1 and 1.5
        /// gives 2: a 428 x 70 card becomes 856 x 140 at 1.5.
        /// </summary>
        private async Task AfegirContenidor(Registres nouRegistre, string TempsTotal, int Posicio, string ComptadorDetall)
        {
            int tamanyFontDefecte = 9;

            pnlMainTag =
            new System.Windows.Forms.Panel();
            pnlMainDetall = new System.Windows.Forms.Panel();
            pnlMainDetallMarge = new System.Windows.Forms.Panel();
            btnMainCronTag = new System.Windows.Forms.Button();
            lblMainClientTag = new System.Windows.Forms.Label();
            lblMainProjectTag = new System.Windows.Forms.Label();
            lblMainTitolTag = new System.Windows.Forms.Label();
            lblMainCronTag = new System.Windows.Forms.Label();
            this.lblMainCronDiesTag = new System.Windows.Forms.Label();

            btnMainCountTag = new System.Windows.Forms.Button();
            this.picMainAvisSincro = new System.Windows.Forms.PictureBox();

            //
            // PANEL
            //
            this.pnlMainTag.SuspendLayout();

            /*Contenidor TotalTasques*/
            if (ComptadorDetall != "")
            {
                this.pnlMainTag.Controls.Add(btnMainCountTag);
            }

            /*Contenidor TempsTotal i BtnCrona*/
            this.pnlMainTag.Controls.Add(this.lblMainCronTag);
            this.pnlMainTag.Controls.Add(this.btnMainCronTag);
            this.pnlMainTag.Controls.Add(this.lblMainCronDiesTag);

            /*Contenidor Projecte i Client*/
            this.pnlMainTag.Controls.Add(this.lblMainClientTag);
            this.pnlMainTag.Controls.Add(this.lblMainProjectTag);

            /*Contenidor TitolTasca*/
            this.pnlMainTag.Controls.Add(this.lblMainTitolTag);
            this.pnlMainTag.Controls.Add(this.pnlMainDetall);
            this.pnlMainTag.Controls.Add(this.pnlMainDetallMarge);

            /*Avis Sincronitzacio*/
            this.pnlMainTag.Controls.Add(picMainAvisSincro);
            // The warning icon shows for registrations whose DataTraspassat is null.
            this.picMainAvisSincro.Visible = nouRegistre.DataTraspassat == null;
            this.pnlMainTag.Dock = DockStyle.Top;
            this.pnlMainTag.Name = "pnlMainTag" + nouRegistre.Codi;
            this.pnlMainTag.Size = new Size(428 * (int)Math.Round(this.AutoScaleFactor.Width), 70 * (int)Math.Round(this.AutoScaleFactor.Height));
            this.pnlMainTag.TabIndex = 0;
            // Inactive registrations get a grey background instead of white.
            this.pnlMainTag.BackColor = nouRegistre.Actiu ? System.Drawing.Color.White : System.Drawing.Color.FromArgb(178, 190, 195);
            this.pnlMainTag.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlMainTag.AutoSize = true;
            // The card and its labels all open the same registration's detail window on click.
            this.pnlMainTag.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            // pnlMainDetall
            this.pnlMainDetall.Location = new Point(this.pnlMainTag.Location.X, this.pnlMainTag.Location.Y + this.pnlMainTag.Height);
            this.pnlMainDetall.Size = new Size(this.pnlMainTag.Width, 0);
            this.pnlMainDetall.AutoSize = true;

            this.pnlMainDetall.Name = "pnlMainDetall" + nouRegistre.Codi;

            // pnlMainDetallMarge
            this.pnlMainDetallMarge.Location = new Point(this.pnlMainTag.Location.X, this.pnlMainTag.Location.Y + this.pnlMainTag.Height);
            this.pnlMainDetallMarge.Size = new Size(panel1.Width, 3);

            this.pnlMainDetallMarge.BackColor = System.Drawing.Color.FromArgb(223, 230, 233);
            this.pnlMainDetallMarge.AutoSize = true;
            this.pnlMainDetallMarge.Name = "pnlMainDetallMarge" + nouRegistre.Codi;

            /*
             * LABLE TITOL
             */
            this.lblMainTitolTag.AutoSize = true;
            this.lblMainTitolTag.AutoEllipsis = true;
            this.lblMainTitolTag.Font = new Font("Segoe UI", 11 * (int)Math.Round(this.AutoScaleFactor.Width), FontStyle.Regular, GraphicsUnit.Point);
            this.lblMainTitolTag.Location = new Point(12, 9);
            this.lblMainTitolTag.Name = "lblMainTitolTag";
            // With a counter present, the title is limited to about half the form's width; without
            // one, to two thirds.
            if (ComptadorDetall != "")
            {
                this.lblMainTitolTag.MaximumSize = new System.Drawing.Size(this.Width / 2 - 40, 24);
            }
            else
            {
                this.lblMainTitolTag.MaximumSize = new System.Drawing.Size(this.Width - this.Width / 3, 24);
            }
            this.lblMainTitolTag.Text = nouRegistre.Descripcio == "" ? tSenseDescripcio : nouRegistre.Descripcio;
            this.lblMainTitolTag.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            /*
             * LABELS CLIENTS-PROJECT
             */
            this.lblMainClientTag.AutoSize = true;
            this.lblMainClientTag.AutoEllipsis = true;
            this.lblMainClientTag.MaximumSize = new System.Drawing.Size(140, 15);
            this.lblMainClientTag.Font = new Font("Segoe UI", tamanyFontDefecte * (int)Math.Round(this.AutoScaleFactor.Width), (FontStyle.Bold), GraphicsUnit.Point);
            this.lblMainClientTag.Location = new Point(12 * (int)Math.Round(this.AutoScaleFactor.Width), 40 * (int)Math.Round(this.AutoScaleFactor.Height));
            this.lblMainClientTag.Name = "lblMainClientTag";
            this.lblMainClientTag.Text = nouRegistre.NomContacte;
            this.lblMainClientTag.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };
            if (ComptadorDetall != "")
            {
                this.lblMainClientTag.MaximumSize = new System.Drawing.Size(this.Width / 3 - 10, 24);
            }
            else
            {
                this.lblMainClientTag.MaximumSize = new System.Drawing.Size(this.Width / 3, 24);
            }

            this.lblMainProjectTag.AutoSize = true;
            this.lblMainProjectTag.AutoEllipsis = true;
            this.lblMainProjectTag.Font = new Font("Segoe UI", tamanyFontDefecte * (int)Math.Round(this.AutoScaleFactor.Width), (FontStyle.Regular), GraphicsUnit.Point);
            this.lblMainProjectTag.Location = new Point(this.lblMainClientTag.Location.X + this.lblMainClientTag.Width + 2, this.lblMainClientTag.Location.Y);
            this.lblMainProjectTag.Name = "lblMainProjectTag";
            if (ComptadorDetall != "")
            {
                this.lblMainProjectTag.MaximumSize = new System.Drawing.Size(this.Width / 3 - 20, 24);
            }
            else
            {
                this.lblMainProjectTag.MaximumSize = new System.Drawing.Size(this.Width / 3, 24);
            }
            // By default the project shows as "·  Name". With "Projecte" as the priority field it
            // becomes "id ~ Name", for example "12 ~ Web"; a ProjecteId of "0" leaves only " Web".
            String nomProjecte = nouRegistre.NomProjecte != null ? "·  " + nouRegistre.NomProjecte : nouRegistre.NomProjecte;
            String projecteId = nouRegistre.ProjecteId != "0" ? nouRegistre.ProjecteId + " ~" : "";

            if (config.GetConfigOpcio("Camp_Prioritari").Valor == "Projecte")
            {
                nomProjecte = projecteId + " " + nouRegistre.NomProjecte;
            }
            this.lblMainProjectTag.Text = nomProjecte;
            this.lblMainProjectTag.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            /*
             * BTN COUNT TAG
             */
            this.btnMainCountTag.FlatStyle = FlatStyle.Flat;
            this.btnMainCountTag.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.btnMainCountTag.FlatAppearance.BorderSize = 2;
            // The counter font is 9 pt above 96 DPI and 12 pt otherwise, times the rounded factor.
            this.btnMainCountTag.Font = ppiEscalat > 96 ? new Font("Segoe UI", (9) * (int)Math.Round(this.AutoScaleFactor.Width), (FontStyle.Bold), GraphicsUnit.Point)
                : new Font("Segoe UI", (12) * (int)Math.Round(this.AutoScaleFactor.Width), (FontStyle.Bold), GraphicsUnit.Point);
            this.btnMainCountTag.Name = "btnMainCountTag";
            this.btnMainCountTag.UseVisualStyleBackColor = true;
            // Placed after the widest space the client and project labels can take, plus 5 px.
            this.btnMainCountTag.Location = new Point((this.lblMainClientTag.MaximumSize.Width + this.lblMainProjectTag.MaximumSize.Width + 5) * (int)Math.Round(this.AutoScaleFactor.Width),
                                                        18 * (int)Math.Round(this.AutoScaleFactor.Height));
            this.btnMainCountTag.TabStop = false;
            if (ComptadorDetall != "")
            {
                // Counts of two digits get a 40 px button instead of 32 px.
                if (int.Parse(ComptadorDetall) > 9)
                {
                    this.btnMainCountTag.Size = new Size(40, 32);
                }
                else
                {
                    this.btnMainCountTag.Size = new Size(32, 32);
                }
            }
            else
            {
                this.btnMainCountTag.Size = new Size(32, 32);
            }

            this.btnMainCountTag.Text = ComptadorDetall;
            this.btnMainCountTag.Tag = Posicio;
            this.btnMainCountTag.Click += (sender2, e2) => { btnMainCountTag_VeureTasques(sender2, e2, nouRegistre.Codi, nouRegistre.ProjecteId, nouRegistre.ContacteId, nouRegistre.DataDia); };

            /*
             * BTN CRON TAG
             */
            this.btnMainCronTag.FlatStyle = FlatStyle.Flat;
            this.btnMainCronTag.FlatAppearance.BorderSize = 0;

            // With a counter, the play button goes past the counter's X by its height (32) plus
            // 10. Without a counter, it goes at the counter's X plus its width minus 20.
            this.btnMainCronTag.Location = ComptadorDetall != "" ?
                          new Point((this.btnMainCountTag.Location.X + this.btnMainCountTag.Height + 10) * (int)Math.Round(this.AutoScaleFactor.Width),
                                         22 * (int)Math.Round(this.AutoScaleFactor.Height))
                          :
                          new Point((this.btnMainCountTag.Location.X + this.btnMainCountTag.Width - 20) * (int)Math.Round(this.AutoScaleFactor.Width),
                                         22 * (int)Math.Round(this.AutoScaleFactor.Height));
            this.btnMainCronTag.Name = "btnMainCronTag" + nouRegistre.Codi;
            this.btnMainCronTag.Size = new System.Drawing.Size(22, 22);
            this.btnMainCronTag.BackgroundImage = global::EvdaLio.Properties.Resources.playCron2;
            this.btnMainCronTag.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMainCronTag.BackColor = System.Drawing.Color.Transparent;
            this.btnMainCronTag.Tag = nouRegistre.ProjecteId + "," + nouRegistre.ContacteId;
            this.btnMainCronTag.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMainCronTag.TabStop = false;

            this.btnMainCronTag.UseVisualStyleBackColor = true;
            // Packs the six fields in the order that btnMainCronTag_ActualitzarCron splits them.
            this.btnMainCronTag.Click += async (sender2, e2) => { await btnMainCronTag_ActualitzarCron(sender2, e2, nouRegistre.Descripcio + "*&*" + nouRegistre.ProjecteId + "*&*" + nouRegistre.ContacteId + "*&*" + nouRegistre.NomContacte + "*&*" + nouRegistre.NomProjecte + "*&*" + nouRegistre.GrupId); };

            /*
             * LABEL CRON TAG
             */
            this.lblMainCronTag.AutoSize = true;
            this.lblMainCronTag.Font = new Font("Segoe UI", tamanyFontDefecte * (int)Math.Round(this.AutoScaleFactor.Width), (FontStyle.Regular), GraphicsUnit.Point);
            this.lblMainCronTag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMainCronTag.Location = new Point((this.btnMainCronTag.Location.X + this.btnMainCronTag.Width + 5) * (int)Math.Round(this.AutoScaleFactor.Width),
                26 * (int)Math.Round(this.AutoScaleFactor.Height));
            this.lblMainCronTag.Name = "lblMainCronTag";
            this.lblMainCronTag.Size = new System.Drawing.Size(57, 15);
            // TempsTotal must parse as a TimeSpan. As in the date header, only the hours and
            // minutes are shown.
            TimeSpan result = TimeSpan.Parse(TempsTotal);
            this.lblMainCronTag.Text = string.Format("{0:D2} h {1:D2} min", result.Hours, result.Minutes);
            this.lblMainCronTag.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            if (nouRegistre.DataTraspassat == null)
            {
                this.picMainAvisSincro.BackgroundImage = global::EvdaLio.Properties.Resources.ExclamationPoint_16x;
                this.picMainAvisSincro.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                this.picMainAvisSincro.Size = new Size(16, 16);
                // The icon sits right after the time label, on the same line.
                this.picMainAvisSincro.Location = new Point(
                    this.lblMainCronTag.Location.X + this.lblMainCronTag.Width,
                    this.lblMainCronTag.Location.Y);
            }

            /*
             * LABEL DIES CRONTAG
             */
            this.lblMainCronDiesTag.AutoSize = true;
            this.lblMainCronDiesTag.Font = new Font("Segoe UI", (8) * (int)Math.Round(this.AutoScaleFactor.Width), (FontStyle.Bold), GraphicsUnit.Point);
            this.lblMainCronDiesTag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMainCronDiesTag.Location = new Point(this.lblMainCronTag.Location.X + this.lblMainCronTag.Width, 26);
            this.lblMainCronDiesTag.Name = "lblMainCronTag";
            this.lblMainCronDiesTag.Size = new System.Drawing.Size(20, 8);
            // A DiesTotal above zero adds a suffix; for example, 2 shows "+2".
            string dies = nouRegistre.DiesTotal > 0 ? "+" + nouRegistre.DiesTotal.ToString() : "";
            this.lblMainCronDiesTag.Text = dies;
            this.lblMainCronDiesTag.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            typeof(System.Windows.Forms.Panel).InvokeMember("DoubleBuffered",
            BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, pnlMainTag, new object[] { true });
            float escala = (this.CurrentAutoScaleDimensions.Width / ppiEscalat);
            this.pnlMainTag.Scale(new SizeF(escala, escala));

            this.pnlMainTag.ResumeLayout(false);
            this.pnlMainTag.PerformLayout();
            this.panel1.Controls.Add(this.pnlMainTag);
        }

        /// <summary>
        /// Builds one detail row inside a group panel at DisplayRectangle.Y plus posicio, matching
        /// the card width. The start and end times appear as HH:mm, and the play button repacks the
        /// same six fields as the card's.
        /// </summary>
        private void AfegirDetall(Control control, Registres nouRegistre, int posicio, DateTime DataInici, DateTime DataFinal, bool diferenciaData)
        {
            pnlDetallTag = new Panel();
            btnDetallCronTag = new Button();
            lblDetallTitolTag = new Label();
            lblDetallCronTag = new Label();
            lblDetallDataInici = new Label();
            lblDetallDataFinal = new Label();

            /*CONTROLS*/
            this.pnlDetallTag.SuspendLayout();

            /*
             *
             * CONTENIDOR DETALL
             *
             */
            /*Contenidor BtnCrona*/
            this.pnlDetallTag.Controls.Add(btnDetallCronTag);

            /*Contenidor TempsTotal i Titol*/
            this.pnlDetallTag.Controls.Add(lblDetallCronTag);

            /*Contenidor TempsTotal i Titol*/
            this.pnlDetallTag.Controls.Add(lblDetallTitolTag);

            /*Contenidor Data Inici */
            this.pnlDetallTag.Controls.Add(lblDetallDataInici);

            /*Contenidor Data Final */
            this.pnlDetallTag.Controls.Add(lblDetallDataFinal);

            /*
             *
             * PANEL CONTENIDOR
             *
             */
            this.pnlDetallTag.Location = new Point(control.Location.X, control.DisplayRectangle.Y + posicio);
            this.pnlDetallTag.Name = "pnlDetallTag" + nouRegistre.Codi;
            this.pnlDetallTag.Size = new Size(pnlMainTag.Width, 44);
            this.pnlDetallTag.BackColor = nouRegistre.Actiu ? System.Drawing.Color.FromArgb(223, 230, 233) : System.Drawing.Color.FromArgb(188, 194, 196);
            this.pnlDetallTag.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlDetallTag.AutoSize = true;

            this.pnlDetallTag.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            /*
             * LABLE TITOL
             */
            this.lblDetallTitolTag.AutoSize = true;
            this.lblDetallTitolTag.Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point);
            this.lblDetallTitolTag.Location = new Point(19, 14);
            this.lblDetallTitolTag.Name = "lblMainTitolTag";
            this.lblDetallTitolTag.Size = new Size(this.Width / 2 - 15, 30);
            this.lblDetallTitolTag.MaximumSize = new System.Drawing.Size(this.Width / 2 - 15, 30);
            // Falls back to the default text if a fetched translation came back empty.
            tSenseDescripcio = tSenseDescripcio != "" ? tSenseDescripcio : "Sense descripció";
            this.lblDetallTitolTag.Text = nouRegistre.Descripcio == "" ? tSenseDescripcio : nouRegistre.Descripcio;
            this.lblDetallTitolTag.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            /*
             * LABLE INICI
             */
            this.lblDetallDataInici.AutoSize = true;
            this.lblDetallDataInici.Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point);
            // When diferenciaData is true, the start time is drawn in aqua.
            if (diferenciaData)
            {
                this.lblDetallDataInici.ForeColor = System.Drawing.Color.Aqua;
            }
            else
            {
                this.lblDetallDataInici.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            this.lblDetallDataInici.Location = new Point(this.lblDetallTitolTag.MaximumSize.Width + 30, 14);
            this.lblDetallDataInici.Name = "lblDetallDataInici";
            this.lblDetallDataInici.Size = new System.Drawing.Size(30, 14);
            this.lblDetallDataInici.Text = DataInici.ToString("HH:mm");
            this.lblDetallDataInici.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            /*
             * LABLE FINAL
             */
            this.lblDetallDataFinal.AutoSize = true;
            this.lblDetallDataFinal.Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point);
            this.lblDetallDataFinal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDetallDataFinal.Location = new Point(this.lblDetallDataInici.Location.X + this.lblDetallDataInici.Width, 14);
            this.lblDetallDataFinal.Name = "lblDetallDataInici";
            this.lblDetallDataFinal.Size = new System.Drawing.Size(50, 14);
            this.lblDetallDataFinal.Text = " -   " + DataFinal.ToString("HH:mm");
            this.lblDetallDataFinal.Click += (sender2, e2) => { pnlMainTag_Detall(sender2, e2, nouRegistre); };

            /*
             * BTN CRON TAG
             */
            this.btnDetallCronTag.FlatStyle = FlatStyle.Flat;
            this.btnDetallCronTag.FlatAppearance.BorderSize = 0;
            this.btnDetallCronTag.Location = new Point(lblDetallDataFinal.Location.X + lblDetallDataFinal.Width + 5, 10);
            this.btnDetallCronTag.Name = "btnDetallCronTag" + nouRegistre.Codi;
            this.btnDetallCronTag.Size = new System.Drawing.Size(20, 20);
            this.btnDetallCronTag.BackgroundImage = global::EvdaLio.Properties.Resources.playCron2;
            this.btnDetallCronTag.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDetallCronTag.BackColor = System.Drawing.Color.Transparent;
            this.btnDetallCronTag.Tag = nouRegistre.ProjecteId + "," + nouRegistre.ContacteId;
            this.btnDetallCronTag.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDetallCronTag.UseVisualStyleBackColor = true;
            this.btnDetallCronTag.TabStop = false;
            this.btnDetallCronTag.Click += async (sender2, e2) => { await btnMainCronTag_ActualitzarCron(sender2, e2, nouRegistre.Descripcio + "*&*" + nouRegistre.ProjecteId + "*&*" + nouRegistre.ContacteId + "*&*" + nouRegistre.NomContacte + "*&*" + nouRegistre.NomProjecte + "*&*" + nouRegistre.GrupId); };

            /*
             * LABEL CRON TAG
             */
            this.lblDetallCronTag.AutoSize = true;
            this.lblDetallCronTag.Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point);
            this.lblDetallCronTag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDetallCronTag.Location = new Point(this.btnDetallCronTag.Location.X + this.btnDetallCronTag.Width + 5, 14);
            this.lblDetallCronTag.Name = "lblMainCronTag";
            this.lblDetallCronTag.Size = new System.Drawing.Size(57, 10);
            // The duration is shown as the raw TotalTasca string, not reformatted like the card
            // total.
            this.lblDetallCronTag.Text = nouRegistre.TotalTasca;

            float escala = this.CurrentAutoScaleDimensions.Width / ppiEscalat;
            this.pnlDetallTag.Scale(new SizeF(escala, escala));

            this.pnlDetallTag.ResumeLayout(false);
            this.pnlDetallTag.PerformLayout();
            control.Controls.Add(this.pnlDetallTag);
        }

        private void pnlMainTag_MouseHover(object sender, EventArgs e, int Codi)
        {
            (this.Controls.Find("btnMainCronTag" + Codi, true)[0] as Button).Visible = true;
        }

        private void pnlMainTag_MouseLeave(object sender, EventArgs e, int Codi)
        {
            (this.Controls.Find("btnMainCronTag" + Codi, true)[0] as Button).Visible = false;
        }
        #endregion Creacio Controls
        #endregion Altres Metodes

        #region Traduccions

        /// <summary>
        /// Fetches each main-window text in sequence for the current UI culture's name. Each await
        /// finishes before the next key is requested.
        /// </summary>
        public async Task TraduirForm()
        {
            tAlertaConnexio = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "AlertaConnexio"); tAlertaSenseConnexio = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "AlertaSenseConnexio"); tAfegirDescripcio = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "AfegirDescripcio"); tRegistresVeureMes = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "RegistresVeureMes"); tRegistresVeureMenys = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "RegistresVeureMenys"); tRegistresAvui = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "RegistresAvui"); tRegistresAhir = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "RegistresAhir"); tCarregant = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "Carregant"); tSenseDescripcio = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "SenseDescripcio"); tSincronitzat = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "Sincronitzat"); tSenseConnexio = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "SenseConnexio"); tUltimsDiesFiltre = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "UltimsDiesFiltre"); tDies = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "Dies"); tSenseRegistres = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "SenseRegistres");
        }

        /// <summary>
        /// Fetches the detail texts in the same way, then copies them into traduccionsDetall, which
        /// each new frmDetall receives.
        /// </summary>
        public async Task TraduirFormDetall()
        {
            tAfegirDescripcio = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallAfegirDescripcio"); tEditarDescripcio = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallEditarDescripcio"); tClients = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallClients"); tProjectes = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallProjectes"); tCrearClient = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallCrearClient"); tCrearProjecte = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallCrearProjecte"); tDataActualitzada = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallDataActualitzada"); tPrjDescartat = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallPrjDescartat"); tPrjEliminat = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallPrjEliminat"); tOmplirNom = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallOmplirNom"); tClientEliminat = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallClientEliminat"); tRegistreEliminat = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallRegistreEliminat"); tRegistreActivat = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallRegistreActivat"); tActualitzarDescripcions = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallActualitzarDescripcions"); tNoSincronitzat = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallNoSincronitzat"); tEditarRegistre = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallEditarRegistre"); tRegistreUtilitzant = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallRegistreUtilitzant"); tRegistreSincronitzat = await traduccions.GetTraduccioAsync
                (Thread.CurrentThread.CurrentUICulture.Name, "DetallRegistreSincronitzat");

            /*
             * GET TRADUCCIONS PER LA ENVIAR AL FORM EDICIO
             */
            traduccionsDetall.AfegirDescripcio = tAfegirDescripcio;
            traduccionsDetall.EditarDescripcio = tEditarDescripcio;
            traduccionsDetall.Clients = tClients;
            traduccionsDetall.Projectes = tProjectes;
            traduccionsDetall.CrearClient = tCrearClient;
            traduccionsDetall.CrearProjecte = tCrearProjecte;
            traduccionsDetall.DataActualitzada = tDataActualitzada;
            traduccionsDetall.ProjecteDescartat = tPrjDescartat;
            traduccionsDetall.ProjecteEliminat = tPrjEliminat;
            traduccionsDetall.OmplirNom = tOmplirNom;
            traduccionsDetall.ClientEliminat = tClientEliminat;
            traduccionsDetall.RegistreActivat = tRegistreActivat;
            traduccionsDetall.RegistreEliminat = tRegistreEliminat;
            traduccionsDetall.ActualitzarDescripcions = tActualitzarDescripcions;
            traduccionsDetall.EditarRegistre = tEditarRegistre;
            traduccionsDetall.RegistreUtilitzant = tRegistreUtilitzant;
            traduccionsDetall.RegistreSincronitzat = tRegistreSincronitzat;
        }

        /// <summary>
        /// Offline counterpart: it copies whatever the fields hold into traduccionsDetall without
        /// fetching anything.
        /// </summary>
        public async Task TraduirFormDetallOffline()
        {
            /*
             * GET TRADUCCIONS PER LA ENVIAR AL FORM EDICIO
             */
            traduccionsDetall.AfegirDescripcio = tAfegirDescripcio;
            traduccionsDetall.EditarDescripcio = tEditarDescripcio;
            traduccionsDetall.Clients = tClients;
            traduccionsDetall.Projectes = tProjectes;
            traduccionsDetall.CrearClient = tCrearClient;
            traduccionsDetall.CrearProjecte = tCrearProjecte;
            traduccionsDetall.DataActualitzada = tDataActualitzada;
            traduccionsDetall.ProjecteDescartat = tPrjDescartat;
            traduccionsDetall.ProjecteEliminat = tPrjEliminat;
            traduccionsDetall.OmplirNom = tOmplirNom;
            traduccionsDetall.ClientEliminat = tClientEliminat;
            traduccionsDetall.RegistreActivat = tRegistreActivat;
            traduccionsDetall.RegistreEliminat = tRegistreEliminat;
            traduccionsDetall.ActualitzarDescripcions = tActualitzarDescripcions;
            traduccionsDetall.EditarRegistre = tEditarRegistre;
            traduccionsDetall.RegistreUtilitzant = tRegistreUtilitzant;
            traduccionsDetall.RegistreSincronitzat = tRegistreSincronitzat;
        }

        #endregion Traduccions

        #region INACTIVITAT

        /// <summary>
        /// Config inicial per controlar el temps d'inactivitat
        /// </summary>
        private async Task ConfigInactivitat()
        {
            // Input events are watched only for a positive threshold, and the current time is
            // stored as the last activity so the first check has a baseline.
            if (MinutsInactivitat > 0)
            {
                keyboard = new KeyboardInput();
                keyboard.KeyBoardKeyPressed += keyboard_KeyBoardKeyPressed;

                mouse = new MouseInput();
                mouse.MouseMoved += mouse_MouseMoved;

                await config.UpdateDataInactivitat((int)usu.Codi, DateTime.Now);
            }
            else
            {
                // With a threshold of 0, no input events are subscribed.
                mouse = null;
            }
        }

        /// <summary>
        /// Each tooltip text is the Tag string set on the button in InitializeComponent.
        /// </summary>
        private void CarregarTooltips()
        {
            ToolTip basicToolTip = new ToolTip();

            basicToolTip.AutoPopDelay = 5000;
            basicToolTip.InitialDelay = 1000;
            basicToolTip.ReshowDelay = 500;
            basicToolTip.ShowAlways = true;

            basicToolTip.SetToolTip(btnConfig, btnConfig.Tag.ToString());
            basicToolTip.SetToolTip(btnMainSync, btnMainSync.Tag.ToString());
            basicToolTip.SetToolTip(btnMainPlayPause, btnMainPlayPause.Tag.ToString());
        }

        /// <summary>
        /// timerInactiu fires ComprovarTreballActiu every TempsSenseActivitat ms, and the 100 ms
        /// DispatcherTimer fires timerInactiu_Tick. The reminder form is built once here.
        /// </summary>
        private void CarregarTimerInactivitat()
        {
            avisTreball = new frmAvisTreball(this);

            timerInactiu.Interval = TempsSenseActivitat;
            timerInactiu.Enabled = true;
            timerInactiu.Tick += new EventHandler(ComprovarTreballActiu);

            timerInput = new DispatcherTimer();
            timerInput.Interval = new TimeSpan(0, 0, 0, 0, 100);
            timerInput.Tick += timerInactiu_Tick;
            timerInput.Start();
        }

        /// <summary>
        /// Changes the interval of the work-check timer, in milliseconds.
        /// </summary>
        public void ActualitzarTempsInactiu(int tempsInactiu)
        {
            timerInactiu.Interval = tempsInactiu;
        }

        /// <summary>
        /// Stores the last input time once 10 seconds have passed without newer input, then clears
        /// it. For example, input at 10:00:00 is written on the first tick after 10:00:10. The
        /// cleared value marks the next input as the first one after a pause.
        /// </summary>
        private void timerInactiu_Tick(object sender, EventArgs e)
        {
            if (UltimaDataActivitat != null)
            {
                if (UltimaDataActivitat.Value.AddSeconds(10) < DateTime.Now)
                {
                    _ = config.UpdateDataInactivitat((int)usu.Codi, UltimaDataActivitat);
                    UltimaDataActivitat = null;
                }
            }
        }

        private void keyboard_KeyBoardKeyPressed(object sender, EventArgs e)
        {
            // The first input after the stored pause triggers the inactivity check before the new
            // time is recorded, so the check still sees the stored value.
            if (UltimaDataActivitat == null)
            {
                ComprovarInactivitat();
            }
            // Keyboard input takes the time from GetLastInputTime. Mouse movement below takes
            // DateTime.Now.
            UltimaDataActivitat = inactivitat.GetLastInputTime();
        }

        private void mouse_MouseMoved(object sender, EventArgs e)
        {
            if (UltimaDataActivitat == null)
            {
                ComprovarInactivitat();
            }
            UltimaDataActivitat = DateTime.Now;
        }

        /// <summary>
        /// The time arithmetic reduces to the gap since the stored activity: currentTime minus
        /// (currentTime minus gap) equals the gap. For example, stored 10:00, now 10:25 and a
        /// threshold of 20 gives 25 &gt; 20. It then syncs and, if a task runs that started before
        /// the pause began, shows the inactivity dialog. An already open dialog is refreshed
        /// instead.
        /// </summary>
        private async void ComprovarInactivitat()
        {
            if (MinutsInactivitat >= 1)
            {
                Tokens tokenDades = config.SelectDataInactivitat((int)usu.Codi);
                if (tokenDades != null)
                {
                    TimeSpan tempsInactiu = DateTime.Now.Subtract(tokenDades.UltimaDataActivitat);
                    TimeSpan currentTime = DateTime.Now.TimeOfDay;
                    TimeSpan differenceTime = currentTime.Subtract(tempsInactiu);
                    // Now minus the gap equals the stored last-activity time. Its HH:mm is passed
                    // to the dialog.
                    DateTime dataActualMenysTemps = DateTime.Now.Subtract(tempsInactiu);

                    if (currentTime.Subtract(differenceTime).TotalMinutes > MinutsInactivitat)
                    {
                        await bgSync.DownloadUploadSync(false);
                        //Registres por saber si hi ha una tasca activa.
                        Registres regActiu = await cron.ComprovarTascaActiva(9999);
                        if (regActiu != null)
                        {
                            //Comprovar si ya hi ha un formulari obert al detall
                            bool frmDetallObert = false;
                            List<Form> openForms = new List<Form>();
                            foreach (Form form in Application.OpenForms)
                                openForms.Add(form);
                            foreach (Form form in openForms)
                            {
                                //Check if form is of the type you are after
                                if (form.Name == "frmInactivitat")
                                {
                                    frmDetallObert = true;
                                    (form as frmInactivitat).ActualitzarAvis();
                                }
                            }

                            if (!frmDetallObert)
                            {
                                if (dataActualMenysTemps > regActiu.DataInici)
                                {
                                    // When this window has been disposed, a newly constructed
                                    // frmEvdaLio takes its place as the dialog's parent and owner.
                                    if (this.IsDisposed)
                                    {
                                        new frmInactivitat(new frmEvdaLio(), tempsInactiu, dataActualMenysTemps.ToString("HH:mm"), Convert.ToInt32(regActiu.Codi), bgSync).ShowDialog(new frmEvdaLio());
                                    }
                                    else
                                    {
                                        new frmInactivitat(this, tempsInactiu, dataActualMenysTemps.ToString("HH:mm"), Convert.ToInt32(regActiu.Codi), bgSync).ShowDialog(this);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Work check on each timerInactiu tick. Pending activity is stored as now. When no task
        /// runs and the reminder is not already open, it syncs, stretches the interval to 10
        /// minutes and shows the reminder modally. While still on the construction day, it then
        /// redraws with the 4-day window. Errors show an alert.
        /// </summary>
        private async void ComprovarTreballActiu(object sender, EventArgs e)
        {
            try
            {
                if (UltimaDataActivitat != null)
                {
                    await config.UpdateDataInactivitat((int)usu.Codi, DateTime.Now);
                }

                Registres reg = await cron.ComprovarTascaActiva(9999);
                if (reg == null)
                {
                    bool frmAvisTreballObert = false;
                    List<Form> openForms = new List<Form>();
                    foreach (Form form in Application.OpenForms)
                        openForms.Add(form);
                    foreach (Form form in openForms)
                    {
                        //Check if form is of the type you are after
                        if (form.Name == "frmAvisTreball")
                        {
                            frmAvisTreballObert = true;
                        }
                    }

                    if (!frmAvisTreballObert)
                    {
                        await bgSync.DownloadUploadSync(false);
                        // After a reminder, checks come every 10 minutes instead of every minute.
                        ActualitzarTempsInactiu(600000);

                        if (this.IsDisposed)
                        {
                            frmEvdaLio frmMain = new frmEvdaLio();
                            avisTreball.ShowDialog(frmMain);
                        }
                        else
                        {
                            avisTreball.ShowDialog(this);
                        }
                    }
                }
                if (dataAvui.Date == DateTime.Now.Date)
                {
                    DiesFiltreCarrega = 4;
                    _ = await RefrescarMain();
                }
            }
            catch (Exception ex)
            {
                this.Alert("Error!" + ex.Message, frmAlert.tipusNoti.Error, 3000);
            }
        }

        #endregion INACTIVITAT

        #region Metodes Cron

        /// <summary>
        /// Start branch: sets the stop icon, starts the stopwatch, closes the detail window, starts
        /// the task through Cron, pauses the work check, records the start time and syncs. Stop
        /// branch: stops the task, resets the stopwatch and inputs, resumes the work check, syncs
        /// and redraws the list. Only the stop branch redraws.
        /// </summary>
        private async Task ExecutarCron(bool cronReady, string projecteId, string contacte, string descripcio, DateTime? dataModificada = null)
        {
            if (cronReady)
            {
                btnMainCron.BackgroundImage = global::EvdaLio.Properties.Resources.stopCronColor;
                stopwatch.Start();
                TancarDetall("frmDetall");
                await cron.Iniciar(projecteId, contacte, descripcio, dataModificada);
                // No work reminder fires while a task is running.
                timerInactiu.Stop();
                dataIniciCron = DateTime.Now;
                await bgSync.DownloadUploadSync(false);
            }
            else
            {
                btnMainCron.BackgroundImage = global::EvdaLio.Properties.Resources.playCron2;
                await cron.Stop(descripcio, projecteId, contacte, dataModificada);
                stopwatch.Stop();
                stopwatch.Reset();
                NetejarInputs();

                timerInactiu.Start();

                await bgSync.DownloadUploadSync(false);
                _ = await RefrescarMain();
            }
        }

        /// <summary>
        /// Switches tasks: the old one stops with its own values, TempsRestant and the stopwatch go
        /// to zero so the header counts from the new start, then the new task starts, syncs and the
        /// list redraws.
        /// </summary>
        private async Task ActualitzarCron(string oldProjecte, string oldContacte, string oldDescripcio, string newProjecte, string newContacte, string newDescripcio)
        {
            await cron.Stop(oldDescripcio, oldProjecte, oldContacte);
            stopwatch.Stop();
            TempsRestant = new TimeSpan();
            stopwatch.Reset();

            await cron.Iniciar(newProjecte, newContacte, newDescripcio);
            stopwatch.Start();
            dataIniciCron = DateTime.Now;
            await bgSync.DownloadUploadSync(false);

            btnMainCron.BackgroundImage = global::EvdaLio.Properties.Resources.stopCronColor;
            _ = await RefrescarMain();
        }

        /// <summary>
        /// Only one detail window is open at a time: the existing one is closed, and the new one
        /// opens 1 px right of this window at the same top. The list's scroll position is saved for
        /// the next RefrescarMain.
        /// </summary>
        private void ObrirDetall(Registres dades)
        {
            int offset = 1;

            Point NovaPosicio = new Point(this.Location.X + this.Width + offset, this.Location.Y);

            TancarDetall("frmDetall");

            frmDetall frmDetall = new frmDetall(this, dades, bgSync, bgSyncCS, idioma, traduccionsDetall);
            frmDetall.StartPosition = FormStartPosition.Manual;
            frmDetall.Location = NovaPosicio;
            posicioScroll = panel1.VerticalScroll.Value;

            frmDetall.Show();
        }

        /// <summary>
        /// Clears the fields of any open frmDetall through Find [0], so those named controls must
        /// exist, and puts it back in state 0 with the "add description" text. The header then
        /// returns to empty: Tag "N", ids "0", no start time and zero offset.
        /// </summary>
        private async void NetejarInputs()
        {
            #region Obrir FrmDetall FistToDo

            List<Form> openForms = new List<Form>();
            foreach (Form form in Application.OpenForms)
                openForms.Add(form);
            foreach (Form form in openForms)
            {
                //Check if form is of the type you are after
                if (form.Name == "frmDetall")
                {
                    form.Controls.Find("txtDetallDescripcio", true)[0].Text = "";
                    form.Controls.Find("txtDetallClient", true)[0].Text = "";
                    form.Controls.Find("txtDetallProjecte", true)[0].Text = "";

                    (form as frmDetall).EstatForm = 0;
                    form.Controls.Find("lblDetallDescripcio", true)[0].Text = tAfegirDescripcio;
                }
            }

            #endregion Obrir FrmDetall FistToDo

            txtMainDescripcio.Text = "";
            txtMainDescripcio.Tag = "N";
            await ActualitzarProjecteLabel("", "0");
            await ActualitzarContacteLabel("", "0");
            dataIniciCron = null;
            TempsRestant = new TimeSpan();
        }

        #endregion Metodes Cron

        /// <summary>
        /// Reads the screen DPI through a temporary Graphics, which the finally block disposes.
        /// ppiEscalat keeps the whole-number part of DpiX, and lblMainTest shows the values read.
        /// </summary>
        private void LoadDpiPantalla()
        {
            Graphics g;
            float dpix, dpiy;
            g = CreateGraphics();
            try
            {
                dpix = g.DpiX;
                dpiy = g.DpiY;

                float scaleX = base.AutoScaleFactor.Width;

                ppiEscalat = (int)dpix;
                this.lblMainTest.Text = "X: " + dpix.ToString() + "(" + scaleX.ToString() + ")" + " - Y: " + dpiy.ToString() + "(" + scaleX.ToString() + ")";
            }
            finally
            {
                g.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed controls. Most geometry and text come from the resource file through
        /// ApplyResources. The form has no border (FormBorderStyle None), so moving it relies on
        /// PreFilterMessage. timerMain1 is enabled here without an explicit interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEvdaLio));
            this.btnConfig = new System.Windows.Forms.Button();
            this.btnMainTancar = new System.Windows.Forms.Button();
            this.btnMainMinim = new System.Windows.Forms.Button();
            this.notifyIconMain = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.timerMain1 = new System.Windows.Forms.Timer(this.components);
            this.txtMainDescripcio = new System.Windows.Forms.TextBox();
            this.btnMainCron = new System.Windows.Forms.Button();
            this.lblMainTempsTotal = new System.Windows.Forms.Label();
            this.lblMainTitol = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlMainCapcalera = new System.Windows.Forms.Panel();
            this.btnMainPlayPause = new System.Windows.Forms.Button();
            this.lblMainProjecte = new System.Windows.Forms.Label();
            this.lblMainContacte = new System.Windows.Forms.Label();
            this.lblMainDataActual = new System.Windows.Forms.Label();
            this.btnMainAgruparDies = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panelMainDrag = new System.Windows.Forms.Panel();
            this.picBoxBellerio = new System.Windows.Forms.PictureBox();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.lblMainTest = new System.Windows.Forms.Label();
            this.btnMainSync = new System.Windows.Forms.Button();
            this.lblMainStatus = new System.Windows.Forms.Label();
            this.btnMainPrint = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.pnlMainCapcalera.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panelMainDrag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxBellerio)).BeginInit();
            this.SuspendLayout();
            //
            // btnConfig
            //
            this.btnConfig.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnConfig.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnConfig, "btnConfig");
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.TabStop = false;
            this.btnConfig.Tag = "Configuració";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            //
            // btnMainTancar
            //
            this.btnMainTancar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMainTancar.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnMainTancar, "btnMainTancar");
            this.btnMainTancar.Name = "btnMainTancar";
            this.btnMainTancar.TabStop = false;
            this.btnMainTancar.UseVisualStyleBackColor = true;
            this.btnMainTancar.Click += new System.EventHandler(this.btnMainTancar_Click);
            //
            // btnMainMinim
            //
            this.btnMainMinim.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnMainMinim, "btnMainMinim");
            this.btnMainMinim.Name = "btnMainMinim";
            this.btnMainMinim.UseVisualStyleBackColor = true;
            this.btnMainMinim.Click += new System.EventHandler(this.btnMainMinim_Click);
            //
            // notifyIconMain
            //
            this.notifyIconMain.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            resources.ApplyResources(this.notifyIconMain, "notifyIconMain");
            this.notifyIconMain.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIconMain.BalloonTipClicked += new System.EventHandler(this.notifyIconMain_BalloonTipClicked);
            this.notifyIconMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconMain_MouseClick);
            //
            // contextMenuStrip1
            //
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.toolStripMenuItem1 });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            //
            // toolStripMenuItem1
            //
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Tag = "0";
            //
            // timerMain1
            //
            this.timerMain1.Enabled = true;
            this.timerMain1.Tick += new System.EventHandler(this.timerMain1_Tick);
            //
            // txtMainDescripcio
            //
            this.txtMainDescripcio.BackColor = System.Drawing.Color.LightGray;
            this.txtMainDescripcio.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMainDescripcio.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.txtMainDescripcio, "txtMainDescripcio");
            this.txtMainDescripcio.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMainDescripcio.Name = "txtMainDescripcio";
            this.txtMainDescripcio.ReadOnly = true;
            this.txtMainDescripcio.TabStop = false;
            this.txtMainDescripcio.Tag = "N";
            this.txtMainDescripcio.Click += new System.EventHandler(this.txtMainDescripcio_Click);
            this.txtMainDescripcio.TextChanged += new System.EventHandler(this.txtMainDescripcio_TextChanged);
            //
            // btnMainCron
            //
            resources.ApplyResources(this.btnMainCron, "btnMainCron");
            this.btnMainCron.BackColor = System.Drawing.Color.Transparent;
            this.btnMainCron.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMainCron.FlatAppearance.BorderSize = 0;
            this.btnMainCron.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMainCron.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMainCron.Name = "btnMainCron";
            this.btnMainCron.TabStop = false;
            this.btnMainCron.UseVisualStyleBackColor = false;
            this.btnMainCron.Click += new System.EventHandler(this.btnMainCron_Click);
            //
            // lblMainTempsTotal
            //
            resources.ApplyResources(this.lblMainTempsTotal, "lblMainTempsTotal");
            this.lblMainTempsTotal.BackColor = System.Drawing.Color.LightGray;
            this.lblMainTempsTotal.Name = "lblMainTempsTotal";
            //
            // lblMainTitol
            //
            resources.ApplyResources(this.lblMainTitol, "lblMainTitol");
            this.lblMainTitol.Name = "lblMainTitol";
            //
            // panel1
            //
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Name = "panel1";
            //
            // pnlMainCapcalera
            //
            this.pnlMainCapcalera.BackColor = System.Drawing.Color.LightGray;
            this.pnlMainCapcalera.Controls.Add(this.btnMainPlayPause);
            this.pnlMainCapcalera.Controls.Add(this.lblMainProjecte);
            this.pnlMainCapcalera.Controls.Add(this.lblMainContacte);
            this.pnlMainCapcalera.Controls.Add(this.lblMainDataActual);
            this.pnlMainCapcalera.Controls.Add(this.btnMainAgruparDies);
            this.pnlMainCapcalera.Controls.Add(this.btnMainCron);
            this.pnlMainCapcalera.Controls.Add(this.lblMainTempsTotal);
            this.pnlMainCapcalera.Controls.Add(this.txtMainDescripcio);
            this.pnlMainCapcalera.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pnlMainCapcalera, "pnlMainCapcalera");
            this.pnlMainCapcalera.Name = "pnlMainCapcalera";
            this.pnlMainCapcalera.Click += new System.EventHandler(this.pnlMainCapcalera_Click);
            //
            // btnMainPlayPause
            //
            this.btnMainPlayPause.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnMainPlayPause, "btnMainPlayPause");
            this.btnMainPlayPause.FlatAppearance.BorderSize = 0;
            this.btnMainPlayPause.Name = "btnMainPlayPause";
            this.btnMainPlayPause.Tag = "Parar y iniciar";
            this.btnMainPlayPause.UseVisualStyleBackColor = false;
            this.btnMainPlayPause.Click += new System.EventHandler(this.btnMainPlayPause_Click);
            //
            // lblMainProjecte
            //
            this.lblMainProjecte.AutoEllipsis = true;
            resources.ApplyResources(this.lblMainProjecte, "lblMainProjecte");
            this.lblMainProjecte.Name = "lblMainProjecte";
            this.lblMainProjecte.Tag = "0";
            //
            // lblMainContacte
            //
            this.lblMainContacte.AutoEllipsis = true;
            resources.ApplyResources(this.lblMainContacte, "lblMainContacte");
            this.lblMainContacte.Name = "lblMainContacte";
            this.lblMainContacte.Tag = "0";
            //
            // lblMainDataActual
            //
            resources.ApplyResources(this.lblMainDataActual, "lblMainDataActual");
            this.lblMainDataActual.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblMainDataActual.Name = "lblMainDataActual";
            //
            // btnMainAgruparDies
            //
            this.btnMainAgruparDies.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnMainAgruparDies, "btnMainAgruparDies");
            this.btnMainAgruparDies.Name = "btnMainAgruparDies";
            this.btnMainAgruparDies.UseVisualStyleBackColor = true;
            //
            // panel3
            //
            this.panel3.BackColor = System.Drawing.SystemColors.Control;
            this.panel3.Controls.Add(this.pictureBox2);
            this.panel3.Controls.Add(this.panelMainDrag);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            //
            // pictureBox2
            //
            this.pictureBox2.BackgroundImage = global::EvdaLio.Properties.Resources.LogoControlTimeV1_4;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            //
            // panelMainDrag
            //
            this.panelMainDrag.Controls.Add(this.lblMainTitol);
            resources.ApplyResources(this.panelMainDrag, "panelMainDrag");
            this.panelMainDrag.Name = "panelMainDrag";
            //
            // picBoxBellerio
            //
            resources.ApplyResources(this.picBoxBellerio, "picBoxBellerio");
            this.picBoxBellerio.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBoxBellerio.Name = "picBoxBellerio";
            this.picBoxBellerio.TabStop = false;
            this.picBoxBellerio.Click += new System.EventHandler(this.picBoxBellerio_Click);
            //
            // panelBackground
            //
            this.panelBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panelBackground, "panelBackground");
            this.panelBackground.Name = "panelBackground";
            //
            // lblMainTest
            //
            resources.ApplyResources(this.lblMainTest, "lblMainTest");
            this.lblMainTest.Name = "lblMainTest";
            //
            // btnMainSync
            //
            this.btnMainSync.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnMainSync, "btnMainSync");
            this.btnMainSync.Image = global::EvdaLio.Properties.Resources.Synchronize_grey_16x;
            this.btnMainSync.Name = "btnMainSync";
            this.btnMainSync.TabStop = false;
            this.btnMainSync.Tag = "Sincronitzar registres";
            this.btnMainSync.UseVisualStyleBackColor = true;
            this.btnMainSync.Click += new System.EventHandler(this.btnMainSync_Click);
            //
            // lblMainStatus
            //
            resources.ApplyResources(this.lblMainStatus, "lblMainStatus");
            this.lblMainStatus.Name = "lblMainStatus";
            this.lblMainStatus.Tag = "";
            //
            // btnMainPrint
            //
            resources.ApplyResources(this.btnMainPrint, "btnMainPrint");
            this.btnMainPrint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMainPrint.FlatAppearance.BorderSize = 0;
            this.btnMainPrint.Image = global::EvdaLio.Properties.Resources.Print_16x;
            this.btnMainPrint.Name = "btnMainPrint";
            this.btnMainPrint.TabStop = false;
            this.btnMainPrint.Tag = "Extraer listado";
            this.btnMainPrint.UseVisualStyleBackColor = true;
            this.btnMainPrint.Click += new System.EventHandler(this.btnMainPrint_Click);
            //
            // frmEvdaLio
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnMainPrint);
            this.Controls.Add(this.lblMainTest);
            this.Controls.Add(this.btnMainSync);
            this.Controls.Add(this.lblMainStatus);
            this.Controls.Add(this.picBoxBellerio);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnMainMinim);
            this.Controls.Add(this.btnMainTancar);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.pnlMainCapcalera);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panelBackground);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "frmEvdaLio";
            this.Load += new System.EventHandler(this.frmEvdaLio_Load);
            this.LocationChanged += new System.EventHandler(this.frmEvdaLio_LocationChanged);
            this.contextMenuStrip1.ResumeLayout(false);
            this.pnlMainCapcalera.ResumeLayout(false);
            this.pnlMainCapcalera.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panelMainDrag.ResumeLayout(false);
            this.panelMainDrag.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxBellerio)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Declaració variables

        /// <summary>
        /// Fields for the dynamically built controls are overwritten on each Afegir call, so each
        /// refers to the last instance created. Earlier instances are reached only through panel1's
        /// control tree.
        /// </summary>
        private System.Windows.Forms.Label lblMainInfo;
        private System.Windows.Forms.Panel pnlMainInfo;
        private System.Windows.Forms.Panel pnlMainBtnVeureMes;
        private System.Windows.Forms.Button btnMainVeureMes;
        private System.Windows.Forms.Button btnMainVeureMenys;
        /// <summary>
        /// After a redraw this is the last card built. AfegirDetall takes its width and
        /// RefrescarMain takes its height.
        /// </summary>
        private System.Windows.Forms.Panel pnlMainTag;
        private System.Windows.Forms.Panel pnlMainDetall;
        private System.Windows.Forms.Panel pnlMainDetallMarge;
        private System.Windows.Forms.Label lblMainClientTag;
        private System.Windows.Forms.Label lblMainProjectTag;
        private System.Windows.Forms.Label lblMainTitolTag;
        private System.Windows.Forms.Button btnMainCronTag;
        private System.Windows.Forms.Label lblMainCronTag;
        private System.Windows.Forms.Label lblMainCronDiesTag;
        private System.Windows.Forms.Label lblMainAvui;
        private System.Windows.Forms.Label lblMainAvuiCron;
        /// <summary>
        /// RefrescarMain adds this header's height to Posicio after each header is built.
        /// </summary>
        private System.Windows.Forms.Panel pnlMainDataTag;
        private System.Windows.Forms.Button btnMainCountTag;
        private System.Windows.Forms.PictureBox picMainAvisSincro;
        private System.Windows.Forms.Panel pnlDetallTag;
        private System.Windows.Forms.Panel pnlDetallHover;
        private System.Windows.Forms.Label lblDetallTitolTag;
        private System.Windows.Forms.Label lblDetallCronTag;
        private System.Windows.Forms.Label lblDetallDataInici;
        private System.Windows.Forms.Label lblDetallDataFinal;
        private System.Windows.Forms.Button btnDetallCronTag;
        private System.ComponentModel.IContainer components;
        private Button btnConfig;
        private Button btnMainTancar;
        private Button btnMainMinim;
        private NotifyIcon notifyIconMain;
        private System.Windows.Forms.Timer timerMain1;
        private TextBox txtMainDescripcio;
        private Button btnMainCron;
        private Label lblMainTempsTotal;
        private Label lblMainTitol;
        /// <summary>
        /// Hosts every card, header and button panel; RefrescarMain disposes and rebuilds its
        /// contents.
        /// </summary>
        private Panel panel1;
        private Panel pnlMainCapcalera;
        private Panel panel3;

        private Button btnMainGroupDay;
        private Panel panelMainDrag;
        private ComboBox cmbMain;
        private Label lblMainDataActual;
        private Label lblMainProjecte;
        private Label lblMainContacte;
        private ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// Its Tag "0" is what contextMenuStrip1_ItemClicked treats as the exit command.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem1;
        private PictureBox picBoxBellerio;
        private PictureBox pictureBox2;
        private Panel panelBackground;
        private Button btnMainAgruparDies;
        private Button tn;
        private Button btnMainSync;
        private Label lblMainStatus;
        private Button btnMainPlayPause;
        private Label lblMainTest;
        private Button btnMainPrint;

        #endregion Declaració variables
    }
}
