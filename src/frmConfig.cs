/*
 * Settings window that shows stored configuration and the local user on three tabs, and saves each
 * change as soon as the user makes it. Most changes are also copied onto the open frmEvdaLio so
 * its list refreshes. Load fills the controls from the config list and the user record, positions
 * the grouping radio buttons, and, when online, replaces the default message strings with fetched
 * translations. Logging out, changing language, switching work group and deleting the local
 * database each close or replace forms, so most handlers depend on the main-form reference found
 * in the constructor. The sync buttons run the background sync and refill the tables, and two
 * handlers open a web page built from the user's token and code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using EvdaLio.DbSet;
using EvdaLio.Models;
using System.Diagnostics;
using EvdaLio.PreLogin;
using EvdaLio.Helpers;
using System.Threading;
using System.Globalization;
using EvdaLio.LocalMethods;
using EvdaLio.Properties;

namespace EvdaLio
{
    public partial class frmConfig : Form
    {
        /// <summary>
        /// Static, so shared by every frmConfig instance. usuari is read once when the type first
        /// initializes and again on each Load, and the password, transfer, name and group-change
        /// handlers use whatever record it holds at that moment.
        /// </summary>
        private static CheckDatabase bd = new();
        private static Usuari usuari = bd.GetUsuariLocal();
        /// <summary>
        /// Static group record filled in CarregarValorsGenerals. Its TipusGrup decides whether the
        /// name-editing buttons stay visible.
        /// </summary>
        private static Grups infoGrup = new();

        /// <summary>
        /// Sync service passed in by the caller. All three sync buttons run through it, so it has
        /// to be non-null by the time they are clicked.
        /// </summary>
        private BackgroundSync _bgSync;
        private UsuariDbSet usuDbSet = new();
        private GrupsDbSet grupDbSet = new GrupsDbSet();
        private ConfigDbLocal config = new();
        private CheckDatabase dbLocal = new();
        private LoadCombo combos = new();
        private ControlarLogs logs = new();
        private TraduccioDbSet traduccions = new TraduccioDbSet();
        private frmEvdaLio mainForm;
        /// <summary>
        /// Set by Click on the alerts checkbox, so the "changes apply on restart" notice appears
        /// only after a Click has happened, not for the programmatic uncheck done while loading.
        /// </summary>
        private bool inactivitatModif;
        /// <summary>
        /// These defaults are what the messages show until TraduirForm overwrites each one with the
        /// text for the current UI culture.
        /// </summary>
        private string tSenseConnexio = "Sense connexió";
        private string tAplicarCanvis = "S'aplicaran els canvis al reiniciar l'aplicació";
        private string tMajorQueZero = "Ha de ser més gran que 0!";
        private string tValorNumeric = "Ha de ser un valor númèric!";
        private string tSincronitzat = "Sincronitzat";
        private string tNoSincronitzat = "No sincronitzat";
        private string tEliminarBD = "Eliminar base de dades local";
        private string tEliminarBDMsg = "S'eliminarà la base de dades local i es tancarà l'aplicació. Estàs segur?";
        private string tReiniciarPrograma = "Cal reiniciar el programa perquè s'apliquin els canvis";
        private string tTancarSessio = "Es tancarà l'aplicació i caldrà tornar a obir-la.";
        private string tPreguntaTancarSessio = "Tancar sessió?";
        private string tCanvisGuardats = "Canvis guardats correctament!";
        private string tErrorGuardar = "Error al guardar!";

        public frmConfig(BackgroundSync bgSync, string idioma)
        {
            // Set before InitializeComponent because ApplyResources reads the localized resources
            // for the thread's CurrentUICulture. For example, "es-ES" makes every control take its
            // es-ES texts and layout.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(idioma);
            InitializeComponent();
            // This is null when no open form is named frmEvdaLio. The null checks in the handlers
            // rely on that.
            this.mainForm = GetMainForm();
            this._bgSync = bgSync;
        }

        public async void frmConfig_Load(object sender, EventArgs e)
        {
            // Stored settings are read once here and passed to CarregarValorsGenerals, which looks
            // up Agrupacio, ClientObligatori and TempsInactiu by name.
            List<Config> lConfiguracio = config.GetConfig();

            // Re-reads the shared static user, so a record changed since the form was last opened
            // is the one used.
            usuari = bd.GetUsuariLocal();
            // CarregarValorsGenerals is async void, so it runs up to its first await and returns.
            // ColocarElements and the rest of Load then run before the user, language and group
            // parts are filled in.
            CarregarValorsGenerals(lConfiguracio);
            ColocarElements();
            // The translations are fetched only when connected. Otherwise the defaults above stay
            // in use. The group is fetched by CarregarValorsGenerals, which needs it.
            if(await this.mainForm.CheckConnexio())
            {
                TraduirForm();
            }            

            // Formatted with the invariant culture so the comparison with the fixed sentinel
            // string does not depend on the UI language. A match means no sync has been recorded.
            if (usuari.DataSync.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) != "2000-01-01 10:00:00")
            {
                // Shown day-first with seconds, the same pattern the sync buttons write after a
                // sync.
                lblConfigConnValue.Text = usuari.DataSync.Value.ToString("dd-MM-yyyy HH:mm:ss");
            }
            else
            {
                lblConfigConnValue.Text = tNoSincronitzat;
            }

        }

        /// <summary>
        /// Fire-and-forget: being async void, callers carry on at once and do not wait for the
        /// alert. tempsAlerta is passed to setAlert unchanged, with a default of 2000.
        /// </summary>
        public async void Alert(string missatge, frmAlert.tipusNoti tipus, int tempsAlerta = 2000)
        {
            frmAlert notificacio = new frmAlert();
            await notificacio.setAlert(tipus, missatge, tempsAlerta);
        }

        private void btnTestConfig_Click(object sender, EventArgs e)
        {

        }

        #region Pestanya General

        private void btnConfigTancarSessio_Click(object sender, EventArgs e)
        {
            CheckDatabase bd = new CheckDatabase();
            // Nothing is removed unless the user answers Yes.
            DialogResult dr = MessageBox.Show(this.tTancarSessio, this.tPreguntaTancarSessio, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if(dr == DialogResult.Yes)
            {
                // The token and stored settings are cleared before the forms close and the process
                // exits, so the next start has no session and no saved preferences.
                bd.DeleteToken();
                bd.DeleteConfig();
                this.CloseAllForm();
                Application.Exit();
            }

        }

        private void llblConfigPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.llblConfigPassword.Enabled = false;
            long codiUsuari = usuari.Codi;
            string tokenWeb = usuari.TokenWeb;
            this.llblConfigPassword.Enabled = true;

            // The URL is base + "/restablirContrasenya/" + token + "/" + user code + "/" + UI
            // culture name; for example, code 42 under ca-ES ends in ".../42/ca-ES".
            var psi = new ProcessStartInfo(EvdaLio.Properties.Settings.Default.URL_Traspas + "/restablirContrasenya/"+ tokenWeb + "/" + codiUsuari.ToString() + "/" + Thread.CurrentThread.CurrentUICulture.Name)
            {
                UseShellExecute = true,
                Verb = "open"
            };
            // UseShellExecute lets the operating system open the URL in the default browser
            // instead of trying to run it as an executable.
            Process.Start(psi);
        }

        private void cmbConfigIdioma_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters here. The language is saved first, then this form reloads, and a new
        /// frmEvdaLio opens. The old main form is only hidden, and it is closed when the new one
        /// closes.
        /// </summary>
        private async void cmbConfigIdioma_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only for a choice made by the user, so setting
            // SelectedIndex in CarregarValorsGenerals does not start this language switch.
            // SelectedValue is the ComboboxList Key, which holds the language's NomOriginal.
            CanviarIdioma idioma = new EvdaLio.Helpers.CanviarIdioma();
            string idiomaSel = cmbConfigIdioma.SelectedValue.ToString();
            idioma.ChangeLanguage(idiomaSel);
            mainForm.TancarDetall("frmDetall");

            dbLocal.UpdateIdioma(idiomaSel);
            this.frmConfig_Load(sender, e);
            mainForm.Hide();
            frmEvdaLio main = new frmEvdaLio();
            main.Closed += (s, args) => mainForm.Close();
            main.Show();
            this.Close();
        }

        /// <summary>
        /// Each of the five grouping buttons saves its index under "Agrupacio" (rb1 saves 0, up to
        /// rb5 saving 4). When a main form exists, the handler also copies the index to AgrupacioId
        /// and refreshes; the setting is saved even without a main form.
        /// </summary>
        private async void rb1ConfigGrup_Click(object sender, EventArgs e)
        {
            await this.config.InsertOrUpdateConfig("Agrupacio", "0", "");

            if (this.mainForm != null)
            {
                this.mainForm.AgrupacioId = 0;
                await this.mainForm.RefrescarMain(true, false);
            }            
        }

        private async void rb2ConfigGrup_Click(object sender, EventArgs e)
        {
            await this.config.InsertOrUpdateConfig("Agrupacio", "1", "");

            if (this.mainForm != null)
            {
                this.mainForm.AgrupacioId = 1;
                await this.mainForm.RefrescarMain(true, false);
            }
        }

        private async void rb3ConfigGrup_Click(object sender, EventArgs e)
        {
            await this.config.InsertOrUpdateConfig("Agrupacio", "2", "");

            if (this.mainForm != null)
            {
                this.mainForm.AgrupacioId = 2;
                await this.mainForm.RefrescarMain(true, false);
            }
        }

        private async void rb4ConfigGrup_Click(object sender, EventArgs e)
        {
            await this.config.InsertOrUpdateConfig("Agrupacio", "3", "");

            if (this.mainForm != null)
            {
                this.mainForm.AgrupacioId = 3;
                await this.mainForm.RefrescarMain(true, false);
            }
        }

        /// <summary>
        /// ColocarElements places rb5 (value 4) above rb4 (value 3), so the on-screen order differs
        /// from the order of the stored values.
        /// </summary>
        private async void rb5ConfigGrup_Click(object sender, EventArgs e)
        {
            await this.config.InsertOrUpdateConfig("Agrupacio", "4", "");

            if (this.mainForm != null)
            {
                this.mainForm.AgrupacioId = 4;
                await this.mainForm.RefrescarMain(true, false);
            }
        }

        #endregion

        #region Pestanya avisos

        /// <summary>
        /// Marks the change as made by the user. The flag is never reset while this form is open.
        /// </summary>
        private void chkbxConfigAvisos_Click(object sender, EventArgs e)
        {
            this.inactivitatModif = true;
        }

        private void chkbxConfigAvisos_CheckedChanged(object sender, EventArgs e)
        {
            // Checking restores the main form's current minutes, or 20 when there is no main form.
            // Setting Text raises TextChanged, which saves that value when it is above 0.
            if (this.chkbxConfigAvisos.Checked)
            {
                txtConfigTempsInact.Enabled = true;
                if (this.mainForm != null)
                {
                    this.txtConfigTempsInact.Text = this.mainForm.MinutsInactivitat.ToString();
                }
                else
                {
                    this.txtConfigTempsInact.Text = "20";
                }
            }
            else
            {
                txtConfigTempsInact.Enabled = false;
                // Writing "0" raises TextChanged with the box unchecked, which saves "0" under
                // TempsInactiu; CarregarValorsGenerals reads that value as alerts off.
                this.txtConfigTempsInact.Text = "0";
                if (this.inactivitatModif)
                {
                    Alert(this.tAplicarCanvis, frmAlert.tipusNoti.Info);
                }
            }
        }

        private void chkbxConfigAvisos_MouseClick(object sender, MouseEventArgs e)
        {
            // MouseClick is raised after the check state has flipped, so this message appears when
            // a mouse click has just turned alerts off. Toggling with the keyboard does not raise
            // MouseClick.
            if (!this.chkbxConfigAvisos.Checked)
            {
                MessageBox.Show(this.tReiniciarPrograma);
            }
        }

        private void txtConfigTempsInact_TextChanged(object sender, EventArgs e)
        {
            int tempsInactiu;

            // Runs on every text change, so typing "15" saves "1" and then "15". Clearing the box
            // fails the parse and shows the numeric-value alert.
            bool numeric = int.TryParse(txtConfigTempsInact.Text, out tempsInactiu);

            if (numeric)
            {
                if (this.chkbxConfigAvisos.Checked)
                {
                    // Zero and negative minutes are rejected while alerts are on. For example, "0"
                    // shows the greater-than-zero alert and leaves the stored value as it was.
                    if (tempsInactiu > 0)
                    {
                        // The save is not awaited, so MinutsInactivitat is updated without waiting
                        // for the write to finish.
                        config.InsertOrUpdateConfig("TempsInactiu", this.txtConfigTempsInact.Text, "");
                        this.mainForm.MinutsInactivitat = tempsInactiu;
                    }
                    else
                    {
                        Alert("Error!" + this.tMajorQueZero, frmAlert.tipusNoti.Error, 2000);
                    }
                }
                else
                {
                    // With alerts off, any number typed is saved as "0".
                    config.InsertOrUpdateConfig("TempsInactiu", "0", "");
                }
            }
            else
            {
                Alert("Error!" + this.tValorNumeric, frmAlert.tipusNoti.Error, 2000);
            }
        }

        #endregion

        #region Pestanya sync-bd

        private async void btnConfigTraspasDades_Click(object sender, EventArgs e)
        {
            // Conn is read from the main form. Without a connection, only an error alert is shown.
            if (this.mainForm.Conn)
            {
                // The button stays disabled through both awaits, so a second click cannot start an
                // overlapping run. It is re-enabled just before the browser opens.
                this.btnConfigTraspasDades.Enabled = false;
                long usuariId = usuari.Codi;
                string tokenWeb = usuari.TokenWeb;

                // Here the tables are refilled before the sync, the reverse of the order in
                // btnConfigSync_Click.
                await combos.OmplirTaules(true, true);

                await this._bgSync.DownloadUploadSync();

                this.btnConfigTraspasDades.Enabled = true;
                // The URL is base + "/traspas/" + token + "/" + user code; for example, code 42
                // ends in ".../traspas/<token>/42".
                var psi = new ProcessStartInfo(EvdaLio.Properties.Settings.Default.URL_Traspas + "/traspas/" + tokenWeb + "/" + usuariId.ToString())
                {
                    UseShellExecute = true,
                    Verb = "open"
                };
                Process.Start(psi);

                // The settings window closes once the page has been launched.
                this.Close();
            }
            else
            {
                Alert(this.tSenseConnexio, frmAlert.tipusNoti.Error, 4000);
            }

        }

        private async void btnConfigSync_Click(object sender, EventArgs e)
        {
            if (this.mainForm.Conn)
            {
                this.btnConfigSync.Enabled = false;

                // The sync runs first, then the tables are refilled, and only then is the
                // last-sync label set to the current local time.
                await this._bgSync.DownloadUploadSync();

                await combos.OmplirTaules(true, true);

                this.lblConfigConnValue.Text = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss");

                this.btnConfigSync.Enabled = true;

                Alert(tSincronitzat, frmAlert.tipusNoti.Info);
            }
            else
            {
                Alert(tSenseConnexio, frmAlert.tipusNoti.Error, 4000);
            }
        }

        private async void btnConfigSyncForcat_Click(object sender, EventArgs e)
        {
            // Unlike the normal sync button, this runs without a connection check and passes true
            // to DownloadUploadSync.
            this.btnConfigSyncForcat.Enabled = false;

            await this._bgSync.DownloadUploadSync(true);

            await combos.OmplirTaules(true, true);

            this.lblConfigConnValue.Text = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss");

            this.btnConfigSyncForcat.Enabled = true;

            Alert(tSincronitzat, frmAlert.tipusNoti.Info);

        }

        private void btnConfigEliminarBD_Click(object sender, EventArgs e)
        {
            try
            {
                string message = this.tEliminarBDMsg;
                string title = this.tEliminarBD;
                DialogResult dr = MessageBox.Show(message, title, MessageBoxButtons.YesNo);

                if (dr == DialogResult.Yes)
                {
                    // A bare file name resolves against the process's current working directory.
                    string dbFile = "database.db";
                    // If the file is absent, nothing happens and the application stays open. It
                    // exits only after a successful delete.
                    if (File.Exists(dbFile))
                    {
                        File.Delete(dbFile);
                        Application.Exit();
                    }
                }
            }
            catch(Exception ex)
            {
                // Only the message is logged, while the alert shows the whole exception text,
                // because concatenating the exception calls ToString.
                logs.Log(ex.Message);

                Alert("Error: " + ex, frmAlert.tipusNoti.Error, 4000);
            }
        }

        #endregion

        private void btnConfigCanviGrup_Click(object sender, EventArgs e)
        {
            // The stored config is deleted before the groups dialog opens.
            dbLocal.DeleteConfig();
            this.Hide();
            mainForm.Hide();
            TancarFormMain("frmEvdaLio");
            TancarFormMain("frmDetall");

            // Pauses the UI thread for half a second, and the window does not respond during that
            // time.
            System.Threading.Thread.Sleep(500);
            // Under Mono, disposing a main window shown as a dialog posts a quit, which would end
            // the groups dialog at once; it is taken here.
            Application.DoEvents();
            // ShowDialog blocks here until the groups dialog closes; only then are the main form
            // and this form closed.
            frmGrupsTreball next = new frmGrupsTreball(usuari.NomIdioma);
            next.ShowDialog();

            mainForm.Close();
            this.Close();
        }

        private async void chkConfigVeureInactius_CheckedChanged(object sender, EventArgs e)
        {
            // Without a main form, this checkbox changes nothing.
            if (this.mainForm != null)
            {
                if (this.chkConfigVeureInactius.Checked)
                {
                    this.mainForm.VeureInactius = true;
                }
                else
                {
                    this.mainForm.VeureInactius = false;
                }
                // Refreshes on both check and uncheck. CarregarValorsGenerals also raises this
                // handler when the VeureInactius value it copies differs from the box, for example
                // true on a fresh box, so opening the form can refresh the main list.
                await this.mainForm.RefrescarMain(true, false);
            }


        }

        /// <summary>
        /// ActualitzarDescripcions is kept only on the main form; nothing is saved here.
        /// </summary>
        private void chkConfigActzDescripcions_CheckedChanged(object sender, EventArgs e)
        {
            if (this.mainForm != null)
            {
                if (this.chkConfigActzDescripcions.Checked)
                {
                    this.mainForm.ActualitzarDescripcions = true;
                }
                else
                {
                    this.mainForm.ActualitzarDescripcions = false;
                }
            }
        }

        private void chkConfigDim1Required_CheckedChanged(object sender, EventArgs e)
        {
            // Saves "1" or "0" under ClientObligatori, but only when a main form exists. Loading
            // with "1" sets Checked, which raises this handler and writes "1" again.
            if (this.mainForm != null)
            {
                if (chkConfigDim1Required.Checked)
                {
                    this.config.InsertOrUpdateConfig("ClientObligatori", "1", "");

                }
                else
                {
                    this.config.InsertOrUpdateConfig("ClientObligatori", "0", "");
                }
            }
        }

        private void txtConfigNomGrup_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter sends the current text through ActualitzarNomGrup, the same path the confirm
            // button uses.
            if (e.KeyCode == Keys.Enter)
            {
                this.ActualitzarNomGrup();
            }
        }

        private void btnConfigConfirmarNom_Click(object sender, EventArgs e)
        {
            this.ActualitzarNomGrup();
        }

        private void btnConfigEditarNomGrup_Click(object sender, EventArgs e)
        {
            // Each click flips ReadOnly and Enabled separately, each from its current value.
            if (this.txtConfigNomGrup.ReadOnly)
            {
                this.txtConfigNomGrup.ReadOnly = false;
            }
            else
            {
                this.txtConfigNomGrup.ReadOnly = true;
            }

            if (this.txtConfigNomGrup.Enabled)
            {
                this.txtConfigNomGrup.Enabled = false;
            }
            else
            {
                this.txtConfigNomGrup.Enabled = true;
            }
        }

        private void CloseAllForm()
        {
            // The sign-in form is shown before the others close. The loop then closes every form
            // whose Name is not "frmLogin".
            frmIniciSessio frm = new frmIniciSessio();
            frm.Show();

            // OpenForms is copied into a list first because closing a form removes it from that
            // collection, which would break a foreach running directly over it.
            List<Form> lForms = new();
            foreach (Form f in Application.OpenForms)
            {
                lForms.Add(f);
            }
            foreach (Form f in lForms)
            {

                if (f.Name != "frmLogin")
                {
                    f.Close();
                }
            }
        }
        private async void CarregarValorsGenerals(List<Config> lConfiguracio)
        {
            try
            {
                Usuari user = await usuDbSet.GetUsuariByEmail();

                int tipusAgrup = 0;
                // A missing Agrupacio leaves the index at 0, so rb1 is checked. A non-numeric
                // value makes int.Parse throw, and the catch then shows the no-connection alert.
                Config config = lConfiguracio.Where(c => c.Nom == "Agrupacio").FirstOrDefault();

                if (config != null)
                {
                    tipusAgrup = int.Parse(config.Valor);
                }
                // Setting Checked in code does not raise the Click handlers, so loading never
                // re-saves Agrupacio. Values outside 0–4 leave the current selection as it is.
                switch (tipusAgrup)
                {
                    case 0: this.rb1ConfigGrup.Checked = true; break;
                    case 1: this.rb2ConfigGrup.Checked = true; break;
                    case 2: this.rb3ConfigGrup.Checked = true; break;
                    case 3: this.rb4ConfigGrup.Checked = true; break;
                    case 4: this.rb5ConfigGrup.Checked = true; break;

                    default: break;
                }

                // These two boxes mirror values kept on the main form rather than in the stored
                // config.
                this.chkConfigVeureInactius.Checked = this.mainForm.VeureInactius;

                this.chkConfigActzDescripcions.Checked = this.mainForm.ActualitzarDescripcions;

                // Filtre obligar Dimensió 1 a consultes
                Config confObligarDim1 = lConfiguracio.Where(c => c.Nom == "ClientObligatori").FirstOrDefault();
                // Only the exact value "1" checks the box. It is never unchecked here, so every
                // other value relies on the box starting unchecked.
                if (confObligarDim1 != null && confObligarDim1.Valor == "1")
                {
                    chkConfigDim1Required.Checked = true;
                }

                //Avisos inactiu

                if (lConfiguracio.Where(c => c.Nom == "TempsInactiu").ToList().Count > 0)
                {
                    Config tempsConfigInactiu = lConfiguracio.Where(c => c.Nom == "TempsInactiu").First();
                    // For example, "15" puts 15 in the text box, and that assignment raises
                    // TextChanged, which saves 15 again and sets MinutsInactivitat. "0" unchecks
                    // alerts instead, and CheckedChanged then writes "0" to the box.
                    if (int.Parse(tempsConfigInactiu.Valor) > 0)
                    {
                        this.txtConfigTempsInact.Text = tempsConfigInactiu.Valor;
                    }
                    else
                    {
                        this.chkbxConfigAvisos.Checked = false;
                    }
                }
                else
                {
                    // With no stored entry, the main form's current minutes are shown, and
                    // TextChanged saves them.
                    this.txtConfigTempsInact.Text = this.mainForm.MinutsInactivitat.ToString();
                }

                // Versio

                Version appVersion = Assembly.GetExecutingAssembly().GetName().Version;

                // Puts a "v" in front of the four-part assembly version.
                this.lblVersioApp.Text = String.Format("v{0}", appVersion);

                // A null user leaves the language combo unbound and the group buttons untouched,
                // and puts the no-connection text in the name and email labels.
                if (user != null)
                {
                    //Informació
                    this.lblConfigNomValue.Text = user.Nom;
                    this.lblConfigEmailValue.Text = user.Email;
                    this.txtConfigNomGrup.Text = user.NomGrup;

                    IdiomesDbSet idi = new();
                    List<Idiomes> lstIdiomes = await idi.GetIdiomes();

                    List<ComboboxList> lst = new List<ComboboxList>();

                    foreach (var item in lstIdiomes)
                    {
                        var combobox = new ComboboxList();
                        // Key holds NomOriginal, which becomes SelectedValue through ValueMember;
                        // Value holds the display name.
                        combobox.Key = item.NomOriginal;
                        combobox.Value = item.Nom;
                        lst.Add(combobox);
                    }

                    this.cmbConfigIdioma.DataSource = new BindingSource(lst, null);
                    this.cmbConfigIdioma.DisplayMember = "Value";
                    this.cmbConfigIdioma.ValueMember = "Key";
                    // The index comes from the user's language name, not from a lookup in the
                    // list: es-ES gives 1, en-US gives 2 and any other name gives 0. The selection
                    // therefore matches only while GetIdiomes returns the languages in that order.
                    int index_idioma = 0;
                    if (usuari.NomIdioma == "es-ES")
                    {
                        index_idioma = 1;
                    }
                    else if (usuari.NomIdioma == "en-US")
                    {
                        index_idioma = 2;
                    }
                    this.cmbConfigIdioma.SelectedIndex = index_idioma;


                    // Name editing is offered only for a personal group.
                    infoGrup = await grupDbSet.GetGrup(usuari.GrupId);
                    if (infoGrup.TipusGrup != (int)GrupsEnum.GrupPersonal)
                    {
                        this.btnConfigEditarNomGrup.Visible = false;
                        this.btnConfigConfirmarNom.Visible = false;
                    }
                }
                else
                {
                    this.lblConfigNomValue.Text = this.tSenseConnexio;
                    this.lblConfigEmailValue.Text = this.tSenseConnexio;
                }
            }
            catch (Exception)
            {
                // Any exception while loading, including a parse failure, ends as the same
                // no-connection alert.
                Alert(this.tSenseConnexio, frmAlert.tipusNoti.Error, 4000);
            }
        }

        /// <summary>
        /// Every open form is scanned. If several are named frmEvdaLio, as after a language
        /// change, the last one in OpenForms wins.
        /// </summary>
        private frmEvdaLio GetMainForm()
        {
            frmEvdaLio mainForm = null;
            List<Form> lForms = new();
            foreach (Form f in Application.OpenForms)
            {
                lForms.Add(f);
            }
            foreach (Form f in lForms)
            {
                if (f.Name == "frmEvdaLio")
                {
                    mainForm = (frmEvdaLio)f;
                }
            }
            return mainForm;
        }

        /// <summary>
        /// Only forms named frmEvdaLio or frmDetall are disposed. Any other name passed in is
        /// ignored.
        /// </summary>
        private void TancarFormMain(string nomFormulari)
        {
            List<Form> lForms = new();
            foreach (Form f in Application.OpenForms)
            {
                lForms.Add(f);
            }
            foreach (Form f in lForms)
            {
                // Forms are matched by their Name property, not by their type.
                if (f.Name == nomFormulari)
                {
                    if (nomFormulari == "frmEvdaLio" || nomFormulari == "frmDetall")
                    {
                        // The forms it owns, these settings too, end with it, as Windows does and
                        // Mono doesn't.
                        foreach (Form propi in f.OwnedForms)
                            propi.Dispose();
                        f.Dispose();
                    }
                }
            }
        }

        private async void ActualitzarNomGrup()
        {
            // The group is identified by the user's code and current group id, both narrowed to
            // int, and gets the name from the text box as typed.
            Grups grupActualitzat = new()
            {
                UsuariId = (int)usuari.Codi,
                Codi = (int)usuari.GrupId,
                Nom = this.txtConfigNomGrup.Text
            };

            // When offline, nothing is sent and no message is shown.
            if (this.mainForm.Conn)
            {
                long resultat = await this.grupDbSet.ActualitzarGrup(grupActualitzat);
                // Only a result of exactly 1 counts as saved. Any other value shows the error
                // alert, which stays up longer.
                if (resultat == 1)
                {
                    this.Alert(this.tCanvisGuardats, frmAlert.tipusNoti.Success, 4000);
                }
                else
                {
                    this.Alert(this.tErrorGuardar, frmAlert.tipusNoti.Error, 6000);
                }
            }
        }

        private void ColocarElements()
        {
            //Labels
            lblConfigNomValue.Location = new Point(txtConfigNomGrup.Location.X, lblConfigNom.Location.Y);
            lblConfigEmailValue.Location = new Point(txtConfigNomGrup.Location.X, lblConfigEmail.Location.Y);

            //Radiobuttons
            rb1ConfigGrup.Location = new Point(lblConfigAguparPer.Location.X + lblConfigAguparPer.Width + 5, lblConfigAguparPer.Location.Y);
            rb2ConfigGrup.Location = new Point(lblConfigAguparPer.Location.X + lblConfigAguparPer.Width + 5, rb1ConfigGrup.Location.Y + rb1ConfigGrup.Height + 3);
            rb3ConfigGrup.Location = new Point(lblConfigAguparPer.Location.X + lblConfigAguparPer.Width + 5, rb2ConfigGrup.Location.Y + rb1ConfigGrup.Height + 3);
            rb5ConfigGrup.Location = new Point(lblConfigAguparPer.Location.X + lblConfigAguparPer.Width + 5, rb3ConfigGrup.Location.Y + rb1ConfigGrup.Height + 3);
            rb4ConfigGrup.Location = new Point(lblConfigAguparPer.Location.X + lblConfigAguparPer.Width + 5, rb5ConfigGrup.Location.Y + rb1ConfigGrup.Height + 3);
        }

        /// <summary>
        /// Fetches each message in turn for the current UI culture name, one key per field. Because
        /// it is async void, Load continues before these finish, so a message used early keeps its
        /// default until its lookup returns.
        /// </summary>
        public async void TraduirForm()
        {
            this.tSenseConnexio = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "AlertaSenseConnexio");

            this.tAplicarCanvis = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigAplicarCanvis");

            this.tMajorQueZero = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigMajorQueZero");

            this.tValorNumeric = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigValorNumeric");

            this.tSincronitzat = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigSincro");

            this.tNoSincronitzat = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigNoSincro");

            this.tEliminarBD = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigEliminarBD");

            this.tEliminarBDMsg = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigEliminarBDMsg");

            this.tReiniciarPrograma = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigReiniciarPrograma");

            this.tTancarSessio = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigTancarSessio");

            this.tPreguntaTancarSessio = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ConfigPreguntarTancarSessio");

            this.tCanvisGuardats = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "CanvisGuardats");

            this.tErrorGuardar = await this.traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "ErrorGuardar");
        }

    }
}
