/*
 * Shows and edits one time record, either a new one tied to the running task or a saved one: its
 * description, start and end dates, client and project. Edits are written to the local store
 * through the Db helper objects on a debounce, on Enter or Tab, on leaving a date picker, or on
 * close, and a write is usually followed by a refresh of the main form and a background sync.
 * Three panels share the window: the main editor, a search grid whose mode is kept in
 * lblDetallTitolFiltre.Tag, and a create/edit panel whose mode is kept in
 * lblDetallPanellCrear.Tag. The Load handler must finish before edits count, because it takes the
 * snapshot of loaded values that every save compares against and then clears PrimeraCarrega.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Dapper.Contrib.Extensions;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Linq;

using EvdaLio.PreLogin;
using EvdaLio.Models;
using EvdaLio.LocalMethods;
using EvdaLio.Helpers;
using EvdaLio.DbSet;

namespace EvdaLio
{
    public partial class frmDetall : Form
    {
        /// <summary>
        /// The main window that opened this detail. Its labels, its refresh and its flags
        /// (detallCarregant, TempsRestant, ActualitzarDescripcions) are driven from here, and many
        /// handlers use it without a null check.
        /// </summary>
        private frmEvdaLio? _frmPrincipal;

        /// <summary>
        /// Win32 window class style bit for a drop shadow. CreateParams ORs it in because the
        /// designer makes the form borderless.
        /// </summary>
        private const int CS_DROPSHADOW = 0x00020000;

        // Clases públiques
        Usuari usu = new Usuari();
        /// <summary>
        /// Gives access to the running task. Every call in this form passes 9999 to
        /// ComprovarTascaActiva and treats a null result as no active task.
        /// </summary>
        Cron cron = new Cron();
        /// <summary>
        /// Local data access for projects, contacts, records, configuration and descriptions. Every
        /// write in this form goes through these objects and is keyed by the record code Codi.
        /// </summary>
        ProjectesDbLocal dbProjectesLocal = new ProjectesDbLocal();
        ContactesDbLocal dbContactesLocal = new ContactesDbLocal();
        RegistresDbLocal dbRegistresLocal = new RegistresDbLocal();
        ConfigDbLocal configLocal = new ConfigDbLocal();
        DescripcionsDbLocal dbDescrLocal = new DescripcionsDbLocal();
        /// <summary>
        /// Used once, in the constructor, to read the local user. That user's Codi and GrupId scope
        /// every query in this form.
        /// </summary>
        CheckDatabase dbLocal = new CheckDatabase();
        TraduccioDbSet traduccions = new TraduccioDbSet();
        /// <summary>
        /// Sync services. _bgSync.DownloadUploadSync follows record edits, and
        /// _bgSyncCP.SyncClientsProjectesLocals follows a confirmed create or edit in the third
        /// panel.
        /// </summary>
        private BackgroundSync _bgSync;
        private BackgroundClientsServeis _bgSyncCP;
        /// <summary>
        /// The record passed in by the caller. When it is null, the form opens with empty fields
        /// and InserirDadesDetall is skipped.
        /// </summary>
        private Registres dades;
        /// <summary>
        /// Translated texts handed in by the caller. TraduirForm copies each non-null member over
        /// the matching default text below.
        /// </summary>
        Models.TraduccioDetall _traduccions = new Models.TraduccioDetall();

        // Control carrega variables
        string descripcioLoad = "";
        /// <summary>
        /// Snapshot of the controls as they stood after load or after the last save. The Guardar
        /// and Actualitzar methods write only when a control differs from its snapshot, and then
        /// move the snapshot forward.
        /// </summary>
        DateTime dataIniciLoad = DateTime.Now;
        DateTime dataFinalLoad = DateTime.Now;
        string contacteLoad = "";
        string projecteLoad = "";

        // Variables de registre nou o editat
        string NovaDescripcio = "";
        /// <summary>
        /// Ids are strings, and "0" means none. The constructor maps empty ids to "0", the Netejar
        /// methods reset them to "0", and the display code tests against "0".
        /// </summary>
        string IdProjecte = "0";
        string NomContacte = "";
        string IdContacte = "0";
        /// <summary>
        /// Record dates kept as text and read back with DateTime.Parse in InserirDadesDetall. An
        /// empty string means no value, which is why new records have no DataFinal.
        /// </summary>
        string DataInici = "";
        string DataFinal = "";
        /// <summary>
        /// Stays true until Load finishes, so the TextChanged and ValueChanged handlers raised
        /// while the fields are being filled do not write anything back.
        /// </summary>
        bool PrimeraCarrega = true;
        public int EstatForm; // 0 - no guardat, 1 - ja guardat, 2 - guardant registre

        // Control carrega controls concrets
        bool EstatInicial = true; // true - vista principal, false - panell secundari

        // Traduccions
        string tAfegirDescripcio = "Afegir descripció", tEditarDescripcio = "Editar descripció", tClients = "Clients", tProjectes = "Projectes", tCrearClient = "CREAR CLIENT", tCrearProjecte = "CREAR PROJECTE";
        string tDataActualitzada = "Data actualitzada", tPrjDescartat = "Projecte descartat", tPrjEliminat = "Projecte eliminat", tOmplirNom = "Omple el nom", tClientEliminat = "Client eliminat";
        string tRegistreActivat = "Activat correctament", tRegistreEliminat = "Eliminat correctament", tActualitzarDescripcions = "Vols actualitzar la resta de descripcions similars?", tNoSincronitzat = "No sincronitzat", tEditarRegistre = "Editar registre";
        string tRegistreUtilitzant = "No es pot eliminar perquè s'està utilitzant!";
        string tRegistreSincronitzat = "No es pot editar.";
        /// <summary>
        /// 0 means insert and 1 means update when the create panel is confirmed. The Afegir buttons
        /// set it to 0 and EditarSeleccioGraella sets it to 1.
        /// </summary>
        int ModeEditarRegistre;
        /// <summary>
        /// Key of the record being edited. For a new record it comes from the active task, and
        /// every Set...Detall call writes to it.
        /// </summary>
        int Codi;
        /// <summary>
        /// Set by any save that wrote something. TancarFormulari reads it to decide whether the
        /// close pass needs one final sync, then resets it.
        /// </summary>
        bool DetallModificat = false;
        /// <summary>
        /// True from the end of Load until the close pass runs, so FormClosed performs the final
        /// save only once.
        /// </summary>
        bool DetallObert = false;
        /// <summary>
        /// While true, the question about updating similar descriptions is not shown again. The
        /// debounced description save resets it.
        /// </summary>
        bool AvisActualitzarObert = false;
        public frmDetall(frmEvdaLio frm, Registres dadesDetall, BackgroundSync bgSync, BackgroundClientsServeis bgSyncCP, string idioma, Models.TraduccioDetall traduccions)
        {
            // The UI culture is set before InitializeComponent so the ComponentResourceManager
            // loads the texts and layout for that language.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(idioma);
            InitializeComponent();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // The local user's Codi and GrupId are cast to int and passed to nearly every query
            // below.
            usu = dbLocal.GetUsuariLocal();

            if (frm != null)
            {
                _frmPrincipal = frm;
            }

            if (bgSync != null)
            {
                _bgSync = bgSync;
            }

            if (bgSyncCP != null)
            {
                _bgSyncCP = bgSyncCP;
            }

            _traduccions = traduccions;

            // Package dades
            if (dadesDetall != null)
            {
                dades = dadesDetall;

                // A nonzero Codi marks a saved record (EstatForm 1) whose delete label shows. Zero
                // marks a new record (EstatForm 0), which carries no end date.
                if (dadesDetall.Codi != 0)
                {
                    EstatForm = 1;
                    lblDetallEliminar.Visible = true;
                    Codi = (int)dadesDetall.Codi;
                    NovaDescripcio = dadesDetall.Descripcio;
                    // Empty ids become "0" so the rest of the form can test for "none" in one way.
                    IdProjecte = dadesDetall.ProjecteId != "" ? dadesDetall.ProjecteId : "0";
                    IdContacte = dadesDetall.ContacteId != "" ? dadesDetall.ContacteId : "0";
                    DataInici = dadesDetall.DataInici.ToString();
                    DataFinal = dadesDetall.DataFinal.ToString();
                }
                else
                {
                    EstatForm = 0;
                    lblDetallEliminar.Visible = false;
                    NovaDescripcio = dadesDetall.Descripcio;
                    IdProjecte = dadesDetall.ProjecteId != "" ? dadesDetall.ProjecteId : "0";
                    IdContacte = dadesDetall.ContacteId != "" ? dadesDetall.ContacteId : "0";
                    DataInici = dadesDetall.DataInici.ToString();
                }
            }

            // Places the loading image just right of the description label and 10 pixels above it.
            picBoxDetallLoading.Location = new Point(lblDetallDescripcio.Location.X + lblDetallDescripcio.Width, lblDetallDescripcio.Location.Y - 10);
        }

        // METODES FORM

        // Load
        private async void frmDetall_LoadAsync(object sender, EventArgs e)
        {
            // Tells the main form a detail is loading and hides all three panels until the fields
            // are filled, so half-loaded values are never shown.
            _frmPrincipal.detallCarregant = true;
            pnlDetallPrincipal.Visible = false;
            pnlDetallSecundari.Visible = false;
            pnlDetallTercerCrear.Visible = false;

            // Traduir
            await this.TraduirForm();


            // The layout depends on configuration options, so it is applied before the data is
            // placed into the controls.
            this.CarregarDissenyForm();

            if (dades != null)
            {
                // InserirDadesDetall fills the controls while PrimeraCarrega is still true, so the
                // change events it raises write nothing back.
                await InserirDadesDetall();
            }

            var suggerencies = new List<string> { };
            // Suggestions come from the user's records, with 90 passed as given. Each distinct
            // description is added once, in order of first appearance; for example, records "A",
            // "B", "A" give suggestions "A", "B".
            var consulta = await this.dbRegistresLocal.GetRegistres((int)usu.Codi, 90, usu.GrupId);
            if (consulta != null)
            {
                foreach (var linia in consulta)
                {
                    if (!suggerencies.Contains(linia.Descripcio))
                    {
                        suggerencies.Add(linia.Descripcio);
                    }
                }

                AutoCompleteStringCollection desc = new AutoCompleteStringCollection();
                desc.AddRange(suggerencies.ToArray());

                txtDetallDescripcio.AutoCompleteCustomSource = desc;
                txtDetallDescripcio.AutoCompleteMode = AutoCompleteMode.Suggest;
                txtDetallDescripcio.AutoCompleteSource = AutoCompleteSource.CustomSource;
            }

            // The snapshot must be taken after InserirDadesDetall and before PrimeraCarrega is
            // cleared, otherwise the first edit would compare against empty values.
            descripcioLoad = txtDetallDescripcio.Text;
            dataIniciLoad = dtpDetallDataInici.Value;
            dataFinalLoad = dtpDetallDataFinal.Value;
            contacteLoad = txtDetallClient.Text;
            projecteLoad = txtDetallProjecte.Text;

            // The picker Tags hold the value as text. Leave and ValueChanged compare against them,
            // and ActualitzarDataInici and ActualitzarDataFinal refresh them after a save.
            dtpDetallDataInici.Tag = dtpDetallDataInici.Value.ToString();
            dtpDetallDataFinal.Tag = dtpDetallDataFinal.Value.ToString();

            PrimeraCarrega = false;

            DetallObert = true;

            // Only the main panel is shown again. The search and create panels open on demand.
            pnlDetallPrincipal.Visible = true;
            _frmPrincipal.detallCarregant = false;
        }

        /// <summary>
        /// Creates a new frmAlert for each message and waits for setAlert to finish. tempsAlerta is
        /// passed through unchanged.
        /// </summary>
        public async Task Alert(string missatge, frmAlert.tipusNoti tipus, int tempsAlerta = 2000)
        {
            frmAlert frm = new();
            await frm.setAlert(tipus, missatge, tempsAlerta);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // Adds the shadow bit to the class style that the base Form already asks for.
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_DROPSHADOW;
                return cp;
            }
        }

        private void frmDetall_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs the final save and close pass only if Load completed and the pass has not run
            // yet.
            if (DetallObert)
            {
                TancarFormulari(true, true);
            }
        }

        /// <summary>
        /// With sincronitzar set, flushes every pending edit before closing. tancarForm is passed
        /// to each save so none of them syncs on its own, which leaves at most one sync at the end.
        /// </summary>
        public async void TancarFormulari(bool sincronitzar = true, bool tancarForm = false)
        {
            try
            {
                if (sincronitzar)
                {
                    // Each save ends before the next, so the sync below sees what they changed.
                    await this.GuardarDescripcioAsync(tancarForm);
                    await this.GuardarDataIniciAsync(tancarForm);
                    await this.ActualitzarDataFinal(tancarForm);
                    await this.ActualitzarProjecte(tancarForm);
                    await this.ActualitzarContacte(tancarForm);

                    // The final sync runs only when some save wrote something and the call comes
                    // from closing. In every other case only the flag is reset.
                    if (DetallModificat == true)
                    {
                        if (tancarForm == true)
                        {
                            await this._bgSync.DownloadUploadSync(false);
                        }
                       
                    }
                    DetallModificat = false;
                }

                Console.WriteLine("Tancant el formulari!");

                if (tancarForm)
                {
                    // Clearing DetallObert makes the FormClosed raised by the Close below skip
                    // this pass.
                    DetallObert = false;
                }

                this.Close();
            }
            catch (Exception ex)
            {
                // A failure in any save is rethrown, wrapped with its full text, rather than
                // swallowed.
                throw new Exception("Excepció: " + ex);
            }

        }

        /// <summary>
        /// Debounce for the date pickers. It keeps the value as text, waits 4.5 s, and returns true
        /// only if the picker still shows that value, so only the last change in a burst leads to a
        /// save.
        /// </summary>
        private async Task<bool> IsTextChangedDatetime(DateTimePicker dtp)
        {
            string DataActual = dtp.Value.ToString();

            await Task.Delay(4500);// Cada 4.5 segons ha de refrescar
            if (DataActual != dtp.Value.ToString())
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Debounce for text boxes, where each change starts its own 3 s wait. For example, with
        /// "ab" typed at 0 s and "abc" at 1 s, the first wait ends at 3 s, sees "abc" and returns
        /// false; the second ends at 4 s and returns true, so one save runs.
        /// </summary>
        private async Task<bool> IsTextChangedTextbox(TextBox textbox)
        {
            // Keeping Codi stops a wait that began on one record from saving after Codi has been
            // switched to another.
            int CodiRegistreActual = this.Codi;
            string DataActual = textbox.Text;

            await Task.Delay(3000);// Cada 3 segons ha de refrescar
            if (DataActual != textbox.Text)
            {
                return false;
            }
            else
            {
                if (CodiRegistreActual == this.Codi)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // EVENTS FORM

        // Clicar Tancar
        private void btnDetallTancar_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which runs the final save pass.
            this.Close();
        }

        // Voler canviar text descripción
        private async void txtDetallDescripcio_KeyUp(object sender, KeyEventArgs e)
        {
            // A new record only mirrors the text to the main form on each key. A saved record
            // saves at once only on Enter or Tab; other keys are left to the debounced TextChanged
            // save.
            string DescripcioCanvi = txtDetallDescripcio.Text;

            if (EstatForm == 0)
            {
                // Descripció del nou registre
                this.DadesDetallAMain(DescripcioCanvi);
            }
            else
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                {
                    // Descripció guardada al registre
                    this.GuardarDescripcioAsync();
                }
            }
        }

        // Actualitzat descripció quan es deixa de escriure
        private async void txtDetallDescripcio_TextChanged(object sender, EventArgs e)
        {
            // For a new record nothing is saved here. The code is only refreshed from the active
            // task, so later saves go to it.
            if (EstatForm == 0)
            {
                var tascaActiva = await this.cron.ComprovarTascaActiva(9999);
                if (tascaActiva != null)
                {
                    Codi = (int)tascaActiva.Codi;
                }
            }
            else
            {
                // Skipped during load. After the debounce the description is saved, and the prompt
                // flag is reset so the next edit may ask again about similar records.
                if (!PrimeraCarrega)
                {
                    if (await IsTextChangedTextbox(txtDetallDescripcio))
                    {
                        this.GuardarDescripcioAsync();
                        AvisActualitzarObert = false;
                    }
                }
            }
        }

        // Voler canviar data inici
        private void dtpDetallDataInici_Leave(object sender, EventArgs e)
        {
            // Saves only when the value differs from the text kept in Tag at load or last save,
            // and never during load.
            if ((dtpDetallDataInici.Value.ToString() != dtpDetallDataInici.Tag.ToString()) && !PrimeraCarrega)
            {
                this.GuardarDataIniciAsync();
            }
        }

        // Actualitzar dataInici guardada quan es deixa de escriure
        private async void dtpDetallDataInici_ValueChanged(object sender, EventArgs e)
        {
            // Applies the same test as Leave, then waits for the value to settle before saving.
            if ((dtpDetallDataInici.Value.ToString() != dtpDetallDataInici.Tag.ToString()) && !PrimeraCarrega)
            {
                if (await IsTextChangedDatetime(dtpDetallDataInici))
                {
                    this.GuardarDataIniciAsync();
                }
            }
        }

        // Voler canviar data final
        private async void dtpDetallDataFinal_LeaveAsync(object sender, EventArgs e)
        {
            // Tag stays null until Load sets it, so change events raised while the form is being
            // built are ignored.
            if (dtpDetallDataFinal.Tag != null)
            {
                if ((dtpDetallDataFinal.Value.ToString() != dtpDetallDataFinal.Tag.ToString()) && !PrimeraCarrega)
                {
                    // Both Leave and the debounced ValueChanged can reach this. Once one call has
                    // saved a value, ActualitzarDataFinal's snapshot makes a later call with the
                    // same value do nothing.
                    await ActualitzarDataFinal();
                }
            }
        }

        // Actualitzar Data Final quan es deixa de escriure
        private async void dtpDetallDataFinal_ValueChanged(object sender, EventArgs e)
        {
            if (dtpDetallDataFinal.Tag != null)
            {
                if ((dtpDetallDataFinal.Value.ToString() != dtpDetallDataFinal.Tag.ToString()) && !PrimeraCarrega)
                {
                    if (await IsTextChangedDatetime(dtpDetallDataFinal))
                    {
                        await ActualitzarDataFinal();
                    }
                }
            }
        }

        // Clicar activar registre
        private async void lblDetallActivar_Click(object sender, EventArgs e)
        {
            // This label is shown only for inactive records. On success the main list is refreshed
            // before this form closes, then a confirmation shows and a sync uploads the change.
            if (dbRegistresLocal.UpdateTancament(Codi, true))
            {
                await _frmPrincipal.RefrescarMain(true, false);
                this.Close();
                await Alert(tRegistreActivat, frmAlert.tipusNoti.Success);
                await this._bgSync.DownloadUploadSync(false);
            }
        }

        // Clicar eliminar registre
        private async void lblDetallEliminar_Click(object sender, EventArgs e)
        {
            // Unlike lblDetallEliminarDef, this calls UpdateTancament rather than DeleteRegistre,
            // and a sync follows once the form has closed.
            if (dbRegistresLocal.UpdateTancament(Codi, false))
            {
                await _frmPrincipal.RefrescarMain(true, false);
                this.Close();
                await Alert(tRegistreEliminat, frmAlert.tipusNoti.Success);
                await this._bgSync.DownloadUploadSync(false);
            }
        }

        // Clicar eliminar registre definitivament
        private async void lblDetallEliminarDef_Click(object sender, EventArgs e)
        {
            // Deletes the record from the local store. No sync call follows, unlike the activate
            // and delete labels.
            if (dbRegistresLocal.DeleteRegistre(Codi))
            {
                await _frmPrincipal.RefrescarMain(true, false);
                this.Close();
                await Alert(tRegistreEliminat, frmAlert.tipusNoti.Success);
            }
        }

        // Canvi de color label eliminarDef, MouseHover
        private void lblDetallEliminarDef_MouseHover(object sender, EventArgs e)
        {
            // The label acts as a button, so it turns red while hovered and returns to its
            // designer grey (64, 64, 64) on leave.
            lblDetallEliminarDef.ForeColor = Color.FromArgb(192, 57, 43);
        }

        // Canvi de color label eliminarDef, MouseLeave
        private void lblDetallEliminarDef_MouseLeave(object sender, EventArgs e)
        {
            lblDetallEliminarDef.ForeColor = Color.FromArgb(64, 64, 64);
        }

        // Canvi de color label eliminar, MouseHover
        private void lblDetallEliminar_MouseHover(object sender, EventArgs e)
        {
            // Same hover colouring as the permanent delete label.
            lblDetallEliminar.ForeColor = Color.FromArgb(192, 57, 43);
        }

        // Canvi de color label eliminar, MouseLeave
        private void lblDetallEliminar_MouseLeave(object sender, EventArgs e)
        {
            lblDetallEliminar.ForeColor = Color.FromArgb(64, 64, 64);
        }

        // Escriure client
        private async void txtDetallClient_TextChanged(object sender, EventArgs e)
        {
            // For a new record the main form's client label mirrors this box. After load, every
            // change is also written by ActualitzarContacte, which skips text equal to its
            // snapshot.
            if (EstatForm == 0)
            {
                await _frmPrincipal.ActualitzarContacteLabel(txtDetallClient.Text, IdContacte);
            }

            if (!PrimeraCarrega)
            {
                await this.ActualitzarContacte();
            }
        }

        // Escriure projecte
        private async void txtDetallProjecte_TextChanged(object sender, EventArgs e)
        {
            // Same handling as the client box, using the project label and ActualitzarProjecte.
            if (EstatForm == 0)
            {
                await _frmPrincipal.ActualitzarProjecteLabel(txtDetallProjecte.Text, IdProjecte);
            }

            if (!PrimeraCarrega)
            {
                await this.ActualitzarProjecte();
            }
        }

        // Clicar al camp de client
        private void txtDetallClient_Click(object sender, EventArgs e)
        {
            // The client box is read-only, so clicking it opens the client search instead.
            ObrirFiltreClient();
        }

        /* FILTRES I PANELL START */

        // Clicar a la lupa del client
        private void btnDetallCercarClient_Click(object sender, EventArgs e)
        {
            ObrirFiltreClient();
        }

        // Clicar a la lupa del projecte
        private void btnDetallCercarProjecte_Click(object sender, EventArgs e)
        {
            ObrirFiltreProjecte();
        }

        // Clicar a la lupa de la descripció
        private void btnDetallCercarDescripcio_Click(object sender, EventArgs e)
        {
            ObrirFiltreDescripcio();
        }

        // Clicar crear contacte
        private void btnDetallAfegirClient_Click(object sender, EventArgs e)
        {
            // The Afegir buttons always open the create panel in insert mode.
            ModeEditarRegistre = 0;
            ObrirCrearClient();
        }

        // Clicar crear projecte
        private void btnDetallAfegirProjecte_Click(object sender, EventArgs e)
        {
            ModeEditarRegistre = 0;
            ObrirCrearProjecte();
        }

        // Clicar crear descripció
        private void btnDetallAfegirDescripcio_Click(object sender, EventArgs e)
        {
            ModeEditarRegistre = 0;
            this.ObrirCrearDescripcio();
        }

        // Clicar editar de la graella
        private void btnDetallEditarGraella_Click(object sender, EventArgs e)
        {
            // Opens the selected grid row in the third panel for editing.
            EditarSeleccioGraella();
        }

        // Clicar al camp de projecte
        private void txtDetallProjecte_Click(object sender, EventArgs e)
        {
            ObrirFiltreProjecte();
        }

        // Clicar a acceptar del panell de filtre
        private void btnDetallAcceptarFiltre_Click(object sender, EventArgs e)
        {
            // Needs a selected cell that holds a value, so an empty grid or a blank cell does
            // nothing.
            if (dgvDetallFiltre.CurrentCell != null)
            {
                if (dgvDetallFiltre.CurrentCell.Value != null)
                {
                    SeleccionarRegistreFiltre();
                }
            }
        }

        // Clicar cancelar panell filtre
        private void btnDetallCancelarFiltre_Click(object sender, EventArgs e)
        {
            // Filter tag "4" means the client search was opened from the create panel, so cancel
            // returns there. Any other tag flips back to the main panel.
            if (lblDetallTitolFiltre.Tag.ToString() == "4")
            {
                pnlDetallTercerCrear.Visible = true;
                pnlDetallSecundari.Visible = false;
            }
            else
            {
                ToggleEstat();
            }
            // Clearing the filter text also reloads the grid through TextChanged.
            txtDetallFiltre.Text = "";
        }

        // Clicar cancelar panell crear
        private void btnDetallCrearCancelar_Click(object sender, EventArgs e)
        {
            // Leaving the create panel also clears its fields and the chosen owner client.
            pnlDetallTercerCrear.Visible = false;
            pnlDetallPrincipal.Visible = true;
            this.NetejarFormulariEdicio();
        }

        /// <summary>
        /// Requeries on every keystroke according to the filter tag: "0" gives the most used
        /// contacts, "2" gives descriptions, and any other tag gives projects queried with
        /// IdContacte and IdProjecte.
        /// </summary>
        private void txtDetallFiltre_TextChanged(object sender, EventArgs e)
        {
            if (lblDetallTitolFiltre.Tag.ToString() == "0")
            {
                dgvDetallFiltre.DataSource = dbContactesLocal.GetContactesMesUtilitzatsDataTable((int)usu.Codi, (int)usu.GrupId, IdContacte, txtDetallFiltre.Text);
                return;
            }

            if (lblDetallTitolFiltre.Tag.ToString() == "2")
            {
                dgvDetallFiltre.DataSource = dbDescrLocal.GetDescripcionsDataTable((int)usu.GrupId, txtDetallFiltre.Text);
                return;
            }

            dgvDetallFiltre.DataSource = dbProjectesLocal.GetProjectesDataTable(IdContacte, (int)usu.GrupId, IdProjecte, 0, txtDetallFiltre.Text);
        }


        /// <summary>
        /// Client and project grids have more than two columns. For those, column 5 (Modif) decides
        /// whether the edit and delete buttons show.
        /// </summary>
        private void dgvDetallFiltre_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (dgvDetallFiltre.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                {
                    if (dgvDetallFiltre.Rows[e.RowIndex].Cells.Count > 2)
                    {
                        ComprovarEdicioRegistre(dgvDetallFiltre.CurrentRow.Cells[5].Value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// A double click edits the row when btnDetallEditar has armed edit mode, and otherwise
        /// picks it. The Tag is then reset to "OK", so edit mode lasts for a single double click.
        /// </summary>
        private void dgvDetallFiltre_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (dgvDetallFiltre.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                {
                    if (btnDetallEditar.Tag.ToString() == "EDITARREGISTRE")
                    {
                        EditarSeleccioGraella();
                    }
                    else
                    {
                        SeleccionarRegistreFiltre();
                    }
                }
                btnDetallEditar.Tag = "OK";
            }
        }

        /// <summary>
        /// Enter in the filter box picks the current row, so the user can search and choose without
        /// the mouse.
        /// </summary>
        private void txtDetallFiltre_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Enter))
            {
                if (dgvDetallFiltre.CurrentRow != null)
                {
                    SeleccionarRegistreFiltre();
                }
            }
        }

        /// <summary>
        /// Colours client and project rows: Origen "2" yellow, Origen "3" light blue, and
        /// SincroLocal "S" red. The "S" test runs last, so it overrides the origin colour; it is
        /// the same flag SeleccionarRegistreFiltre reports as a client blocked by administration.
        /// </summary>
        private void dgvDetallFiltre_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dgvDetallFiltre.Rows[e.RowIndex].Cells.Count > 2)
            {
                if (dgvDetallFiltre.Rows[e.RowIndex].Cells[3].Value.ToString() == "2")
                {
                    e.CellStyle.BackColor = Color.FromArgb(255, 236, 139);
                }

                if (dgvDetallFiltre.Rows[e.RowIndex].Cells[3].Value.ToString() == "3")
                {
                    e.CellStyle.BackColor = Color.FromArgb(184, 213, 255);
                }

                if (dgvDetallFiltre.Rows[e.RowIndex].Cells[4].Value.ToString() == "S")
                {
                    e.CellStyle.BackColor = Color.FromArgb(231, 76, 60);
                }
            }
        }

        private void btnDetallCrearContacte_Click(object sender, EventArgs e)
        {
            // Opens the client search in mode "4" to choose the owner client of a project in the
            // create panel. Its text box does the same.
            ObrirFiltreClient("4");
        }

        private void txtDetallCrearProjecte_Click(object sender, EventArgs e)
        {
            ObrirFiltreClient("4");
        }

        private async void btnDetallCrearConfirmar_Click(object sender, EventArgs e)
        {
            string NomPanell = txtDetallNomCrear.Text;
            string AliasPanell = txtDetallAliasCrear.Text;
            // An empty name is refused; whitespace is accepted. The insert ends before the fields
            // are cleared and the sync runs, so the sync finds the new row.
            if (NomPanell != "")
            {
                await this.InserirActualitzarRegistre(NomPanell, AliasPanell, ModeEditarRegistre);
                this.NetejarFormulariEdicio();
                await this._bgSyncCP.SyncClientsProjectesLocals();
            }
            else
            {
                await Alert(tOmplirNom, frmAlert.tipusNoti.Error);
            }
        }

        private void btnDetallCrearBorrar_Click(object sender, EventArgs e)
        {
            // Removes the owner client from the create panel. Tag "0" makes the next project save
            // with no client.
            txtDetallCrearProjecte.Text = "";
            txtDetallCrearProjecte.Tag = "0";
        }

        private void btnDetallBorrarFiltre_Click(object sender, EventArgs e)
        {
            // Clearing the client also clears the project, because a project belongs to a client.
            if (lblDetallTitolFiltre.Tag.ToString() == "0")
            {
                this.NetejarContacteText();
                this.NetejarProjecteText();
            }

            // Clearing the project shows no alert. With project priority, the client was taken
            // from the project, so it is cleared too.
            if (lblDetallTitolFiltre.Tag.ToString() == "1")
            {
                this.NetejarProjecteText(false);

                if(configLocal.GetConfigOpcio("Camp_Prioritari").Valor == "Projecte")
                {
                    this.NetejarContacteText();
                }
            }

            if (lblDetallTitolFiltre.Tag.ToString() == "2")
            {
                this.NetejarDescripcioText();
            }

            
            // Every filter mode returns to the main panel afterwards.
            this.ToggleEstat();
        }

        // Clicar suprimir de la graella
        private async void dgvDetallFiltre_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key removes the selected row the same way as the trash button.
            if (e.KeyCode == Keys.Delete)
            {
                await EliminarSeleccioGraella();
            }
        }

        private void btnDetallEditar_Click(object sender, EventArgs e)
        {
            // Arms edit mode for the next grid double click and shows the grid again from the
            // create panel.
            btnDetallEditar.Tag = "EDITARREGISTRE";
            pnlDetallTercerCrear.Visible = false;
            pnlDetallSecundari.Visible = true;
        }

        private async void btnDetallEliminarRegistre_Click(object sender, EventArgs e)
        {
            await EliminarSeleccioGraella();
        }

        /* FILTRES I PANELL END */

        /* METODES FORM START */

        // Funció per canviar l'estat del form, si estat visor principal o visor filtre
        private void ToggleEstat()
        {
            // EstatInicial true shows the main panel and false shows the search panel. The create
            // panel is switched by setting Visible directly without touching this flag, so the
            // flag only tracks main against search.
            EstatInicial = !EstatInicial;

            if (EstatInicial == true)
            {
                pnlDetallPrincipal.Visible = true;
                pnlDetallSecundari.Visible = false;
            }
            else
            {
                pnlDetallPrincipal.Visible = false;
                pnlDetallSecundari.Visible = true;
            }
        }

        // Function per inserir dades al detall
        private async Task InserirDadesDetall()
        {
            // Gestionar dades segons sigui un registre guardat o nou
            if (EstatForm == 0)
            {
                // A new record takes its values from the active task when there is one, otherwise
                // from the data passed in. Its end date stays blank.
                txtDetallDescripcio.Enabled = true;
                lblDetallDescripcio.Text = tAfegirDescripcio;

                // Si hi ha tasca activa agafem dades de la tasca activa
                var tascaActiva = await this.cron.ComprovarTascaActiva(9999);
                if (tascaActiva != null)
                {
                    txtDetallDescripcio.Text = tascaActiva.Descripcio;
                    // Formatting to text and parsing back, in the same format, drops the
                    // milliseconds of the start.
                    dtpDetallDataInici.Value = DateTime.ParseExact(tascaActiva.DataInici.Value.ToString("dd-MM-yyyy HH:mm:ss"), "dd-MM-yyyy HH:mm:ss", null);
                    // The task's project, client and code replace what the caller passed, so later
                    // saves write to the running task.
                    IdProjecte = tascaActiva.ProjecteId;
                    IdContacte = tascaActiva.ContacteId;
                    Codi = (int)tascaActiva.Codi;
                }
                else
                {
                    txtDetallDescripcio.Text = NovaDescripcio;
                    // With no start date passed, a new record starts now.
                    dtpDetallDataInici.Value = (DataInici != "") ? DateTime.Parse(DataInici) : DateTime.Now;
                }

                // A DateTimePicker cannot hold an empty value, so a one-space custom format makes
                // it show nothing while Value still holds a date.
                dtpDetallDataFinal.CustomFormat = " ";
                dtpDetallDataFinal.Format = DateTimePickerFormat.Custom;
            }
            else
            {
                lblDetallDescripcio.Text = tEditarDescripcio;

                txtDetallDescripcio.Text = NovaDescripcio;
                dtpDetallDataInici.Value = (DataInici != "") ? DateTime.Parse(DataInici) : DateTime.Now;
                if (DataFinal != "")
                {
                    dtpDetallDataFinal.Value = DateTime.Parse(DataFinal);
                }
                else
                {
                    dtpDetallDataFinal.CustomFormat = " ";
                    dtpDetallDataFinal.Format = DateTimePickerFormat.Custom;
                }

                // The stored record decides the sync labels and locking. A synced record shows its
                // sync time; an unsynced one shows the warning icon and text instead.
                var registre = dbRegistresLocal.GetRegistreById(Codi);
                if (registre != null)
                {

                    if (registre.DataTraspassat != null)
                    {
                        lblDetallSyncNom.Visible = true;
                        lblDetallSyncValor.Visible = true;
                        lblDetallSyncValor.Text = registre.DataTraspassat.Value.ToString("dd-MM-yyyy HH:mm:ss");
                    }
                    else
                    {
                        lblDetallSyncNom.Text = tNoSincronitzat;
                        picDetallAvisSincro.Visible = true;
                        lblDetallSyncNom.Visible = true;
                        lblDetallSyncValor.Visible = false;
                    }

                    // Activar o desactivar botó eliminar o reactivar
                    if (registre.Actiu == false)
                    {
                        lblDetallActivar.Visible = true; // Fa apareixer i desaparèixer el label activar i label eliminar
                        lblDetallEliminarDef.Visible = true; // Si esta eliminat mostra l'opció d'eliminar en definitiu
                        this.DesactivarOpcionsPanell();
                    }

                    // A record transferred externally shows its transfer time and is locked like
                    // an inactive one. Otherwise the description box is enabled again.
                    if(registre.DataTraspassatExtern != null)
                    {
                        lblDetallDataExtern.Visible = true;
                        lblDetallTraspasExtern.Visible = true;

                        lblDetallDataExtern.Text = registre.DataTraspassatExtern.Value.ToString("dd-MM-yyyy HH:mm:ss");
                        this.DesactivarOpcionsPanell();
                    }
                    else
                    {
                        txtDetallDescripcio.Enabled = true;

                        lblDetallDataExtern.Visible = false;
                        lblDetallTraspasExtern.Visible = false;
                    }
                }
            }

            // Names are looked up by id, and an id of "0" leaves the box empty whatever the lookup
            // returns.
            var Client = (dbContactesLocal.GetContacte(IdContacte) != null) ? dbContactesLocal.GetContacte(IdContacte).Nom : "";
            var Projecte = "";

            // With project priority the project shows as "id - description", the same format
            // SeleccionarRegistreFiltre writes.
            if (configLocal.GetConfigOpcio("Camp_Prioritari").Valor == "Projecte")
            {
                Projecte = (dbProjectesLocal.GetProjecte((int)usu.GrupId, IdProjecte) != null) ? dbProjectesLocal.GetProjecte((int)usu.GrupId, IdProjecte).idProjecte + " - " + dbProjectesLocal.GetProjecte((int)usu.GrupId, IdProjecte).Descripcio : "";
            }
            else
            {
                Projecte = (dbProjectesLocal.GetProjecte((int)usu.GrupId, IdProjecte) != null) ? dbProjectesLocal.GetProjecte((int)usu.GrupId, IdProjecte).Descripcio : "";
            }
            

            txtDetallClient.Text = (IdContacte != "0") ? Client : "";
            txtDetallProjecte.Text = (IdProjecte != "0") ? Projecte : "";

            // Focus goes to the description only when it is editable, that is, not on a locked
            // record.
            if (txtDetallDescripcio.Enabled)
            {
                this.ActiveControl = txtDetallDescripcio;
            }
        }

        // Funció per pasar dades a l'apartat de main
        private async void DadesDetallAMain(string gDescripcio)
        {
            // Descripció del registre
            _frmPrincipal.Controls.Find("txtMainDescripcio", true)[0].Text = gDescripcio;

            // Actualitzar la descripció de la tasca del main si es el mateix registre
            var tascaActiva = await this.cron.ComprovarTascaActiva(9999);
            // The main form's box was already updated above on every call. The stored description
            // waits until a running task exists and the text has stayed the same for 3 s; then it
            // is written and focus returns to this form.
            if (tascaActiva != null)
            {
                Codi = (int)tascaActiva.Codi;
                if (await IsTextChangedTextbox(txtDetallDescripcio))
                {
                    await this.ActualitzarDescripcio(gDescripcio);
                    this.Focus();
                }
            }
        }

        // Funció per obrir el panell de cercar amb el filtre de Clients
        private void ObrirFiltreClient(string filtreCrear = "0")
        {
            // Mode "0" comes from the main panel and toggles to the search panel. Mode "4" comes
            // from the create panel and swaps panels directly, so the toggle flag is untouched.
            if (filtreCrear == "0")
            {
                ToggleEstat();
            }
            else
            {
                pnlDetallTercerCrear.Visible = false;
                pnlDetallSecundari.Visible = true;
            }

            lblDetallTitolFiltre.Text = tClients;
            lblDetallTitolFiltre.Tag = filtreCrear;

            // Shows the value currently chosen above the grid, or hides that line when nothing is
            // chosen.
            if (txtDetallClient.Text != "")
            {
                lblDetallRegistreActualFiltreValor.Text = txtDetallClient.Text;
                lblDetallRegistreActualFiltreValor.Visible = true;
                lblDetallRegistreActualFiltre.Visible = true;
            }
            else
            {
                lblDetallRegistreActualFiltre.Visible = false;
                lblDetallRegistreActualFiltreValor.Visible = false;
            }

            // The grid opens unfiltered. Columns 3 to 5 (Origen, SincroLocal, Modif) stay hidden
            // but are still read by the formatting, edit and delete code.
            dgvDetallFiltre.DataSource = dbContactesLocal.GetContactesMesUtilitzatsDataTable((int)usu.Codi, (int)usu.GrupId, IdContacte, "");
            dgvDetallFiltre.Columns[0].Width = 220;
            dgvDetallFiltre.Columns[1].Width = 50;
            dgvDetallFiltre.Columns[2].Width = 70;
            dgvDetallFiltre.Columns[3].Visible = false;
            dgvDetallFiltre.Columns[4].Visible = false;
            dgvDetallFiltre.Columns[5].Visible = false;

            // With project priority the alias column is hidden.
            if (configLocal.GetConfigOpcio("Camp_Prioritari").Valor == "Projecte")
            {
                dgvDetallFiltre.Columns[1].Visible = false;
                dgvDetallFiltre.Columns[0].DisplayIndex = 0;
                dgvDetallFiltre.Columns[2].DisplayIndex = 2;
                dgvDetallFiltre.Columns[1].Visible = false;
            }

            // In mode "4" the create panel tag is left as it was, "1" when reached from the
            // project panel, so confirming still saves a project. Otherwise grid edits target
            // clients.
            if (filtreCrear != "4")
            {
                lblDetallPanellCrear.Tag = "0"; // Editar Client
            }
            txtDetallFiltre.Focus();
        }

        // Funció per obrir el panell de cercar amb el filtre de Projectes
        private void ObrirFiltreProjecte()
        {
            ToggleEstat();

            lblDetallTitolFiltre.Text = tProjectes;
            lblDetallTitolFiltre.Tag = "1";

            if (txtDetallProjecte.Text != "")
            {
                lblDetallRegistreActualFiltreValor.Text = txtDetallProjecte.Text;
                lblDetallRegistreActualFiltreValor.Visible = true;
                lblDetallRegistreActualFiltre.Visible = true;
            }
            else
            {
                lblDetallRegistreActualFiltre.Visible = false;
                lblDetallRegistreActualFiltreValor.Visible = false;
            }

            // Projects are listed using the current client and project ids, so the list follows
            // the client already chosen.
            dgvDetallFiltre.DataSource = dbProjectesLocal.GetProjectesDataTable(IdContacte, (int)usu.GrupId, IdProjecte, 0, "");

            // With project priority the id column shows first and the alias is hidden. Otherwise
            // the alias column is narrowed.
            if (configLocal.GetConfigOpcio("Camp_Prioritari").Valor == "Projecte")
            {
                dgvDetallFiltre.Columns[1].Visible = false;
                dgvDetallFiltre.Columns[0].DisplayIndex = 1;
                dgvDetallFiltre.Columns[2].DisplayIndex = 0;
            }
            else
            {
                dgvDetallFiltre.Columns[1].Width = 60;
            }

            dgvDetallFiltre.Columns[0].Width = 200;
            dgvDetallFiltre.Columns[2].Width = 94;
            dgvDetallFiltre.Columns[3].Visible = false;
            dgvDetallFiltre.Columns[4].Visible = false;
            dgvDetallFiltre.Columns[5].Visible = false;

            // Grid edits and deletes from this view go to projects.
            lblDetallPanellCrear.Tag = "1"; // Editar Projecte
            txtDetallFiltre.Focus();
        }

        // Funció per obrir el panell de cercar amb el filtre de Descripcions
        private void ObrirFiltreDescripcio()
        {
            ToggleEstat();

            // In the description grid, column 0 is the text and column 1 the id used on delete.
            // There is no Modif column, so the edit button is hidden.
            lblDetallTitolFiltre.Text = "Descripcions";
            lblDetallTitolFiltre.Tag = "2";

            if (txtDetallDescripcio.Text != "")
            {
                lblDetallRegistreActualFiltreValor.Text = txtDetallDescripcio.Text;
                lblDetallRegistreActualFiltreValor.Visible = true;
                lblDetallRegistreActualFiltre.Visible = true;
            }
            else
            {
                lblDetallRegistreActualFiltre.Visible = false;
                lblDetallRegistreActualFiltreValor.Visible = false;
            }

            dgvDetallFiltre.DataSource = dbDescrLocal.GetDescripcionsDataTable((int)usu.GrupId, "");
            dgvDetallFiltre.Columns[1].Width = dgvDetallFiltre.Columns[1].MinimumWidth; // as narrow as a column may be; Mono refuses 0

            btnDetallEditarGraella.Visible = false;
            lblDetallPanellCrear.Tag = "2"; // Editar Descripcions
            txtDetallFiltre.Focus();
        }

        // Funció per obrir el panell de crear per Client
        private void ObrirCrearClient()
        {
            pnlDetallPrincipal.Visible = false;
            pnlDetallTercerCrear.Visible = true;

            // Client mode. Callers set ModeEditarRegistre to 0 first.
            lblDetallPanellCrear.Tag = "0";
            lblDetallPanellCrear.Text = tCrearClient;
            txtDetallNomCrear.Focus();

            this.DesactivarOpcionsPanellEdicio(lblDetallPanellCrear.Tag.ToString());
        }

        // Funció per obrir el panell de crear per Projecte
        private void ObrirCrearProjecte()
        {
            pnlDetallPrincipal.Visible = false;
            pnlDetallTercerCrear.Visible = true;

            lblDetallPanellCrear.Tag = "1";
            lblDetallPanellCrear.Text = tCrearProjecte;
            // The new project is prelinked to the client currently chosen. The client search in
            // mode "4" can replace it.
            txtDetallCrearProjecte.Text = txtDetallClient.Text;
            txtDetallCrearProjecte.Tag = IdContacte;
            txtDetallNomCrear.Focus();

            this.DesactivarOpcionsPanellEdicio(lblDetallPanellCrear.Tag.ToString());
        }

        // Funció per obrir el panell de crear per Descripció
        private void ObrirCrearDescripcio()
        {
            pnlDetallPrincipal.Visible = false;
            pnlDetallTercerCrear.Visible = true;

            // Description mode shows only the name field.
            lblDetallPanellCrear.Tag = "2";
            lblDetallPanellCrear.Text = "Crear descripció";
            txtDetallNomCrear.Focus();

            this.DesactivarOpcionsPanellEdicio(lblDetallPanellCrear.Tag.ToString());
        }

        // Funció per desactivar opcions quan registre eliminat
        private void DesactivarOpcionsPanell()
        {
            // Locks every edit control of the main panel and hides the delete label. It is used
            // for inactive and externally transferred records.
            txtDetallDescripcio.Enabled = false;
            dtpDetallDataInici.Enabled = false;
            dtpDetallDataFinal.Enabled = false;
            txtDetallClient.Enabled = false;
            txtDetallProjecte.Enabled = false;
            btnDetallAfegirClient.Enabled = false;
            btnDetallAfegirProjecte.Enabled = false;
            btnDetallCercarClient.Visible = false;
            btnDetallCercarProjecte.Visible = false;
            lblDetallEliminar.Visible = false;
        }

        // Funció per bloquejar apartats segons vol afegir projecte o client
        private void DesactivarOpcionsPanellEdicio(string ModePanell)
        {
            // ModePanell == 0 - editar client
            // ModePanell == 1 - editar projecte
            // ModePanell == 2 - editar descripció

            // Editar Client
            if (ModePanell == "0")
            {
                lblDetallCrearContacte.Visible = false;
                txtDetallCrearProjecte.Visible = false;
                btnDetallCrearContacte.Visible = false;
                btnDetallCrearBorrar.Visible = false;
                lblDetallCrearAlias.Visible = true;
                txtDetallAliasCrear.Visible = true;
            }

            // Editar Projecte
            if (ModePanell == "1")
            {
                // Only project mode shows the owner client picker and its clear button, and only
                // client mode shows the alias.
                lblDetallCrearContacte.Visible = true;
                txtDetallCrearProjecte.Visible = true;
                btnDetallCrearContacte.Visible = true;
                btnDetallCrearBorrar.Visible = true;
                lblDetallCrearAlias.Visible = false;
                txtDetallAliasCrear.Visible = false;
            }

            // Editar Descripció
            if (ModePanell == "2")
            {
                lblDetallCrearContacte.Visible = false;
                txtDetallCrearProjecte.Visible = false;
                btnDetallCrearContacte.Visible = false;
                btnDetallCrearBorrar.Visible = false;
                lblDetallCrearAlias.Visible = false;
                txtDetallAliasCrear.Visible = false;
            }
        }

        /* METODES FORM END */

        // Funció per esbrinar què s'ha de fer quan es cliqui a la graella
        private void SeleccionarRegistreFiltre()
        {
            // Editar Contacte
            if (lblDetallTitolFiltre.Tag.ToString() == "0")
            {
                // Picking a different client drops the chosen project, which belongs to the old
                // client. With no client chosen yet, any project is dropped as well.
                if (IdContacte != "0")
                {
                    if (IdContacte != dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString())
                    {
                        this.NetejarProjecteText();
                    }
                    ToggleEstat();
                }
                else
                {
                    this.NetejarProjecteText();
                    ToggleEstat();
                }

                // A blocked client ("S") gets a warning but is still selected.
                if (dgvDetallFiltre.CurrentRow.Cells[4].Value.ToString() == "S")
                {
                    MessageBox.Show("Aquest client està bloquejat per administració.", "EvdaLio: Avís", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // The id is set before the text so that the TextChanged handler, which saves and
                // updates the main form, sees the new id.
                IdContacte = dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString();
                txtDetallClient.Text = dgvDetallFiltre.CurrentRow.Cells[0].Value.ToString();
            }

            // Editar Projecte
            if (lblDetallTitolFiltre.Tag.ToString() == "1")
            {
                // Same order for projects: the id first, then the text that triggers the save.
                IdProjecte = dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString();

                if (configLocal.GetConfigOpcio("Camp_Prioritari").Valor == "Projecte")
                {
                    txtDetallProjecte.Text = dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString() + " - " + dgvDetallFiltre.CurrentRow.Cells[0].Value.ToString();
                    // With project priority, picking a project also selects its default client.
                    SeleccionarClientDelProjecte(dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString());
                }
                else
                {
                    txtDetallProjecte.Text = dgvDetallFiltre.CurrentRow.Cells[0].Value.ToString();
                }

                ToggleEstat();
            }

            // Editar Descripcions
            if (lblDetallTitolFiltre.Tag.ToString() == "2")
            {
                // For a saved record, the immediate save below moves the snapshot, so the
                // debounced save started by this Text change later finds nothing new.
                txtDetallDescripcio.Text = dgvDetallFiltre.CurrentRow.Cells[0].Value.ToString();
                ToggleEstat();
                string DescripcioCanvi = txtDetallDescripcio.Text;

                if (EstatForm == 0)
                {
                    // Descripció del nou registre
                    this.DadesDetallAMain(DescripcioCanvi);
                }
                else
                {
                    // Descripció guardada al registre
                    this.GuardarDescripcioAsync();
                }
            }

            // Crear client o projecte
            if (lblDetallTitolFiltre.Tag.ToString() == "4")
            {
                // The chosen client becomes the project owner: its id goes into the create box's
                // Tag, read by InserirActualitzarRegistre, and its name into the box.
                txtDetallCrearProjecte.Tag = dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString();
                NomContacte = dgvDetallFiltre.CurrentRow.Cells[0].Value.ToString();
                txtDetallCrearProjecte.Text = NomContacte;

                pnlDetallTercerCrear.Visible = true;
                pnlDetallSecundari.Visible = false;
            }

            // Clearing the filter also reloads the grid through TextChanged.
            txtDetallFiltre.Text = "";
        }

        // Funció per mostrar i/o amagar opcions de la graella
        private void ComprovarEdicioRegistre(string OrigenDades)
        {
            if (OrigenDades == "1") // Els registres que es poden editar o eliminar
            {
                btnDetallEditarGraella.Visible = true;
                btnDetallEliminarRegistre.Visible = true;
            }
            else // El registre no es pot editar o eliminar
            {
                btnDetallEditarGraella.Visible = false;
                btnDetallEliminarRegistre.Visible = false;
            }
        }

        // Funcions de Guardar dades a la base de dades
        private async Task GuardarDataIniciAsync(bool tancarForm = false)
        {
            // Read before any await, so the remaining time below is measured from the moment this
            // save began.
            DateTime DataActual = DateTime.Now;

            if (dataIniciLoad != dtpDetallDataInici.Value)
            {
                // The snapshot moves forward before the awaits, so a second call with the same
                // value does nothing.
                dataIniciLoad = dtpDetallDataInici.Value;

                // A new record saves its start only when there is a running task, because that
                // task is the record being written.
                if (EstatForm == 0)
                {
                    var tascaActiva = await this.cron.ComprovarTascaActiva(9999);

                    if (tascaActiva != null)
                    {
                        Codi = (int)tascaActiva.Codi;

                        // Actualizar valors de dataInici de la tasca actual
                        await this.ActualitzarDataInici(Codi, tancarForm);

                        // The task is read again to get its stored start. TempsRestant becomes now
                        // minus start; for example, 10:30:00 minus 09:00:00 gives 1:30:00.
                        tascaActiva = await this.cron.ComprovarTascaActiva(9999);
                        _frmPrincipal.TempsRestant = DataActual.Subtract(tascaActiva.DataInici.Value);
                    }
                }
                else
                {
                    await this.ActualitzarDataInici(Codi, tancarForm);
                }
            }
            else
            {
                // Nothing changed, so only the loading image is hidden.
                picBoxDetallLoading.Visible = false;
            }
        }

        // Guardar  descripció
        private async Task GuardarDescripcioAsync(bool tancarForm = false)
        {
            try
            {
                // An empty description is never saved, nor is text equal to the snapshot. The old
                // text is passed on so that similar records can be found.
                if (this.txtDetallDescripcio.Text != "" && descripcioLoad != txtDetallDescripcio.Text)
                {
                    await this.ActualitzarDescripcio(txtDetallDescripcio.Text, tancarForm, descripcioLoad);
                    descripcioLoad = txtDetallDescripcio.Text;
                    picBoxDetallLoading.Visible = false;

                }
            }
            catch (Exception ex)
            {
                // Errors are written to the console and not shown to the user.
                picBoxDetallLoading.Visible = false;
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The descripcioLoad parameter hides the field of the same name and carries the text from
        /// before this edit.
        /// </summary>
        private async Task ActualitzarDescripcio(string gDescripcio, bool tancarForm = false, string descripcioLoad = "")
        {
            // The record is written first. A new record gets no main form refresh and no
            // similar-record prompt.
            await dbProjectesLocal.SetDescripcioDetall(Codi, gDescripcio);

            if (EstatForm != 0)
            {
                if (_frmPrincipal != null) await _frmPrincipal.RefrescarMain();
                // When the main form's option is on, records matching the old description,
                // project, client and start date are looked up, and all of them get the new text
                // if the user agrees.
                if(_frmPrincipal.ActualitzarDescripcions == true)
                {
                    var registres = dbRegistresLocal.GetRegistresIguals(descripcioLoad, IdProjecte, IdContacte, DataInici, (int)usu.GrupId);
                    if (registres != null)
                    {
                        var result = DialogResult.No;
                        // While AvisActualitzarObert is true, the result stays No. The question is
                        // therefore asked at most once until the flag is reset, and later saves in
                        // between leave the other records alone.
                        if (AvisActualitzarObert == false)
                        {
                            AvisActualitzarObert = true;
                            result = MessageBox.Show(tActualitzarDescripcions, "EvdaLio", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                        }

                        if (result == DialogResult.Yes)
                        {
                            foreach (var o in registres)
                            {
                                await dbProjectesLocal.SetDescripcioDetall((int)o.Codi, gDescripcio);
                            }
                        }
                    }
                }

            }

            // When closing, the sync is left to TancarFormulari.
            if (!tancarForm)
            {
                await this._bgSync.DownloadUploadSync(false);
            }

            // Marks the form as modified for new and saved records alike.
            DetallModificat = true;

        }

        private async Task ActualitzarProjecte(bool tancarForm = false)
        {
            // Compares the shown text, not the id, with the snapshot. The snapshot moves before
            // the awaits, so a call that starts during a save with the same text does nothing.
            if (IdProjecte != null && projecteLoad != txtDetallProjecte.Text)
            {
                projecteLoad = txtDetallProjecte.Text;
                await dbProjectesLocal.SetProjecteDetall(Codi, IdProjecte);
                if (EstatForm != 0) // Refrescar si no es un registre nou
                {
                    if (_frmPrincipal != null) await _frmPrincipal.RefrescarMain();
                }

                if (!tancarForm)
                {
                    await this._bgSync.DownloadUploadSync(false);
                }
                DetallModificat = true;
            }
        }

        private async Task ActualitzarContacte(bool tancarForm = false)
        {
            // Follows the same pattern as ActualitzarProjecte, for the client.
            if (IdContacte != null && contacteLoad != txtDetallClient.Text)
            {
                contacteLoad = txtDetallClient.Text;

                await dbContactesLocal.SetContacteDetall(Codi, IdContacte);
                if (EstatForm != 0) // Refrescar si no es un registre nou
                {
                    if (_frmPrincipal != null) await _frmPrincipal.RefrescarMain();
                }

                if (!tancarForm)
                {
                    await this._bgSync.DownloadUploadSync(false);
                }

                DetallModificat = true;
            }
        }

        // Funció per actualitzar dataInici
        private async Task ActualitzarDataInici(int Codi, bool tancarForm = false)
        {
            // The Codi parameter hides the field. GuardarDataIniciAsync passes either the running
            // task's code or the saved record's code.
            try
            {
                await dbProjectesLocal.SetHoraIniciDetall(Codi, dtpDetallDataInici.Value);

                // For a new record the start is written, but there is no refresh, alert, sync or
                // modified flag.
                if (EstatForm != 0) // Refrescar si no es un registre nou
                {
                    if (_frmPrincipal != null) await _frmPrincipal.RefrescarMain();
                    picBoxDetallLoading.Visible = false;
                    // Updating the Tag stops Leave and ValueChanged from saving the same value
                    // again.
                    dtpDetallDataInici.Tag = dtpDetallDataInici.Value.ToString();
                    await Alert(tDataActualitzada, frmAlert.tipusNoti.Success);

                    if (!tancarForm)
                    {
                        await this._bgSync.DownloadUploadSync(false);
                    }

                    DetallModificat = true;
                }
                else
                {
                    picBoxDetallLoading.Visible = false;
                }

            }
            catch (Exception ex)
            {
                picBoxDetallLoading.Visible = false;
                // Errors are shown to the user. dataIniciLoad was already moved, so the same value
                // is not retried until it changes.
                await Alert("Error! " + ex.Message, frmAlert.tipusNoti.Error, 2000);
            }

        }

        // Funció per actualitzar dataFinal
        private async Task ActualitzarDataFinal(bool tancarForm = false)
        {
            try
            {
                if (dataFinalLoad != dtpDetallDataFinal.Value)
                {
                    // Only saved records store an end date here. For a new record nothing is
                    // written and the snapshot stays, so each call finds it changed again.
                    if (EstatForm != 0) // Refrescar si no es un registre nou
                    {
                        await dbProjectesLocal.SetHoraFinalDetall(Codi, dtpDetallDataFinal.Value);
                        dataFinalLoad = dtpDetallDataFinal.Value;
                        if (_frmPrincipal != null) await _frmPrincipal.RefrescarMain();
                        picBoxDetallLoading.Visible = false;
                        dtpDetallDataFinal.Tag = dtpDetallDataFinal.Value.ToString();
                        await Alert(tDataActualitzada, frmAlert.tipusNoti.Success);

                        if (!tancarForm)
                        {
                            await this._bgSync.DownloadUploadSync(false);
                        }

                        DetallModificat = true;
                    }

                }
            }
            catch (Exception ex)
            {
                picBoxDetallLoading.Visible = false;
                // On failure the picker goes back to the last saved value before the error shows.
                dtpDetallDataFinal.Value = dataFinalLoad;
                await Alert("Error! " + ex.Message, frmAlert.tipusNoti.Error, 4000);
            }
        }

        private void NetejarDescripcioText()
        {
            // Also clears the main form's description through DadesDetallAMain.
            txtDetallDescripcio.Text = "";
            this.DadesDetallAMain("");
        }


        // Funció per netejar el contacte guardar en una variable i al textbox
        private void NetejarContacteText()
        {
            // Does nothing when no client is chosen. Clearing the text raises TextChanged, which
            // after load saves the cleared client.
            if (IdContacte != "0")
            {
                IdContacte = "0";
                NomContacte = "";
                txtDetallClient.Text = "";
            }
        }

        // Funció per netejar el projecte guardar en una variable i al textbox
        private async void NetejarProjecteText(bool MostrarAlerta = true)
        {
            // Same pattern for the project. The optional alert tells the user the project was
            // dropped.
            if (IdProjecte != "0")
            {
                IdProjecte = "0";
                txtDetallProjecte.Text = "";
                if (MostrarAlerta)
                {
                    await Alert(tPrjDescartat, frmAlert.tipusNoti.Info);
                }
            }
        }

        // Funció per netejar el formulari d'edició
        private void NetejarFormulariEdicio()
        {
            txtDetallNomCrear.Text = "";
            txtDetallAliasCrear.Text = "";
            txtDetallCrearProjecte.Text = "";
            // Tag "0" means no owner client for the next project.
            txtDetallCrearProjecte.Tag = "0";
        }

        // Funció per editar registre seleccionat de la graella
        private async void EditarSeleccioGraella()
        {
            if (dgvDetallFiltre.CurrentRow != null)
            {
                string NomRegistre = dgvDetallFiltre.CurrentRow.Cells[0].Value.ToString();
                string AliasRegistre = dgvDetallFiltre.CurrentRow.Cells[1].Value.ToString();
                string IdRegistre = dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString();

                // Only rows with Modif "1" can be edited. Other rows show the cannot-edit notice.
                if (dgvDetallFiltre.CurrentRow.Cells[5].Value.ToString() == "1")
                {
                    ModeEditarRegistre = 1; // editar

                    if (NomRegistre != "")
                    {
                        //[0]Descripcio, [1]Alias, [2]Id, [3]Origen, [4]SincroLocal, [5]Modif (1: si, 0: no) || Editar Client
                        //[0]Descripcio, [1]Alias, [2]Id, [3]Origen, [4]SincroLocal, [5]Modif (1: si, 0: no) || Editar Projecte

                        txtDetallFiltre.Text = "";
                        pnlDetallSecundari.Visible = false;
                        pnlDetallTercerCrear.Visible = true;

                        lblDetallPanellCrear.Text = tEditarRegistre;
                        txtDetallNomCrear.Text = NomRegistre;
                        // The row id is kept in the name box's Tag, which
                        // InserirActualitzarRegistre reads in edit mode and then clears.
                        txtDetallNomCrear.Tag = IdRegistre;
                        txtDetallAliasCrear.Text = AliasRegistre;

                        // The owner client is reset to the one chosen in the main panel.
                        txtDetallCrearProjecte.Text = txtDetallClient.Text;
                        txtDetallCrearProjecte.Tag = IdContacte;

                        // The create panel mode stays as set by the ObrirFiltre method that filled
                        // the grid.
                        this.DesactivarOpcionsPanellEdicio(lblDetallPanellCrear.Tag.ToString());
                    }
                    else
                    {
                        await Alert(tOmplirNom, frmAlert.tipusNoti.Error);
                    }
                }
                else
                {
                    await Alert(tRegistreSincronitzat, frmAlert.tipusNoti.Info);
                }
            }
        }

        // Funció per eliminar registre seleccionat de la graella
        private async Task EliminarSeleccioGraella()
        {
            if (dgvDetallFiltre.CurrentRow != null)
            {
                // More than two columns means the client or project grid. The two-column
                // description grid takes the else branch and uses column 1 as its id.
                if (dgvDetallFiltre.CurrentRow.Cells.Count > 2)
                {
                    if (dgvDetallFiltre.CurrentRow.Cells[5].Value.ToString() == "1") // Nomes es poden editar els registres que es poden modificar
                    {
                        if (lblDetallTitolFiltre.Tag.ToString() == "0") // Si és Client
                        {
                            string idContacte = dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString();

                            // A result of "error" from the store means the client was not deleted,
                            // and the in-use message is shown instead.
                            if (dbContactesLocal.DeleteContacte(idContacte) != "error" && idContacte != "")
                            {
                                dgvDetallFiltre.Rows.RemoveAt(dgvDetallFiltre.CurrentRow.Index);
                                // Deleting the client currently chosen also clears it and its
                                // project from the main panel.
                                if (IdContacte == idContacte)
                                {
                                    this.NetejarContacteText();
                                    this.NetejarProjecteText();
                                }
                                txtDetallFiltre.Text = "";
                                await Alert(tClientEliminat, frmAlert.tipusNoti.Info, 3500);
                            }
                            else
                            {
                                await Alert("Error! " + tRegistreUtilitzant, frmAlert.tipusNoti.Error, 4000);
                            }
                        }

                        if (lblDetallTitolFiltre.Tag.ToString() == "1") // Si és Projecte
                        {
                            string idProjecte = dgvDetallFiltre.CurrentRow.Cells[2].Value.ToString();

                            // On success only the grid row is removed. Otherwise the in-use
                            // message shows.
                            if (dbProjectesLocal.DeleteProjecte(idProjecte) != "error" && idProjecte != "")
                            {
                                dgvDetallFiltre.Rows.RemoveAt(dgvDetallFiltre.CurrentRow.Index);
                                await Alert(tPrjEliminat, frmAlert.tipusNoti.Info);
                            }
                            else
                            {
                                await Alert("Error! " + tRegistreUtilitzant, frmAlert.tipusNoti.Error, 4000);
                            }
                        }
                    }
                    else
                    {
                        await Alert(tRegistreSincronitzat, frmAlert.tipusNoti.Info);
                    }
                    
                }
                else if (lblDetallTitolFiltre.Tag.ToString() == "2")
                {
                    // For descriptions the id sits in column 1.
                    string descripcioId = dgvDetallFiltre.CurrentRow.Cells[1].Value.ToString();

                    if (await dbDescrLocal.DeleteDescripcio(descripcioId) != "error" && descripcioId != "")
                    {
                        dgvDetallFiltre.Rows.RemoveAt(dgvDetallFiltre.CurrentRow.Index);
                        await Alert(tPrjEliminat, frmAlert.tipusNoti.Info);
                    }
                    else
                    {
                        await Alert("Error! ", frmAlert.tipusNoti.Error, 4000);
                    }
                }
            }
        }

        // Insertar o actualitzar registre contacte o projecte
        private async Task InserirActualitzarRegistre(string nom, string alias, int ModeEdicio) // ModeEdicio = 0 (insertar), ModeEdicio = 1, (actualitzar)
        {
            bool guardatCorrectament = false;

            // Dispatches on the create panel tag: "0" client, "1" project, "2" description.
            // guardatCorrectament records whether a branch saved.
            if (lblDetallPanellCrear.Tag.ToString() == "0")
            {
                string IdClient = "0";

                if (ModeEdicio == 0)
                {
                    // A new client has no projects yet, so the chosen project is dropped.
                    IdClient = await dbContactesLocal.InserirContacte(nom, (int)usu.GrupId, alias, "");
                    this.NetejarProjecteText();
                }
                else
                {
                    // Editing uses the id kept in the name box's Tag by EditarSeleccioGraella and
                    // clears it afterwards.
                    IdClient = await dbContactesLocal.EditarContacte(nom, (int)usu.GrupId, alias, txtDetallNomCrear.Tag.ToString());
                    txtDetallNomCrear.Tag = "";
                }

                // "0" from the store means nothing was saved. The main panel switches to the
                // client only when it is new or is the one already chosen, and its shown name is
                // updated.
                if (IdClient != "0")
                {
                    guardatCorrectament = true;
                    if (IdClient == IdContacte || ModeEdicio == 0)
                    {
                        IdContacte = IdClient;
                        txtDetallClient.Text = nom;
                    }
                }
            }

            if (lblDetallPanellCrear.Tag.ToString() == "1")
            {
                string idClientProjecte = "0";
                // The owner client comes from the create box's Tag, or "0" when none was set.
                if (txtDetallCrearProjecte.Tag != null)
                {
                    idClientProjecte = txtDetallCrearProjecte.Tag.ToString();
                }
                string IdProjecteNou = "0";

                if (ModeEdicio == 0)
                {
                    IdProjecteNou = await dbProjectesLocal.InserirProjecte(nom, idClientProjecte, txtDetallClient.Text, (int)usu.GrupId);
                }
                else
                {
                    IdProjecteNou = await dbProjectesLocal.EditarProjecte(nom, txtDetallNomCrear.Tag.ToString(), txtDetallClient.Text, (int)usu.GrupId);
                    txtDetallNomCrear.Tag = "";
                }

                // Same rule as for clients: a new project, or an edit of the one already chosen,
                // is shown in the main panel.
                if (IdProjecteNou != "0")
                {
                    guardatCorrectament = true;
                    if (IdProjecteNou == IdProjecte || ModeEdicio == 0)
                    {
                        IdProjecte = IdProjecteNou;
                        txtDetallProjecte.Text = nom;
                    }
                }
            }

            if (lblDetallPanellCrear.Tag.ToString() == "2") // Descripcions
            {
                // An empty id from the store counts as failure. A new description replaces the
                // current one by clearing it first and then writing the saved text.
                string DescripcioId = "";
                if (ModeEdicio == 0)
                {
                    DescripcioId = await dbDescrLocal.InserirDescripcioLocal((int)usu.GrupId, nom);
                    this.NetejarDescripcioText();
                }
                

                if (DescripcioId != "")
                {
                    guardatCorrectament = true;
                    if (ModeEdicio == 0)
                    {
                        txtDetallDescripcio.Text = nom;
                    }
                }
            }

            // On success the main panel shows again. On failure the create panel stays open with
            // its fields intact.
            if (guardatCorrectament == true)
            {
                pnlDetallTercerCrear.Visible = false;
                pnlDetallPrincipal.Visible = true;
            }
            else
            {
                await Alert("Error al guardar!", frmAlert.tipusNoti.Error, 4000);
            }

        }

        // Seleccionar el client del projecte seleccionat
        private void SeleccionarClientDelProjecte(string ProjecteId)
        {
            // The project's default client becomes the chosen client. A project without one leaves
            // the client unchanged and shows a warning.
            var prj = dbProjectesLocal.GetProjecte((int)usu.GrupId, ProjecteId);
            if (prj.idClient != "")
            {
                IdContacte = prj.idClient;
                txtDetallClient.Text = prj.NomClient;
            }
            else
            {
                this.Alert("El projecte no té client seleccionat per defecte", frmAlert.tipusNoti.Warning, 2000);
            }
            
        }

        // Funció per traduir variables de la resta de formularis que hem de fer servir en aquest form
        private async Task TraduirForm()
        {
            // Each text keeps its built-in default when the translation member is null.
            tAfegirDescripcio = (_traduccions.AfegirDescripcio != null) ? _traduccions.AfegirDescripcio : tAfegirDescripcio;
            tEditarDescripcio = (_traduccions.EditarDescripcio != null) ? _traduccions.EditarDescripcio : tEditarDescripcio;
            tClients = (_traduccions.Clients != null) ? _traduccions.Clients : tClients;
            tProjectes = (_traduccions.Projectes != null) ? _traduccions.Projectes : tProjectes;
            tCrearClient = (_traduccions.CrearClient != null) ? _traduccions.CrearClient : tCrearClient;
            tCrearProjecte = (_traduccions.CrearProjecte != null) ? _traduccions.CrearProjecte : tCrearProjecte;
            tDataActualitzada = (_traduccions.DataActualitzada != null) ? _traduccions.DataActualitzada : tDataActualitzada;
            tPrjDescartat = (_traduccions.ProjecteDescartat != null) ? _traduccions.ProjecteDescartat : tPrjDescartat;
            tPrjEliminat = (_traduccions.ProjecteEliminat != null) ? _traduccions.ProjecteEliminat : tPrjEliminat;
            tOmplirNom = (_traduccions.OmplirNom != null) ? _traduccions.OmplirNom : tOmplirNom;
            tClientEliminat = (_traduccions.ClientEliminat != null) ? _traduccions.ClientEliminat : tClientEliminat;
            tRegistreActivat = (_traduccions.RegistreActivat != null) ? _traduccions.RegistreActivat : tRegistreActivat;
            tRegistreEliminat = (_traduccions.RegistreEliminat != null) ? _traduccions.RegistreEliminat : tRegistreEliminat;
            tActualitzarDescripcions = (_traduccions.ActualitzarDescripcions != null) ? _traduccions.ActualitzarDescripcions : tActualitzarDescripcions;
            tNoSincronitzat = (_traduccions.NoSincronitzat != null) ? _traduccions.NoSincronitzat : tNoSincronitzat;
            tEditarRegistre = (_traduccions.EditarRegistre != null) ? _traduccions.EditarRegistre : tEditarRegistre;
            tRegistreUtilitzant = (_traduccions.RegistreUtilitzant != null) ? _traduccions.RegistreUtilitzant : tRegistreUtilitzant;
            tRegistreSincronitzat = (_traduccions.RegistreSincronitzat != null) ? _traduccions.RegistreSincronitzat : tRegistreSincronitzat;

        }

        // Funció per adaptar disseny segons parametres
        private void CarregarDissenyForm()
        {
            // Reads the Descripcions_Fixes and Camp_Prioritari options. The defaults 0 and "0"
            // leave the designer layout unchanged.
            var listConfig = configLocal.GetConfig();

            int descrFixes = 0;
            string campPrioritari = "0";

            var descripFixesDB = listConfig.Where(c => c.Nom == "Descripcions_Fixes").First();
            var camPrioritariDB = listConfig.Where(c => c.Nom == "Camp_Prioritari").First();

            if(descripFixesDB != null)
            {
                descrFixes = int.Parse(descripFixesDB.Valor);
            }

            if (camPrioritariDB != null)
            {
                campPrioritari = camPrioritariDB.Valor;
            }

            // With fixed descriptions, the description box takes the project box's width and gains
            // search and add buttons, placed 6 and 2 pixels to the right.
            if (descrFixes == 1)
            {
                txtDetallDescripcio.Width = txtDetallProjecte.Width;
                btnDetallCercarDescripcio.Visible = true;
                btnDetallCercarDescripcio.Location = new Point(txtDetallDescripcio.Location.X + (txtDetallDescripcio.Width + 6), txtDetallDescripcio.Location.Y);
                btnDetallAfegirDescripcio.Visible = true;
                btnDetallAfegirDescripcio.Location = new Point(btnDetallCercarDescripcio.Location.X + (btnDetallCercarDescripcio.Width + 2), btnDetallCercarDescripcio.Location.Y);
            }

            // Project priority swaps the rows: the client controls take the project positions
            // first, then the project controls move up 51 pixels. For example, a project label at
            // Y 180 sends the client label to 180 and the project label to 129.
            if (campPrioritari == "Projecte")
            {
                lblDetallContacte.Location = lblDetallProjecte.Location;
                txtDetallClient.Location = txtDetallProjecte.Location;
                btnDetallCercarClient.Location = btnDetallCercarProjecte.Location;
                btnDetallAfegirClient.Location = btnDetallAfegirProjecte.Location;

                lblDetallProjecte.Location = new Point(lblDetallProjecte.Location.X, lblDetallProjecte.Location.Y - 51);
                txtDetallProjecte.Location = new Point(txtDetallProjecte.Location.X, txtDetallProjecte.Location.Y - 51);
                btnDetallCercarProjecte.Location = new Point(btnDetallCercarProjecte.Location.X, btnDetallCercarProjecte.Location.Y - 51);
                btnDetallAfegirProjecte.Location = new Point(btnDetallAfegirProjecte.Location.X, btnDetallAfegirProjecte.Location.Y - 51);
            }

        }
    }
}
