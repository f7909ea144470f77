/*
 * Shows a notice after a period of user inactivity and lets the user decide what happens to that
 * time. The constructor takes the idle span, its start time as text, the active record's code and
 * the sync service, and Load starts a stopwatch for how long the notice stays open. The stopwatch
 * reading is added to the idle span to get the total. Each of the five buttons syncs, passes the
 * resulting start moment to the main form's ClicarCron, stores a row with a choice code through
 * GuardarInactivitat and closes. A one-minute timer refreshes the shown duration until a choice is
 * stored.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvdaLio.DbSet;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.Helpers;

namespace EvdaLio
{
    public partial class frmInactivitat : Form
    {
        private frmEvdaLio _frmPrincipal;
        private BackgroundSync _bgSync;
        
        private string _horaInactivitat = "";
        private string _tempsInactivitatString = "";
        private int _codiRegistre;
        /// <summary>
        /// Idle span as received; the stopwatch reading is added to it each time a total is
        /// computed.
        /// </summary>
        private TimeSpan _tempsInactivitat;

        private Cron cron = new Cron();
        private RegistresDbLocal dbRegistres = new RegistresDbLocal();
        private InactivitatDbLocal dbInactivitat = new InactivitatDbLocal();
        private frmAlert alerta = new frmAlert();
        
        /// <summary>
        /// Ticks every minute into ActualitzarTempsInactiu until GuardarInactivitat disables it.
        /// </summary>
        public Timer timerInactiuExtra = new Timer();
        /// <summary>
        /// Measures how long the notice has been open, so the stored total includes the time spent
        /// deciding.
        /// </summary>
        private Stopwatch tempsEscollirOpcio = new Stopwatch();

        private TraduccioDbSet traduccions = new TraduccioDbSet();
        private ConfigDbLocal config = new ConfigDbLocal();
        
        //Traduible
        private string tCapRegistresActiu = "No hi ha cap registre actiu";
        
        /// <summary>
        /// The duration text keeps only hours and minutes: a span of 1 h 5 min 30 s shows as "01 h
        /// 05 min".
        /// </summary>
        public frmInactivitat(frmEvdaLio frmPrincipal, TimeSpan tempsInactivitat, string horaInactivitat, int codiRegistre, BackgroundSync bgSync)
        {
            InitializeComponent();

            _frmPrincipal = frmPrincipal;
            _horaInactivitat = horaInactivitat;
            _tempsInactivitatString = $"{tempsInactivitat.Hours:D2} h {tempsInactivitat.Minutes:D2} min";
            _tempsInactivitat = tempsInactivitat;
            _codiRegistre = codiRegistre;
            _bgSync = bgSync;
        }
        
        private void frmInactivitat_Load(object sender, EventArgs e)
        {
            this.BringToFront();
            this.Activate();
            this.Focus();

            lblInactHora.Text = _horaInactivitat;
            lblInactTemps.Text = _tempsInactivitatString;

            // Started here, so the open time counts from when the form loads rather than from
            // construction.
            tempsEscollirOpcio.Start();
            
            timerInactiuExtra.Interval = 60000; // Temps de check 1 minut!
            timerInactiuExtra.Enabled = true;
            timerInactiuExtra.Tick += ActualitzarTempsInactiu;
        }
        
        /// <summary>
        /// Each call creates its own frmAlert; being async void, callers continue without waiting
        /// for it to close.
        /// </summary>
        public async void Alert(string missatge, frmAlert.tipusNoti tipus, int tempsAlerta = 2000)
        {
            var alert = new frmAlert();
            await alert.setAlert(tipus, missatge, tempsAlerta);
        }
        
        /// <summary>
        /// Stores code 1 without calling ClicarCron or ComprovarTempsInactivitat, so the stopwatch
        /// is read in GuardarInactivitat while still running.
        /// </summary>
        private async void btnInactMantenir_Click(object sender, EventArgs e)
        {
            //SYNCRONIZAR
            await this._bgSync.DownloadUploadSync();
            await this._frmPrincipal.RefrescarMain();
            
            GuardarInactivitat(1);
            
            this.Close();
        }

        private async void btnInactDescartar_Click(object sender, EventArgs e)
        {
            var tempsTotalInactivitat = await ComprovarTempsInactivitat();

            // Moves back from now by the total to the moment inactivity began: at 10:30 with 20
            // min idle and 2 min open, this gives 10:08. If no active record was found the total
            // is zero and the moment is now.
            var timeMenysTempsInactivitat = DateTime.Now.Subtract(tempsTotalInactivitat);
            
            await _frmPrincipal.ClicarCron(timeMenysTempsInactivitat);
            
            GuardarInactivitat(2);

            this.Close();
        }

        private async void btnInactDescartarCont_Click(object sender, EventArgs e)
        {
            var tempsTotalInactivitat = await ComprovarTempsInactivitat();

            var timeMenysTempsInactivitat = DateTime.Now.Subtract(tempsTotalInactivitat);
            
            await _frmPrincipal.ClicarCron(timeMenysTempsInactivitat);
            
            // Reloads the record by its code so its contact, project and description can be copied
            // back into the main form before ClicarCron is called again without a time.
            var registre = dbRegistres.GetRegistreById(_codiRegistre);
            
            await _frmPrincipal.ActualitzarContacteLabel(registre.NomContacte, registre.ContacteId.ToString());
            await _frmPrincipal.ActualitzarProjecteLabel(registre.NomProjecte, registre.ProjecteId.ToString());
            // Find searches child controls too; indexing [0] throws if no control with this name
            // exists.
            _frmPrincipal.Controls.Find("txtMainDescripcio", true)[0].Text = registre.Descripcio;

            await _frmPrincipal.ClicarCron();
            
            GuardarInactivitat(2);

            this.Close();
        }
        
        private async void btnInactAfegirTasca_Click(object sender, EventArgs e)
        {
            // With the option set to "1" the method returns before any sync or storage, so nothing
            // is recorded and the notice stays open.
            if (config.GetConfigOpcio("ClientObligatori").Valor == "1")
            {
                Alert("Funció no disponible si es té la opció de \"Client obligatori\" activa!", frmAlert.tipusNoti.Warning, 4000);
                return;
            }

            var tempsTotalInactivitat = await ComprovarTempsInactivitat();

            var dataActualMenysTemps = DateTime.Now.Subtract(tempsTotalInactivitat);

            await _frmPrincipal.ClicarCron(dataActualMenysTemps);
            // Called a second time with the same moment.
            await _frmPrincipal.ClicarCron(dataActualMenysTemps);
            
            // Hands the total idle span to the main form before its detail view is opened.
            _frmPrincipal.TempsRestant = tempsTotalInactivitat;

            GuardarInactivitat(4);
            ObrirPrograma();
            
            this.Close();
        }
        
        private async void btnInactNovaDescartar_Click(object sender, EventArgs e)
        {
            if (config.GetConfigOpcio("ClientObligatori").Valor == "1")
            {
                Alert("Funció no disponible si es té la opció de \"Client obligatori\" activa!", frmAlert.tipusNoti.Warning, 4000);
                return;
            }

            var tempsTotalInactivitat = await ComprovarTempsInactivitat();
            var dataActualMenysTemps = DateTime.Now.Subtract(tempsTotalInactivitat);

            await _frmPrincipal.ClicarCron(dataActualMenysTemps);
            await _frmPrincipal.ClicarCron();
            
            GuardarInactivitat(5);
            ObrirPrograma();
            
            this.Close();
        }

        public async void ActualitzarAvis()
        {
            // Passing false keeps the stopwatch running, so the shown total keeps growing on each
            // tick; each call also syncs and refreshes the main form.
            var tempsTotalInactivitat = await ComprovarTempsInactivitat(false);
            lblInactTemps.Text = $"{tempsTotalInactivitat.Hours:D2} h {tempsTotalInactivitat.Minutes:D2} min";
        }
        
        /// <summary>
        /// Order matters: sync and refresh first, so the active-task check sees current data. When
        /// no task is active it shows an error and returns a zero span.
        /// </summary>
        private async Task<TimeSpan> ComprovarTempsInactivitat(bool stop = true)
        {
            await this._bgSync.DownloadUploadSync();
            await this._frmPrincipal.RefrescarMain();
            
            TimeSpan tempsTotalInactivitat = new TimeSpan();

            var registreExisteix = await cron.ComprovarTascaActiva(9999);
            if (registreExisteix != null)
            {
                if(stop)
                    tempsEscollirOpcio.Stop();
               
                // Example: 15 min idle plus 90 000 ms open gives 16 min 30 s.
                tempsTotalInactivitat =_tempsInactivitat.Add(TimeSpan.FromMilliseconds(tempsEscollirOpcio.ElapsedMilliseconds));
            }
            else
            {
                Alert(tCapRegistresActiu, frmAlert.tipusNoti.Error);
            }

            return tempsTotalInactivitat;
        }

        /// <summary>
        /// The stored codes are 1 for keep, 2 for both discard buttons, 4 for a new task and 5 for
        /// a new task with discard. The total is the idle span plus the time the notice stayed
        /// open, whether or not the task is still running.
        /// </summary>
        private void GuardarInactivitat(int tipus)
        {
            // The button has already stopped the stopwatch, and may have stopped the task too.
            var tempsTotalInactivitat = _tempsInactivitat.Add(TimeSpan.FromMilliseconds(tempsEscollirOpcio.ElapsedMilliseconds));
            var timeMenysTempsInactivitat = DateTime.Now.Subtract(tempsTotalInactivitat);

            // Minutes are stored as a fraction (16.5 for the example above), together with start,
            // end, choice code and record code.
            dbInactivitat.InsertRegistre(tempsTotalInactivitat.TotalMinutes, timeMenysTempsInactivitat, DateTime.Now, tipus, _codiRegistre);

            // Disabling the timer stops further minute refreshes once a choice has been stored.
            this.timerInactiuExtra.Enabled = false;
        }

        private void ObrirPrograma()
        {
            _frmPrincipal.Show();
            _frmPrincipal.BringToFront();
            _frmPrincipal.Focus();
            _frmPrincipal.Activate();
            
            // Opens a new detail entry with both arguments empty, after the main form is shown and
            // focused.
            _frmPrincipal.ObrirNouDetall("", "");
        }

        private void ActualitzarTempsInactiu(object sender, EventArgs e)
        {
            this.ActualitzarAvis();
        }
        
                public async Task TraduirForm()
        {
        }
    }
}
