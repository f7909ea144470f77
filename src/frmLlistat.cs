/*
 * Builds a PDF listing of the local user's time records between two chosen dates and saves it in a
 * folder the user picks. On load it checks the connection through the main form and, when
 * connected, replaces the default alert texts with translations. The print button runs CrearPDF,
 * which reads the records from the local database and checks the folder. It then hands the records
 * to ExportarPDF, which writes an iText table grouped by project with a subtotal per group. When a
 * file was produced, CrearPDF opens it in Explorer, resets the progress bar and re-enables the
 * button.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvdaLio.DbSet;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using iText.Kernel.Colors;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas.Draw;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace EvdaLio
{
    public partial class frmLlistat : Form
    {
        /// <summary>
        /// Reloaded from the local database at the start of every export; its Codi and GrupId
        /// filter the records, and its Email is copied into each record.
        /// </summary>
        private Models.Usuari usu = new Models.Usuari();
        private CheckDatabase dbLocal = new CheckDatabase();
        private RegistresDbLocal dbRegistresLocal = new RegistresDbLocal();
        private TraduccioDbSet traduccions = new TraduccioDbSet();
        private ConfigDbLocal config = new ConfigDbLocal();

        /// <summary>
        /// Replaced by the constructor argument; used for the connection check and the open-task
        /// check on load.
        /// </summary>
        private frmEvdaLio _formPrincipal = new frmEvdaLio();
        /// <summary>
        /// Default alert texts; TraduirForm overwrites them only when the connection check on load
        /// succeeds, otherwise these remain.
        /// </summary>
        private string tLlistatGenerat = "Llistat generat";
        private string tSenseRegistres = "Sense registres a llistar";
        private string tRutaNoExistent = "La ruta no existeix";
        private string tEspecificarRuta = "Has d'especificar la ruta";

        public frmLlistat(frmEvdaLio formPrincipal)
        {
            InitializeComponent();
            _formPrincipal = formPrincipal;
        }

        /// <summary>
        /// The translation step depends on the connection result, but the open-task check runs in
        /// either case.
        /// </summary>
        private async void frmLlistat_Load(object sender, EventArgs e)
        {
            if (await _formPrincipal.CheckConnexio())
            {               
                await TraduirForm();
            }
            await _formPrincipal.CheckTascaOberta();
        }

        /// <summary>
        /// Creates a new alert window for each message; tempsAlerta is passed to it together with
        /// the type and text.
        /// </summary>
        public async Task Alert(string missatge, frmAlert.tipusNoti tipus, int tempsAlerta = 2000)
        {
            frmAlert frm = new frmAlert();
            await frm.setAlert(tipus, missatge, tempsAlerta);
        }

        /// <summary>
        /// The search button and a click on the path text box both open the same folder chooser.
        /// </summary>
        private void btnFiltreCercarRuta_Click(object sender, EventArgs e)
        {
            ObrirDirectoriGuardar();
        }

        private void txtFiltreRuta_Click(object sender, EventArgs e)
        {
            ObrirDirectoriGuardar();
        }

        private void btnFiltrePrint_Click(object sender, EventArgs e)
        {
            CrearPDF();
        }

        /// <summary>
        /// Checks run in order: an empty path gives one warning, then a folder that does not exist
        /// gives another, and only then does the export start. The records are read before either
        /// check, so they are loaded even when the path is rejected.
        /// </summary>
        private async void CrearPDF()
        {
            usu = dbLocal.GetUsuariLocal();
            DateTime diaInici = dtpDataInici.Value;
            DateTime diaFinal = dtpDataFinal.Value;

            string dataInici = diaInici.ToString("yyyy-MM-dd");
            string dataFinal = diaFinal.ToString("yyyy-MM-dd");

            // Both bounds are passed as yyyy-MM-dd text, the same form in which record dates are
            // stored.
            List<Registres> registres = dbRegistresLocal.GetRegistresLlistat((int)usu.Codi, usu.GrupId, dataInici, dataFinal);

            string rutaFitxer = txtFiltreRuta.Text;
            if (rutaFitxer != "")
            {
                if (Directory.Exists(rutaFitxer))
                {
                    // The button stays disabled while the export runs so that a second click
                    // cannot start another export. It is re-enabled below whether or not records
                    // were found, and when the export fails.
                    btnFiltrePrint.Enabled = false;
                    string nomTotalRuta;
                    try
                    {
                        nomTotalRuta = await ExportarPDF(registres, rutaFitxer);
                    }
                    catch (Exception ex)
                    {
                        // A listing that cannot be written leaves the form ready for another try.
                        prgBarLlistat.Value = 0;
                        btnFiltrePrint.Enabled = true;
                        await Alert("Error! " + ex.Message, frmAlert.tipusNoti.Error, 4000);
                        return;
                    }
                    // ExportarPDF returns an empty string when there were no records, which
                    // selects the no-records alert below.
                    if (nomTotalRuta != "")
                    {
                        await Alert(tLlistatGenerat, frmAlert.tipusNoti.Success, 3000);
                        if (File.Exists(nomTotalRuta))
                        {
                            try
                            {
                                using (Process p = new Process())
                                {
                                    // With a drive root selected, the dialog path already ends in
                                    // a backslash, so "C:\" plus "\" gives a doubled separator;
                                    // the line below turns "C:\\name.pdf" into "C:\name.pdf" while
                                    // leaving the first character alone.
                                    p.StartInfo.FileName = "explorer";
                                    // A network path keeps its leading double backslash.
                                    nomTotalRuta = nomTotalRuta.Substring(0, 1) + nomTotalRuta.Substring(1).Replace(@"\\", @"\");
                                    p.StartInfo.Arguments = "\"" + nomTotalRuta + "\"";
                                    p.Start();
                                }
                            }
                            catch (Exception ex)
                            {
                                _ = Alert(ex.Message, frmAlert.tipusNoti.Error, 4000);
                            }
                        }
                        prgBarLlistat.Value = 0;
                    }
                    else
                    {
                        await Alert(tSenseRegistres, frmAlert.tipusNoti.Error, 4000);
                    };
                    prgBarLlistat.Value = 0;
                    btnFiltrePrint.Enabled = true;
                }
                else
                {
                    await Alert(tRutaNoExistent, frmAlert.tipusNoti.Warning, 4000);
                }
            }
            else
            {
                await Alert(tEspecificarRuta, frmAlert.tipusNoti.Warning, 4000);
            }
            
        }

        /// <summary>
        /// If the dialog is cancelled or returns a blank path, the text box keeps its previous
        /// value.
        /// </summary>
        private void ObrirDirectoriGuardar()
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                    {
                        txtFiltreRuta.Text = folderBrowserDialog.SelectedPath;
                    }
            }
        }

        /// <summary>
        /// Writes the PDF and returns its full path, or an empty string when the list is null or
        /// empty. Rows are added to one three-column table that is written to the document only
        /// after the loop. The method also mutates the records it receives, filling nulls and
        /// reformatting NomProjecte and TempsTotal, and it advances the form's progress bar once
        /// per record.
        /// </summary>
        public async Task<string> ExportarPDF(List<Registres> registres, string rutaFitxer)
        {
            // The translated prefix is followed by a timestamp to the second, so exports made in
            // different seconds get different names.
            string nomFitxer = await traduccions.GetTraduccioAsync(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, "LlistatNom") +
                DateTime.Now.ToString("yyyyMMddHHmmss");
            string nomTotalRuta = rutaFitxer + @"\" + nomFitxer + ".pdf";
            string sSenseProjecte = await traduccions.GetTraduccioAsync(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, "SenseProjecte");

            // The writer is created on the target path before the record count is checked, so the
            // empty case below also opens and closes the document.
            PdfDocument pdfDocument = new PdfDocument(new PdfWriter(nomTotalRuta));
            Document document = new Document(pdfDocument);

            var titol = new Paragraph(await traduccions.GetTraduccioAsync(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, "LlistatRegistresProjecte"))
                .SetTextAlignment(TextAlignment.CENTER)
                .SetFontSize(20f);

            Paragraph newline = new Paragraph(new Text("\n"));
            document.Add(newline);

            document.Add(titol);

            DateTime dataInici = dtpDataInici.Value;
            DateTime dataFinal = dtpDataFinal.Value;
            var subTitol = new Paragraph(await traduccions.GetTraduccioAsync(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, "LlistatFiltreRegistres")
                + dataInici.ToString("dd-MM-yyyy") + " a " + dataFinal.ToString("dd-MM-yyyy"))
                .SetTextAlignment(TextAlignment.CENTER)
                .SetFontSize(15f);
            document.Add(subTitol);

            LineSeparator ls = new LineSeparator(new iText.Kernel.Pdf.Canvas.Draw.SolidLine());
            document.Add(ls);

            // Three columns with relative widths 20, 60 and 20: date, description and time. Every
            // row added below fills exactly these three columns.
            Table table = new Table(new float[] { 20, 60, 20 });
            string nomProjecte = "";
            TimeSpan total = new TimeSpan();

            if (registres != null && registres.Count > 0)
            {
                prgBarLlistat.Maximum = registres.Count();

                // Kept so the loop can recognise the final record and close its group with a
                // total.
                Registres ultimRegistre = registres.Last();

                foreach (Registres reg in registres)
                {

                    if (reg.NomProjecte == null)
                    {
                        reg.NomProjecte = sSenseProjecte;
                    }
                    if (reg.DataDia == null)
                    {
                        reg.DataDia = "";
                    }
                    if (reg.Descripcio == null)
                    {
                        reg.Descripcio = "";
                    }
                    if (config.GetConfigOpcio("Camp_Prioritari").Valor == "Projecte" && reg.NomProjecte != null)
                    {
                        // The project id is prefixed before the comparison below, so grouping and
                        // headers use the prefixed name.
                        reg.NomProjecte = reg.ProjecteId + " " + reg.NomProjecte;
                    }
                    reg.TotalTasca = usu.Email;
                    // A header is written whenever the project name differs from the previous
                    // record's, so grouping relies on records of one project arriving together; a
                    // project that appears in two separate runs gets two groups and two totals.
                    if (nomProjecte == "" || reg.NomProjecte != nomProjecte)
                    {
                        if (nomProjecte != "")
                        {
                            CrearLiniaEspai(table);
                            CrearTotal(total, table);
                        }
                        await CrearCapcaleraProjecte(reg.NomProjecte, table);
                        await CrearCapcalera(reg.NomProjecte, table);
                        // Reset after the previous group's total has been written, so each total
                        // covers only its own group.
                        total = TimeSpan.Zero;
                    }
                    if (reg.TempsTotal == null)
                    {
                        reg.TempsTotal = String.Format("{0:D2} h {1:D2} m", 0, 0);
                    }
                    else
                    {
                        // A stored value such as "01:30:00" becomes "01 h 30 m" for the row, while
                        // the full TimeSpan is added to the group total.
                        TimeSpan ts = TimeSpan.Parse(reg.TempsTotal);
                        reg.TempsTotal = String.Format("{0:D2} h {1:D2} m", ts.Hours, ts.Minutes);
                        total = total.Add(ts);
                    }
                    // Dates are stored as yyyy-MM-dd text and shown as dd-MM-yy; a missing one stays
                    // empty.
                    CrearFila(reg.DataDia == "" ? "" : DateTime.ParseExact(reg.DataDia, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MM-yy"), 
                        reg.TotalTasca, reg.Descripcio, 
                        reg.TempsTotal, table);

                    // Runs when the current record equals the last item of the list, closing the
                    // final group, since no later project change will do it.
                    if (reg.Equals(ultimRegistre))
                    {
                        CrearLiniaEspai(table);
                        CrearTotal(total, table); 
                    }

                    nomProjecte = reg.NomProjecte;
                    prgBarLlistat.Value += 1;
                }                
                document.Add(newline);
                document.Add(table);
                document.Flush();
                document.Close();
            }
            else
            {
                document.Flush();
                document.Close();
                return "";
            }

            return nomTotalRuta;
        }               

        /// <summary>
        /// A single grey bold cell spanning all three columns, so the project name takes one full
        /// table row. Any exception while building it is caught, and the table goes on without it.
        /// </summary>
        private async Task CrearCapcaleraProjecte(string nomProjecte, Table table)
        {
            try
            {
                Cell cell = new Cell(1, 3)
              .SetBackgroundColor(ColorConstants.GRAY)
               .SetTextAlignment(TextAlignment.CENTER)
              .Add(new Paragraph(nomProjecte))
                .SetBold();
                table.AddCell(cell);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Adds one row of three grey, centred column titles, each text looked up by key for the
        /// current UI culture. It must add exactly three cells to stay aligned with the table's
        /// columns.
        /// </summary>
        private async Task CrearCapcalera(string nomProjecte, Table table)
        {
            try
            {
                string sCap = "";
                Cell cellData = new Cell(1, 1)
                .SetBackgroundColor(ColorConstants.GRAY)
                .SetTextAlignment(TextAlignment.CENTER);
                sCap = await traduccions.GetTraduccioAsync(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, "LlistatRegistresData");
                Cell capData = cellData.Add(new Paragraph(sCap));

                Cell cellDescripcio = new Cell(1, 1)
                .SetBackgroundColor(ColorConstants.GRAY)
                .SetTextAlignment(TextAlignment.CENTER);
                sCap = await traduccions.GetTraduccioAsync(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, "LlistatRegistresDescripcio");
                Cell capDescripcio = cellDescripcio.Add(new Paragraph(sCap));
                Cell cellTemps = new Cell(1, 1)
                 .SetBackgroundColor(ColorConstants.GRAY)
                .SetTextAlignment(TextAlignment.CENTER);
                sCap = await traduccions.GetTraduccioAsync(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, "LlistatRegistresTemps");
                Cell capTemps = cellTemps.Add(new Paragraph(sCap));

                table.AddCell(capData);
                table.AddCell(capDescripcio);
                table.AddCell(capTemps);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Adds one row of three cells at font size 10: date centred, description left-aligned and
        /// time centred.
        /// </summary>
        private void CrearFila(string data, string nomUsuari, string descripcio, string temps, Table table)
        {
            Cell cellData = new Cell(1, 1)
                   .SetTextAlignment(TextAlignment.CENTER)
                    .Add(new Paragraph(data)).SetFontSize(10);
            Cell cellDescripcio = new Cell(1, 1)
                  .SetTextAlignment(TextAlignment.LEFT)
                  .Add(new Paragraph(descripcio)).SetFontSize(10);
            Cell cellTemps = new Cell(1, 1)
                   .SetTextAlignment(TextAlignment.CENTER)
                    .Add(new Paragraph(temps)).SetFontSize(10);
            table.AddCell(cellData);
            table.AddCell(cellDescripcio);
            table.AddCell(cellTemps);
        }

        /// <summary>
        /// The label spans two columns and the time one, filling a full row. Hours are the
        /// truncated TotalHours, so values over a day keep counting: 27 hours 5 minutes gives "27 h
        /// 05 min", and 1,250 hours shows with a thousands separator.
        /// </summary>
        private void CrearTotal(TimeSpan tempsTotal, Table table)
        {
            Cell cellTotal = new Cell(1, 2)
                .SetTextAlignment(TextAlignment.LEFT)
                  .Add(new Paragraph("TOTAL"))
                .SetPaddingLeft(20)
                .SetPaddingBottom(5)
                .SetPaddingTop(5);

            Cell cellTemps = new Cell(1, 1)
                   .SetTextAlignment(TextAlignment.CENTER)
                    .Add(new Paragraph(string.Format("{0:#,##0} h {1:mm} min", Math.Truncate(tempsTotal.TotalHours), tempsTotal)))
                    .SetPaddingBottom(5)
                    .SetPaddingTop(5);

            table.AddCell(cellTotal);
            table.AddCell(cellTemps);
        }

        /// <summary>
        /// Three empty cells make one blank row, used to separate a group's rows from its total.
        /// </summary>
        private void CrearLiniaEspai(Table table)
        {
            Cell cell = new Cell(1, 1)
                   .SetTextAlignment(TextAlignment.CENTER)
                    .Add(new Paragraph(""));

            Cell cell2 = new Cell(1, 1)
                   .SetTextAlignment(TextAlignment.CENTER)
                    .Add(new Paragraph(""));

            Cell cell3 = new Cell(1, 1)
                   .SetTextAlignment(TextAlignment.CENTER)
                    .Add(new Paragraph(""));

            table.AddCell(cell);
            table.AddCell(cell2);
            table.AddCell(cell3);
        }

        /// <summary>
        /// Each text is looked up by key for the current UI culture and replaces the corresponding
        /// default field used by CrearPDF's alerts.
        /// </summary>
        public async Task TraduirForm()
        {
            tLlistatGenerat = await traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "LlistatGenerat");
            tSenseRegistres = await traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "LlistatSenseRegistres");
            tRutaNoExistent = await traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "LlistatRutaNoExistent");
            tEspecificarRuta = await traduccions.GetTraduccioAsync(Thread.CurrentThread.CurrentUICulture.Name, "LlistatEspecificarRuta");
        }
    }
}
