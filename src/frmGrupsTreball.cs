/*
 * Lists the current user's work groups as buttons, lets them pick one or create a personal group,
 * and then hands over to the main window. The constructor loads the local user and shows the
 * selection panel; Load then fetches the groups, checks each one for an active timed task, and
 * builds one button row per group plus an optional new-group button. Picking or creating a group
 * writes the choice through the user db set and the local records, then MostrarMain closes any
 * open main window, hides this form and shows a fresh main form modally. The form has no border
 * and is dragged by its header panel through user32 messages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvdaLio.DbSet;
using EvdaLio.Helpers;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using Dapper;
using System.Runtime.InteropServices;
using System.Linq;
using System.Drawing;
using System.Threading.Tasks;
using EvdaLio.Properties;


namespace EvdaLio
{
	public partial class frmGrupsTreball : Form
	{
        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat a press as one on the title
        /// bar, which lets this borderless form be dragged. WM_LBUTTONDOWN is the plain press that
        /// PreFilterMessage looks for.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        public const int WM_LBUTTONDOWN = 0x201;

        private frmEvdaLio _frmEvdaLio;

        /// <summary>
        /// ReleaseCapture and SendMessage are always called as a pair: the capture is dropped
        /// first, so that the fake title-bar press can start Windows' own move loop.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// CS_DROPSHADOW is ORed into the class style in CreateParams to give the borderless window
        /// a shadow; the two scroll message codes are checked in WndProc.
        /// </summary>
        private const int CS_DROPSHADOW = 0x00020000;
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;
        /// <summary>
        /// These three fields are overwritten each time a row is built, so they hold only the most
        /// recently created buttons. The click handlers do not read them.
        /// </summary>
        private Button btnGrup;
        private Button btnNouGrup;
        private Button btnConvidarGrup;
        /// <summary>
        /// PreFilterMessage turns a left press into a window drag only when the pressed control is
        /// in this set.
        /// </summary>
        private HashSet<Control> controlsToMove = new HashSet<Control>();
        private Panel pnlGrupDrag;
        private FlowLayoutPanel pnlGrups;
        private Label lblGrupsTitol;

        private CheckDatabase dbLocal = new CheckDatabase();
        private GrupsDbSet dbGrup = new GrupsDbSet();
        private UsuariDbSet dbUsuari = new UsuariDbSet();
        private TraduccioDbSet traduccions = new TraduccioDbSet();
        private RegistresDbLocal dbRegistresLocal = new RegistresDbLocal();
        
        private ControlTarifesUsuari controlTarifa = new ControlTarifesUsuari();
        private Cron cron = new Cron();
        /// <summary>
        /// Replaced in the constructor by the locally stored user; its Codi is cast to int wherever
        /// a group is linked to the user.
        /// </summary>
        private Models.Usuari usu = new Models.Usuari();
        /// <summary>
        /// btnConvidarGrup_Click recognises only "ca-ES" and "es-ES".
        /// </summary>
        private string _idioma = "ca-ES";
        private Button btnGrupTornar;
        private PictureBox pictureBox1;
        private Label lblMainTitol;
        private Panel panelSeleccioGrup;
        private Panel pnlGrupCreat;
        private Label lblGrupsCrearGrup;
        private TextBox txtGrupsNomGrup;
        private Label lblGrupsNomCrear;
        private Button btnGrupsCrearPersonal;
        private Button btnGrupsCancelarCrear;
        /// <summary>
        /// tTooltipConvidar is stored in each invite button's Tag and read back by
        /// CarregarTooltips; tGrupPersonal is the new-group button label, shown after "+ ".
        /// </summary>
        private string tTooltipConvidar = "Convidar al grup mitjançant email";
        private string tGrupPersonal = "Crear grup personal";

        /// <summary>
        /// InitializeComponent must run before MostrarPanellPrincipal touches the panels, and usu
        /// must be loaded before Load runs, because ObtenirGrups queries by usu.Codi.
        /// </summary>
        public frmGrupsTreball(string idioma = "ca-ES")
		{
			this.InitializeComponent();

            this.usu = this.dbLocal.GetUsuariLocal();
            this._idioma = idioma;
            MostrarPanellPrincipal();
            CanviarIdioma changeLanguage = new CanviarIdioma();
            changeLanguage.ChangeLanguage(_idioma);
        }

        /// <summary>
        /// ObtenirGrups is awaited first because CarregarTooltips only finds invite buttons that
        /// already exist.
        /// </summary>
        private async void frmGrupsTreball_Load(object sender, EventArgs e)
        {
            await ObtenirGrups();
            CarregarTooltips();
        }
        /// <summary>
        /// The caller does not wait for the alert; the await only happens inside this async void
        /// method.
        /// </summary>
        public async void Alert(string missatge, frmAlert.tipusNoti tipus, int tempsAlerta)
        {
            frmAlert frma = new frmAlert();
            await frma.setAlert(tipus, missatge, tempsAlerta);
        }

        /// <summary>
        /// Returning true consumes the press once Windows has taken over the drag. Returning false
        /// lets the message pass on unchanged.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN && controlsToMove.Contains(Control.FromHandle(m.HWnd)) && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                return true;
            }

            return false;
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Keeps every style from the base and adds the shadow bit to the class style and a
                // flag to the extended style.
                cp.ClassStyle |= CS_DROPSHADOW;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }


        /// <summary>
        /// For scroll messages whose low 16 bits of WParam equal 5, those bits are replaced with 4
        /// and the upper bits are kept. For example, 0x00120005 becomes 0x00120004. All messages
        /// then go to the base handler.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL)
            {
                if ((((int)m.WParam) & 0xFFFF) == 0x5)
                {
                    m.WParam = (IntPtr)((((int)m.WParam) & ~0xFFFF) | 0x4);
                }

            }
            base.WndProc(ref m);
        }


        /// <summary>
        /// grupId is fixed when the row's button is created. The choice is saved through dbUsuari
        /// and then in the local records, and only after that is the main window opened.
        /// </summary>
        private async void btnGrup_Click(object sender, EventArgs e, int grupId)
        {
            Models.Grups grup = new Models.Grups();
            grup.UsuariId = (int)usu.Codi;
            grup.Codi = grupId;
            await dbUsuari.ActualitzarGrup(grup);
            dbRegistresLocal.UpdateGrupUsuari((int)usu.Codi, grupId);

            MostrarMain();
        }
        /// <summary>
        /// Only a notice is shown. For any language other than the two checked, nothing happens.
        /// </summary>
        private async void btnConvidarGrup_Click(object sender, EventArgs e)
        {
            if(_idioma == "ca-ES")
            {
                MessageBox.Show($"Actualment hi ha les invitacions desactivades.", "EvdaLio", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else if(_idioma == "es-ES")
            {
                MessageBox.Show($"Actualmente hay las invitaciones desactivadas.", "EvdaLio", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Suggests a name made of the user's name, "_" and the first eight characters of a new
        /// GUID, for example Nom_3f2a9c1b. The user can edit it before creating the group.
        /// </summary>
        private void btnNouGrup_Click(object sender, EventArgs e)
        {
            panelSeleccioGrup.Visible = false;
            pnlGrupCreat.Visible = true;
            txtGrupsNomGrup.Text = usu.Nom + "_"+Guid.NewGuid().ToString().Substring(0,8);
        }
        private void btnGrupsCrearPersonal_Click(object sender, EventArgs e)
        {
            // The text is passed on unchanged; empty text falls back to the user's name in
            // CrearGrupPersonal.
            CrearGrupPersonal(txtGrupsNomGrup.Text);
        }
        private void btnGrupsCancelarCrear_Click(object sender, EventArgs e)
        {
            // Brings back the group list and clears the proposed name, so the next visit proposes
            // a new one.
            panelSeleccioGrup.Visible = true;
            pnlGrupCreat.Visible = false;
            txtGrupsNomGrup.Text = "";
        }
        private void btnGrupTornar_Click(object sender, EventArgs e)
        {
            MostrarMain();
        }
        private void pnlGrupDrag_MouseMove(object sender, MouseEventArgs e)
        {
            // The move starts only while the left button is held, and only on Windows, which has
            // user32. Other buttons leave the window in place.
            if (e.Button == MouseButtons.Left && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // The panel gives up the mouse capture first, so the title-bar message can take
                // over the drag.
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }


        private async Task ObtenirGrups()
        {
            // Groups are fetched for the current user only; a null result builds no buttons at
            // all, not even the new-group button.
            var grups = await dbGrup.GetGrups(usu.Codi);
            int comptador = 0;
            int totalGrups = grups != null ? grups.Count : 0;
            // Once five or more personal groups exist, no new-group button is added after the last
            // row.
            int numGrupsPersonals = 0;
            bool isActiu = false;
            
            if (grups != null)
            {
                // Only personal groups count toward the limit of five.
                numGrupsPersonals = grups.Where(g => g.TipusGrup == (int)GrupsEnum.GrupPersonal).Count();
                
                int posicioGrups = 0;

                foreach (var grup in grups)
                {
                    comptador++;
                    
                    // Each group is checked one after another; a non-null result marks the row as
                    // active, and it then gets the play icon.
                    if (await cron.ComprovarTascaActiva(grup.Codi) != null)
                    {
                        isActiu = true;
                    }
                    else
                    {
                        isActiu = false;
                    }
                    AfegirBotonsGrups(comptador, grup.Nom, grup.Codi, grup.TipusGrup, posicioGrups, isActiu);

                    // The new-group button follows the last row. With three groups the rows sit at
                    // 0, 40 and 80, and the button at 120 + 20 = 140.
                    if (comptador == totalGrups && numGrupsPersonals < 5)
                    {
                        posicioGrups += 40;
                        AfegirBotoNouGrup(comptador, posicioGrups);
                    }
                    posicioGrups += 40;
                }
                // With no group yet the list is only the new-group button.
                if (totalGrups == 0)
                {
                    AfegirBotoNouGrup(comptador, posicioGrups);
                }
            }
        }

        /// <summary>
        /// The returned id is written into nouGrup before ActualitzarGrup, so the user record
        /// points at the new group. A returned id of 0 is treated as failure and shows a
        /// four-second error alert.
        /// </summary>
        private async void CrearGrupPersonal(string NomGrup = "")
        {
            Models.Grups nouGrup = new Models.Grups();
            nouGrup.Nom = NomGrup == "" ? usu.Nom : NomGrup;
            nouGrup.Descripcio = usu.Nom;
            nouGrup.TipusGrup = (int)GrupsEnum.GrupPersonal;
            nouGrup.UsuariId = (int)usu.Codi;
            int grupId = await dbGrup.CrearGrup(nouGrup);
            nouGrup.Codi = grupId;

            if(grupId != 0)
            {
                await dbUsuari.ActualitzarGrup(nouGrup);
                dbRegistresLocal.UpdateGrupUsuari((int)usu.Codi, grupId);
                MostrarMain();
            }
            else
            {
                Alert($"Error al crear el grup!", frmAlert.tipusNoti.Error, 4000);
            }
        }

        private async void MostrarMain()
        {
            // Any main window already open is closed first, so only the new one remains.
            TancarFormMain("frmEvdaLio");
            this.Hide();
            // ShowDialog blocks until the main window closes. Only then is this form closed, and
            // the main window released.
            using frmEvdaLio frmMain = new frmEvdaLio();
            frmMain.ShowDialog();
            this.Close();
        }

        /// <summary>
        /// Shows the selection panel and hides the creation panel; this is the state the form opens
        /// in.
        /// </summary>
        private void MostrarPanellPrincipal()
        {
            panelSeleccioGrup.Visible = true;
            pnlGrupCreat.Visible = false;
        }
        private void CarregarTooltips()
        {
            // tooltip convidar grup
            ToolTip ttConvidarGrup = new ToolTip
            {
                AutoPopDelay = 5000,
                InitialDelay = 1000,
                ReshowDelay = 500,
                ShowAlways = true
            };
            // Every personal group's invite button gets it; with no group there is none.
            foreach (Button boto in panelSeleccioGrup.Controls.OfType<Button>().Where(b => b.Name.StartsWith("btnConvidarGrup")))
            {
                // Tag holds tTooltipConvidar, set when the button was built.
                ttConvidarGrup.SetToolTip(boto, boto.Tag.ToString());
            }
        }
        private void TancarFormMain(string nomFormulari)
        {
            // The open forms are copied first because closing a form removes it from
            // Application.OpenForms, and changing that collection while enumerating it would
            // throw.
            List<Form> openForms = new List<Form>();

            foreach (Form f in Application.OpenForms)
                openForms.Add(f);

            foreach (Form f in openForms)
            {
                // Only forms named "frmEvdaLio" are ever closed, whatever name is passed.
                if (f.Name == nomFormulari && nomFormulari == "frmEvdaLio")
                {
                    f.Close();
                }
            }
        }
        /// <summary>
        /// Builds one row: the group button and, for personal groups only, a 24-pixel invite button
        /// to its right. A personal group's button is asked to be 30 pixels narrower to leave room;
        /// with a panel 300 wide it gets 260, and the invite button sits 5 pixels after it.
        /// </summary>
        private void AfegirBotonsGrups(int comptador, string nomGrup, int grupId, int tipusGrup, int posicioGrups=50, bool isActiu=false)
        {
            btnGrup = new System.Windows.Forms.Button();
            btnConvidarGrup = new System.Windows.Forms.Button();

            pnlGrups.SuspendLayout();

            // si esta actiu mostrem una imatge
            if (isActiu == true)
            {
                btnGrup.Image = global::EvdaLio.Properties.Resources.iconPlay24px_gif;
                btnGrup.ImageAlign = ContentAlignment.MiddleLeft;
            }

            btnGrup.AutoSize = true;
            btnGrup.FlatStyle = FlatStyle.Flat;
            // Width is set from the panel, while AutoSize is also on.
            btnGrup.Width = tipusGrup == (int)GrupsEnum.GrupPersonal ? panelSeleccioGrup.Width - 40 : panelSeleccioGrup.Width - 10;
            btnGrup.Height = 35;
            btnGrup.Location = new System.Drawing.Point(this.panelSeleccioGrup.Location.X + 5, posicioGrups);
            btnGrup.FlatAppearance.BorderSize = 0;
            btnGrup.Name = "btnGrup" + comptador;
            // Personal groups get " (Personal)" after their name.
            btnGrup.Text = tipusGrup != (int)GrupsEnum.GrupPersonal ? nomGrup : nomGrup + " (Personal)";
            btnGrup.Font = new System.Drawing.Font("Segoe UI", 9.0F, FontStyle.Bold, GraphicsUnit.Point);
            btnGrup.TabStop = false;
            btnGrup.BackColor = System.Drawing.Color.LightGray;
            btnGrup.Cursor = System.Windows.Forms.Cursors.Hand;
            btnGrup.UseVisualStyleBackColor = true;
            // The lambda captures this call's grupId, so each button keeps its own group even
            // though the btnGrup field is reused.
            btnGrup.Click += (sender2, e2) => btnGrup_Click(sender2, e2, grupId);

            btnConvidarGrup.AutoSize = true;
            btnConvidarGrup.FlatStyle = FlatStyle.Flat;
            btnConvidarGrup.Width = 24;
            btnConvidarGrup.Height = 35;
            btnConvidarGrup.Location = new System.Drawing.Point(btnGrup.Location.X + btnGrup.Width + 5, btnGrup.Location.Y);
            btnConvidarGrup.Image = global::EvdaLio.Properties.Resources.Share_16x;
            btnConvidarGrup.FlatAppearance.BorderSize = 0;
            btnConvidarGrup.Name = "btnConvidarGrup" + comptador;
            btnConvidarGrup.Tag = tTooltipConvidar;
            btnConvidarGrup.Font = new System.Drawing.Font("Segoe UI", 9.0F, FontStyle.Bold, GraphicsUnit.Point);
            btnConvidarGrup.TabStop = false;
            btnConvidarGrup.BackColor = System.Drawing.Color.LightGray;
            btnConvidarGrup.Cursor = System.Windows.Forms.Cursors.Hand;
            btnConvidarGrup.UseVisualStyleBackColor = true;
            // The invite button is built for every group but is added to the panel only in the
            // personal case below.
            btnConvidarGrup.Click += (sender2, e2) => btnConvidarGrup_Click(sender2, e2);

            this.panelSeleccioGrup.Controls.Add(btnGrup);
            if (tipusGrup == (int)GrupsEnum.GrupPersonal)
            {
                this.panelSeleccioGrup.Controls.Add(btnConvidarGrup);
            }
            pnlGrups.ResumeLayout(false);
            pnlGrups.PerformLayout();
        }
        /// <summary>
        /// Adds the full-width button that opens the creation panel, placed 20 pixels below
        /// posicioGrups.
        /// </summary>
        private void AfegirBotoNouGrup(int comptador, int posicioGrups=40)
        {
            btnNouGrup = new System.Windows.Forms.Button();
            
            pnlGrups.SuspendLayout();
            btnNouGrup.AutoSize = true;
            btnNouGrup.FlatStyle = FlatStyle.Flat;
            // Uses the same width as a non-personal group button, the panel width minus 10.
            btnNouGrup.Width = panelSeleccioGrup.Width - 10;
            btnNouGrup.Height = 35;
            btnNouGrup.Location = new System.Drawing.Point(this.panelSeleccioGrup.Location.X + 5, posicioGrups+20);
            btnNouGrup.FlatAppearance.BorderSize = 0;
            
            btnNouGrup.Name = "btnGrup" + comptador;
            btnNouGrup.Text = "+ " + tGrupPersonal;
            btnNouGrup.Font = new System.Drawing.Font("Segoe UI", 9.0F, FontStyle.Bold, GraphicsUnit.Point);
            btnNouGrup.TabStop = false;
            btnNouGrup.BackColor = System.Drawing.Color.LightGray;
            btnNouGrup.Cursor = System.Windows.Forms.Cursors.Hand;
            btnNouGrup.UseVisualStyleBackColor = true;
            btnNouGrup.Click += (sender2, e2) => btnNouGrup_Click(sender2, e2);
            
            this.panelSeleccioGrup.Controls.Add(btnNouGrup);
            pnlGrups.ResumeLayout(false);
            pnlGrups.PerformLayout();
        }
        public async Task TraduirForm()
        {
        }
    }
}
