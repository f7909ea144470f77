/*
 * Checks the per-project PDF listing and its failure path: three timed tasks are saved under two
 * new projects yesterday, the listing form exports them, and pdftotext turns the PDF back into
 * text to search for titles, names, the date and durations. An empty export returns an empty path,
 * and printing into a folder that takes no file must raise an error alert and leave the print
 * button enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using Xunit;
using static EvdaLio.Tests.FormularisTests;

namespace EvdaLio.Tests
{
    public class LlistatTests
    {
        /// <summary>
        /// Starts the task at inici and stops it minuts later, so its length is exact.
        /// </summary>
        private static async Task Tasca(Cron cron, string projecteId, string descripcio, DateTime inici, int minuts)
        {
            await cron.Iniciar(projecteId, "", descripcio, inici);
            await cron.Stop(descripcio, projecteId, "", inici.AddMinutes(minuts));
        }

        /// <summary>
        /// Runs pdftotext with -layout, writing to standard output; the output is read in full
        /// before WaitForExit, so a large PDF cannot fill the pipe and stall the tool.
        /// </summary>
        private static string Text(string pdf)
        {
            using Process p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }

        [Fact]
        public void Pdf_AgrupaPerProjecteAmbSubtotals() => Entorn.AlFilDeFinestres(async () =>
        {
            Usuari usuari = await Entorn.UsuariConnectat();
            ProjectesDbLocal projectes = new ProjectesDbLocal();
            string web = await projectes.InserirProjecte("Web nova", "", "", (int)usuari.GrupId);
            string app = await projectes.InserirProjecte("App mobil", "", "", (int)usuari.GrupId);
            Cron cron = new Cron();
            await cron.ComprovarTascaActiva();
            // Yesterday at 09:00; the tasks start at 09:00, 12:00 and 14:00 so they never overlap.
            DateTime ahir = DateTime.Today.AddDays(-1).AddHours(9);
            await Tasca(cron, web, "Disseny", ahir, 90);
            await Tasca(cron, web, "Maquetacio", ahir.AddHours(3), 45);
            await Tasca(cron, app, "Proves", ahir.AddHours(5), 30);

            // A GUID in N form gives each run its own empty folder.
            string carpeta = Path.Combine(Path.GetTempPath(), "llistat-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            frmLlistat llistat = new frmLlistat(new frmEvdaLio());
            // The range runs from yesterday to today as yyyy-MM-dd strings, taking in the three
            // tasks.
            List<Registres> registres = new RegistresDbLocal().GetRegistresLlistat((int)usuari.Codi, usuari.GrupId, ahir.ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd"));

            string pdf = await llistat.ExportarPDF(registres, carpeta);

            Assert.True(File.Exists(pdf));
            // Backslashes become forward slashes so the path works as pdftotext's argument.
            string text = Text(pdf.Replace('\\', '/'));
            foreach (string esperat in new[] { "Llistat de registres per projecte", "Web nova", "App mobil", ahir.ToString("dd-MM-yy"),
                "Disseny", "01 h 30 m", "Maquetacio", "00 h 45 m", "Proves", "00 h 30 m", "2 h 15 min", "0 h 30 min" })
            {
                Assert.Contains(esperat, text);
            }

            string buida = carpeta + "-buida";
            Directory.CreateDirectory(buida);
            // With a null list the export writes nothing and returns an empty string.
            Assert.Equal("", await llistat.ExportarPDF(null, buida));

            // A folder that takes no file gives an error and leaves the print button ready.
            llistat.Show();
            Button imprimir = Control<Button>(llistat, "btnFiltrePrint");
            Control<TextBox>(llistat, "txtFiltreRuta").Text = "/proc";
            imprimir.PerformClick();
            // Polls for an alert whose label text starts with Error!.
            Assert.True(Entorn.Esperar(() => Application.OpenForms.OfType<frmAlert>().Any(a => a.Controls.OfType<Label>().Any(l => l.Text.StartsWith("Error!")))));
            Assert.True(imprimir.Enabled);
        });
    }
}
