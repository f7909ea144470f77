/*
 * Runs a borderless sign-in window with two panels, one for logging in and one for registering,
 * that swap visibility inside a flow layout. Login checks the email format, gets a token from the
 * auth service, loads the user, stores the session locally, fills lookup tables, hides this form
 * and opens the next form depending on the user's groups. The form also sits in the application
 * message filter chain so that presses on its background drag the window. The token is kept in a
 * static property for other code, and a flag stops overlapping login runs.
 */
using System;
using System.Net.Http;
using System.Windows.Forms;
using EvdaLio.Models;
using EvdaLio.DbSet;
using EvdaLio.PreLogin;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using EvdaLio.Helpers;
using EvdaLio.LocalMethods;

namespace EvdaLio
{
    public partial class frmIniciSessio : Form, IMessageFilter
    {
        /// <summary>
        /// Win32 message and hit-test values: a non-client left press with HT_CAPTION makes Windows
        /// treat the press as one on the title bar.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        public const int WM_LBUTTONDOWN = 0x0201;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Controls whose left presses start a window drag; the constructor adds the form itself
        /// and panelDrag.
        /// </summary>
        private HashSet<Control> controlsToMove = new HashSet<Control>();
        private LoadCombo combos = new LoadCombo();
        private RegistresDbLocal dbRegistresLocal = new RegistresDbLocal();
        private AuthDbSet auth = new AuthDbSet();

        /// <summary>
        /// Static, so it is shared by every instance and keeps the last token set by login after
        /// this form is hidden.
        /// </summary>
        public static string tokenGlobal { get; set; } = "";

        /// <summary>
        /// Set at the start of login and cleared in its finally block, including on the early
        /// returns and on errors.
        /// </summary>
        private bool loginEnCurs = false;

        private string tEmailInexistent = "L'email introduït no existeix!";
        private string tEmailIncorrecte = "Format del email incorrecte!";
        private string tLoginCorrecte = "Inici de sessió correcte!";
        private string tLoginIncorrecte = "L'email o la contrasenya són incorrectes";
        private string tContrasenyaCurta = "La contrasenya ha de tenir més de 6 caràcters";
        private string tNomBuit = "Ha d'omplir el nom";
        private string tEmailBuit = "Ha de omplir el mail";
        private string tContrasenyaBuida = "Ha d'omplir la contrasenya";
        private string tRegistreCorrecte = "Registrat correctament! Comprova el correu electrònic!";

        public frmIniciSessio()
        {
            InitializeComponent();
            btnLogin.Font = new System.Drawing.Font("Qanelas Soft Bold", 14, System.Drawing.FontStyle.Regular);
            // The filter is registered for the whole application, so it is removed on FormClosed
            // and does not outlive the form.
            Application.AddMessageFilter(this);
            FormClosed += (s, e) => Application.RemoveMessageFilter(this);
            controlsToMove.Add(this);
            controlsToMove.Add(panelDrag);
            // The login panel is the one shown first; the two panels are only ever switched
            // together.
            pnlLogin.Visible = true;
            pnlRegistrar.Visible = false;
        }

        //BACKEND
        public async void Alert(string missatge, frmAlert.tipusNoti tipus, int tempsAlerta)
        {
            // Async void, so callers continue at once and several alerts can be open together.
            frmAlert frm = new frmAlert();
            await frm.setAlert(tipus, missatge, tempsAlerta);
        }

        /// <summary>
        /// Left-button presses on the form or panelDrag become a native title-bar drag, because the
        /// form has no border or caption of its own. Returning true swallows the click, so those
        /// controls never receive it. Only Windows has user32; elsewhere (Mono) the click is left
        /// to the control.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // si es un click del botó esquerre i el control es un dels del controls to move
            if (m.Msg == WM_LBUTTONDOWN && controlsToMove.Contains(Control.FromHandle(m.HWnd)) && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Mouse capture is released first so the caption press sent next can start the
                // system move loop.
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
                return true;
            }
            return false;
        }

        public async void ResetPassword()
        {
            // An empty box gives the format error; non-empty text is sent as is, with no regex
            // check here.
            if (txtLoginEmail.Text != "")
            {
                string resposta = await auth.PrestablirContrasenya(txtLoginEmail.Text, "ca-ES");
                // Any non-empty reply counts as success, and an empty one is reported as an
                // unknown email.
                if (resposta != "")
                {
                    Alert( tRegistreCorrecte, frmAlert.tipusNoti.Success, 8000);
                }
                else
                {
                    Alert( "Error! " + tEmailInexistent, frmAlert.tipusNoti.Error, 8000);
                }
            }
            else
            {
                Alert( "Error! " + tEmailIncorrecte , frmAlert.tipusNoti.Error, 8000);
            }
        }

        //THIS ACTIONS
        private async void login()
        {
            // A click or Enter while a run is going starts no second one.
            if (loginEnCurs)
            {
                return;
            }
            loginEnCurs = true;

            try
            {
                // Accepts word characters, dots and hyphens before the @, one host label of word
                // characters or hyphens, then one or more dot suffixes of at least two word
                // characters. A host with no dot, or a final suffix of one letter, does not match.
                var validacio = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                if (!validacio.IsMatch(txtLoginEmail.Text))
                {
                    // Thrown so that the catch block below shows it, like any other failure in
                    // this method.
                    throw new Exception(tEmailIncorrecte);
                }

                Login usuariLogin = new Login
                {
                    Email = txtLoginEmail.Text,
                    Password = txtLoginPasswd.Text,
                    Origen = "APP"
                };

                var login = await auth.GetLogin(usuariLogin);
                // Stored before the user lookup because that call takes the token as an argument.
                tokenGlobal = login.Token;
                UsuariDbSet usuDb = new UsuariDbSet();
                var usuariInfo = await usuDb.GetUsuariByEmail(usuariLogin.Email, tokenGlobal);

                CheckDatabase checkDatabase = new CheckDatabase();
                checkDatabase.DeleteToken();


                // usuariInfo.Codi is cast to int and passed in two positions; the last two
                // arguments are passed as zero.
                checkDatabase.CrearToken(
                    tokenGlobal, 
                    login.TokenWeb, 
                    (int)usuariInfo.Codi, 
                    usuariLogin.Email, 
                    (int)usuariInfo.Codi, 
                    usuariInfo.GrupId, 
                    usuariInfo.NomIdioma, 
                    usuariInfo.Nom,
                    0,
                    0
                );

                // Not awaited, so the table fill below starts while the alert is still showing.
                Alert(tLoginCorrecte, frmAlert.tipusNoti.Success, 2000);

                // Awaited while the form is still visible; the form is hidden only once this
                // finishes.
                await combos.OmplirTaules(true, true);

                // Hidden rather than closed, so the catch block can show it again if a later step
                // fails.
                Hide();
                GrupsDbSet dbGrup = new GrupsDbSet();
                List<Grups> grupsUsuarisAssociat = await dbGrup.GetGrups(usuariInfo.Codi);


                if (grupsUsuarisAssociat != null)
                {
                    if (grupsUsuarisAssociat.Count > 0)
                    {
                        // grupsEmpresa keeps only work groups, so the count on the next line is
                        // zero exactly when the user has no work group.
                        List<Grups> grupsEmpresa = grupsUsuarisAssociat.Where(g => g.TipusGrup == (int)GrupsEnum.GrupTreball).ToList();

                        if(grupsEmpresa.Where(g => g.TipusGrup == (int)GrupsEnum.GrupTreball).Count() == 0)
                        {
                            // With no work group, the first personal group found becomes the
                            // user's group on the server and in the local records; if there is
                            // none, the main form opens with no group change.
                            if (grupsUsuarisAssociat.Where(x => x.TipusGrup == (int)GrupsEnum.GrupPersonal).Count() > 0)
                            {
                                int grupId = grupsUsuarisAssociat.Where(y => y.TipusGrup == (int)GrupsEnum.GrupPersonal).First().Codi;
                                Grups grupPerActualitzar = new Grups();
                                grupPerActualitzar.Codi = grupId;
                                grupPerActualitzar.UsuariId = (int)usuariInfo.Codi;
                                await usuDb.ActualitzarGrup(grupPerActualitzar);
                                dbRegistresLocal.UpdateGrupUsuari((int)usuariInfo.Codi, grupId);
                              
                            }

                            frmEvdaLio frmMenuPrincipal = new frmEvdaLio();

                            frmMenuPrincipal.Show();

                            return;
                        }

                        // At least one work group exists, so the work-group form is opened instead
                        // of the main form.
                        frmGrupsTreball frmGrupsTreball = new frmGrupsTreball("ca-ES");
                        frmGrupsTreball.Show();
                        return;
                        
                    }
                    else
                    {
                        // The user has no groups at all, so a personal group named after the user
                        // is created; CrearGrup returns the new group's Codi.
                        Grups grupUsuari = new Grups();
                        grupUsuari.Nom = usuariInfo.Nom;
                        grupUsuari.Descripcio = usuariInfo.Nom;
                        grupUsuari.TipusGrup = (int)GrupsEnum.GrupPersonal;
                        grupUsuari.Actiu = true;
                        grupUsuari.UsuariId = (int)usuariInfo.Codi;

                        int grupId = await dbGrup.CrearGrup(grupUsuari);

                        Grups grupPerActualitzar = new Grups();
                        grupPerActualitzar.Codi = grupId;
                        grupPerActualitzar.UsuariId = (int)usuariInfo.Codi;
                        await usuDb.ActualitzarGrup(grupPerActualitzar);
                        dbRegistresLocal.UpdateGrupUsuari((int)usuariInfo.Codi, grupId);

                        frmEvdaLio frmMenuPrincipal = new frmEvdaLio();
                        frmMenuPrincipal.Show();


                    }
                } else
                {
                    // A null group list opens the main form with no group assigned.
                    frmEvdaLio frmMenuPrincipal = new frmEvdaLio();
                    frmMenuPrincipal.Show();
                }
                    
            }
            catch (Exception ex)
            {
                // Once the session is stored the credentials were right, so the failure itself is
                // shown; the form comes back for another try.
                Alert("Error! " + (new CheckDatabase().CheckToken() == "" ? tLoginIncorrecte : ex.Message), frmAlert.tipusNoti.Error, 4000);
                Show();
            }
            finally
            {
                loginEnCurs = false;
            }
        }

        // Diferents events

        private void btnLoginTancar_Click(object sender, EventArgs e)
        {
            Close();
            // Close alone affects only this form; Application.Exit also ends the message loop for
            // all open forms.
            Application.Exit();
        }

        private void lblLoginRecuperar_Click(object sender, EventArgs e)
        {
            // Not awaited; ResetPassword reports its own result through alerts.
            ResetPassword();
        }

        private async void btnLogin_Click(object sender, EventArgs e)
        {
            // Not awaited; a click or Enter while a login runs is ignored by login itself.
            login();
        }

        private void txtLoginPasswd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the password box takes the same path as the login button, and the same
                // running-login guard applies.
                login();
            }
        }

        private void lblLoginRegistrar_Click(object sender, EventArgs e)
        {
            // Only one panel is visible at a time; the back button reverses this.
            pnlLogin.Visible = false;
            pnlRegistrar.Visible = true;
        }

        private void btnRegistrarEnrere_Click(object sender, EventArgs e)
        {
            pnlLogin.Visible = true;
            pnlRegistrar.Visible = false;
        }

        private async void btnRegistrarCompte_Click(object sender, EventArgs e)
        {
            // Every check below runs even after one fails, and each failure shows its own alert.
            // With all three boxes empty that is five alerts: bad format, short password, empty
            // name, empty email and empty password.
            string nom = txtRegistrarNom.Text;
            string email = txtRegistrarEmail.Text;
            string passwd = txtRegistrarPasswd.Text;
            bool error = false;

            var validacio = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            if (!validacio.IsMatch(txtRegistrarEmail.Text))
            {
                error = true;
                Alert(tEmailIncorrecte, frmAlert.tipusNoti.Error, 4000);
            }

            // Exactly 6 characters passes; 5 or fewer fail.
            if (passwd.Length < 6)
            {
                error = true;
                Alert(tContrasenyaCurta, frmAlert.tipusNoti.Error, 4000);
            }

            if (nom == "")
            {
                error = true;
                Alert(tNomBuit, frmAlert.tipusNoti.Error, 4000);
            }

            if (email == "")
            {
                error = true;
                Alert(tEmailBuit, frmAlert.tipusNoti.Error, 4000);
            }

            if (passwd == "")
            {
                error = true;
                Alert(tContrasenyaBuida, frmAlert.tipusNoti.Error, 4000);
            }

          
            if (!error)
            {
                // The group, language and role ids are fixed strings, and EnviarMail asks the
                // service to send a mail.
                Registrar registre = new Registrar
                {
                    Nom = nom,
                    Email = email,
                    Password = passwd,
                    GrupId = "0",
                    IdiomaId = "1",
                    RolId = "1",
                    EnviarMail = true
                };           
                // The returned value is not inspected; if the call completes without throwing, the
                // success alert and the switch back to login follow.
                await auth.SetRegistre(registre);
                Alert(tRegistreCorrecte, frmAlert.tipusNoti.Success, 8000);
                pnlRegistrar.Visible = false;
                pnlLogin.Visible = true;
            }
        }

        private void btnIniciTancar_Click(object sender, EventArgs e)
        {
            // Closes only this form and does not call Application.Exit.
            Close();
        }

        public async void TraduirForm()
        {
        }
    }
}
