/*
 * Shows a small fixed dialog saying no task is running, with the last locally stored entry for the
 * connected user's group and two buttons. The entry is read each time the dialog is shown, not
 * when it is built, so a reused instance picks up entries saved since its last showing. Resuming
 * closes the dialog first and then asks the main form to start the timer with that entry's
 * description, project, client and group.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;

namespace EvdaLio
{
    /// <summary>
    /// Reminder shown while no task runs: it names the last task and lets the user resume it or
    /// close the notice. The main form shows the same instance again and again.
    /// </summary>
    public class frmAvisTreball : Form
    {
        private readonly frmEvdaLio frmPrincipal;
        private readonly RegistresDbLocal dbRegistresLocal = new RegistresDbLocal();
        private readonly Label lblAvisMissatge = new Label();
        private readonly Label lblAvisDarreraTasca = new Label();
        private readonly Button btnAvisReprendre = new Button();
        private readonly Button btnAvisTancar = new Button();
        /// <summary>
        /// Set on every Shown event, and null when the store has no entry for the group. In that
        /// case the resume button is disabled, so the click handler is not reached with it null.
        /// </summary>
        private Registres darrerRegistre;

        public frmAvisTreball(frmEvdaLio frm)
        {
            frmPrincipal = frm;
            Name = "frmAvisTreball";
            Text = "EvdaLio";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 150);
            BackColor = Color.White;

            lblAvisMissatge.SetBounds(15, 15, 330, 25);
            lblAvisMissatge.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            lblAvisMissatge.Text = "No hi ha cap tasca en marxa.";
            lblAvisDarreraTasca.SetBounds(15, 45, 330, 45);
            btnAvisReprendre.SetBounds(15, 105, 160, 30);
            btnAvisReprendre.Text = "Reprendre la darrera";
            btnAvisReprendre.Click += btnAvisReprendre_Click;
            btnAvisTancar.SetBounds(185, 105, 160, 30);
            btnAvisTancar.Text = "Tancar";
            // Tancar only closes the dialog; nothing is started or saved.
            btnAvisTancar.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { lblAvisMissatge, lblAvisDarreraTasca, btnAvisReprendre, btnAvisTancar });

            // Loading here rather than in the constructor means each showing reads the current
            // local user and their latest entry.
            Shown += (s, e) => CarregarDarrerRegistre();
        }

        private void CarregarDarrerRegistre()
        {
            // The local user is looked up afresh on every call, and their GrupId, cast to int,
            // picks which group's last entry is read.
            darrerRegistre = dbRegistresLocal.GetLastRegistre((int)new CheckDatabase().GetUsuariLocal().GrupId);
            btnAvisReprendre.Enabled = darrerRegistre != null;
            // Example: description Informe, client Client X and project Web give two lines,
            // "Darrera tasca: Informe" and "Client X Web". With no entry the label is cleared, so
            // text from an earlier showing does not stay.
            lblAvisDarreraTasca.Text = darrerRegistre == null ? "" : "Darrera tasca: " + darrerRegistre.Descripcio + "\n" + darrerRegistre.NomContacte + " " + darrerRegistre.NomProjecte;
        }

        private async void btnAvisReprendre_Click(object sender, EventArgs e)
        {
            // The dialog closes before the main form starts the task; the entry is still read
            // afterwards from darrerRegistre on this object.
            Close();
            // GrupId comes from the stored entry, not from the current local user. The null
            // argument and avis: true are passed to the main form's ClicarCronTasca as they stand.
            await frmPrincipal.ClicarCronTasca(darrerRegistre.Descripcio, darrerRegistre.ProjecteId, darrerRegistre.ContacteId, darrerRegistre.GrupId, null, darrerRegistre.NomProjecte, darrerRegistre.NomContacte, avis: true);
        }
    }
}
