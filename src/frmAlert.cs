using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvdaLio
{
    /// <summary>
    /// Small borderless notice at the bottom right of the screen, coloured and marked by its type,
    /// that closes itself after the given time. Notices that are up at once stack upwards.
    /// </summary>
    public class frmAlert : Form
    {
        public enum tipusNoti
        {
            Success,
            Error,
            Info,
            Warning
        }

        private readonly PictureBox picAlertIcona = new PictureBox();
        private readonly Label lblAlertMissatge = new Label();

        public frmAlert()
        {
            Name = "frmAlert";
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(340, 70);
            ForeColor = Color.White;

            picAlertIcona.SizeMode = PictureBoxSizeMode.Zoom;
            picAlertIcona.SetBounds(12, 19, 32, 32);
            lblAlertMissatge.SetBounds(54, 5, 276, 60);
            lblAlertMissatge.TextAlign = ContentAlignment.MiddleLeft;
            lblAlertMissatge.Font = new Font("Segoe UI", 9.75F);
            Controls.Add(picAlertIcona);
            Controls.Add(lblAlertMissatge);
        }

        public async Task setAlert(tipusNoti tipus, string missatge, int tempsAlerta)
        {
            switch (tipus)
            {
                case tipusNoti.Success:
                    BackColor = Color.SeaGreen;
                    picAlertIcona.Image = Properties.Resources.iconaCheck;
                    break;
                case tipusNoti.Error:
                    BackColor = Color.DarkRed;
                    picAlertIcona.Image = Properties.Resources.iconaError;
                    break;
                case tipusNoti.Info:
                    BackColor = Color.RoyalBlue;
                    picAlertIcona.Image = Properties.Resources.info_icon;
                    break;
                case tipusNoti.Warning:
                    BackColor = Color.DarkOrange;
                    picAlertIcona.Image = Properties.Resources.ExclamationPoint_16x;
                    break;
            }
            lblAlertMissatge.Text = missatge;

            // The first free slot from the bottom, so several notices do not cover each other.
            Rectangle pantalla = Screen.PrimaryScreen.WorkingArea;
            int posicio = 0;
            while (PosicioOcupada(pantalla.Bottom - (posicio + 1) * (Height + 5)))
            {
                posicio++;
            }
            Location = new Point(pantalla.Right - Width - 5, pantalla.Bottom - (posicio + 1) * (Height + 5));

            Show();
            await Task.Delay(tempsAlerta);
            // Dispose, not Close: under Mono a Close is ignored while a modal dialog disables the form.
            Dispose();
        }

        private bool PosicioOcupada(int y)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form != this && form is frmAlert && form.Visible && form.Top == y)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
