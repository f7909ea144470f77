/*
 * Runs the two-way sync of the current user's entries, in three upload steps (new, changed,
 * removed) followed by one download and merge, and repeats it every five minutes on a
 * BackgroundWorker. Each step calls the local store first to pick the rows, then the server, and
 * only marks rows locally when the server answered with a non-null list. The stored sync date
 * moves forward only after a download has been merged. When a pass finishes, the worker asks the
 * main form to refresh on its UI thread.
 */
using EvdaLio.DbSet;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using EvdaLio.PreLogin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Keeps the current user's entries in step with the server: new, changed and removed local
    /// entries go up, the server's entries since the last sync come down and are merged. Offline,
    /// everything stays local until the next pass.
    /// </summary>
    public class BackgroundSync
    {
        private BackgroundWorker bgWorker = new BackgroundWorker();
        private CheckDatabase dbLocal = new CheckDatabase();
        private RegistresDbLocal registresDbLocal = new RegistresDbLocal();
        private RegistresDbSet registresDbOnline = new RegistresDbSet();
        private ControlarLogs dbLog = new ControlarLogs();
        /// <summary>
        /// Set by StartBackgroundWorker; read from the worker thread after each pass.
        /// </summary>
        private frmEvdaLio _frmPrincipal;

        /// <summary>
        /// forcarSync is passed to the update and remove selections and to the merge, and makes the
        /// download start from the fixed early date instead of the stored DataSync.
        /// </summary>
        public async Task DownloadUploadSync(bool forcarSync = false)
        {
            try
            {
                Usuari usu = dbLocal.GetUsuariLocal();
                // With no local user or an empty token the pass stops before any call, and the
                // local rows wait for the next pass.
                if (usu == null || dbLocal.CheckToken() == "")
                {
                    return;
                }
                int usuariId = (int)usu.Codi;
                int grupId = (int)usu.GrupId;

                List<RegistreOriginal> nous = registresDbLocal.GetRegistresToInsertUpload(usuariId, grupId);
                if (nous != null)
                {
                    List<Registres> inserits = await registresDbOnline.InsertRegistres(nous);
                    if (inserits != null)
                    {
                        // Only the rows the server returned are marked with UpdateDataTraspas; a
                        // null reply leaves every local row as it was.
                        registresDbLocal.UpdateDataTraspas(inserits);
                    }
                }

                List<RegistreOriginal> modificats = registresDbLocal.GetRegistresToUpdateUpload(usuariId, grupId, forcarSync);
                if (modificats != null)
                {
                    List<Registres> actualitzats = await registresDbOnline.UpdateRegistres(modificats);
                    if (actualitzats != null)
                    {
                        // The Codi of each row the server gave back is what gets marked, the same
                        // kind of id list the removal step marks.
                        registresDbLocal.UpdateRegistresModificats(actualitzats.Select(r => (int)r.Codi).ToList());
                    }
                }

                List<RegistreOriginal> esborrats = registresDbLocal.GetRegistresToRemove(usuariId, grupId, forcarSync);
                if (esborrats != null)
                {
                    List<int> treits = await registresDbOnline.RemoveRegistres(esborrats);
                    if (treits != null)
                    {
                        registresDbLocal.UpdateRegistresModificats(treits);
                    }
                }

                // The forced sync asks for everything again, as the first sync after login does.
                string dataSync = forcarSync || !usu.DataSync.HasValue ? "2000-01-01 10:00:00" : usu.DataSync.Value.ToString("yyyy-MM-dd HH:mm:ss");
                // The new sync time is taken before the download starts, so the next pass asks
                // again from this moment rather than from when the download ended.
                string novaDataSync = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // At most 10000 entries changed since dataSync; with no stored DataSync the early
                // date asks for all of them.
                List<Registres> online = await registresDbOnline.GetRegistres(usuariId, dataSync, 10000, grupId);
                if (online != null)
                {
                    // The local side of the merge is the user's entries of the last 182 days.
                    List<Registres> offline = await registresDbLocal.GetRegistres(usuariId, 182, grupId);
                    await registresDbLocal.MergeRegistresSync(online, offline, forcarSync);
                    // Reached only when GetRegistres returned a list, so after a failed download
                    // the same range is asked for again next pass.
                    dbLocal.UpdateDataSync(novaDataSync);

                    // An entry older than the local window comes down again: the older copy goes.
                    List<RegistreOriginal> duplicats = registresDbLocal.GetRegistresDuplicats(usuariId, grupId);
                    if (duplicats != null)
                    {
                        // Only duplicates with a nonzero CodiServidor are deleted here.
                        foreach (RegistreOriginal duplicat in duplicats.Where(d => d.CodiServidor != 0))
                        {
                            registresDbLocal.DeleteRegistre((int)duplicat.Codi);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends this pass and is only logged, so the worker loop carries on
                // to the next one.
                await dbLog.Log("Error al sincronitzar els registres! " + ex.Message, "", "", "");
            }
        }

        /// <summary>
        /// With no connection, or while a pass loop already runs, only the form is stored.
        /// </summary>
        public async Task StartBackgroundWorker(bool _Conn, frmEvdaLio frmPrincipal)
        {
            _frmPrincipal = frmPrincipal;
            bgWorker.WorkerSupportsCancellation = true;

            if (_Conn && !bgWorker.IsBusy)
            {
                // Removing before adding keeps exactly one DoWork handler when the worker is
                // started again.
                bgWorker.DoWork -= BackgroundWorkerOnDoWork;
                bgWorker.DoWork += BackgroundWorkerOnDoWork;
                bgWorker.RunWorkerAsync();
            }
        }

        public void StopBackgroundWorker()
        {
            bgWorker.WorkerSupportsCancellation = true;
            // CancelAsync only sets CancellationPending; the loop checks it after its pause.
            bgWorker.CancelAsync();
        }

        private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            // Five minutes between passes; a stop request takes effect after the current pause.
            while (!bgWorker.CancellationPending)
            {
                // 300000 ms is five minutes, so the first pass runs only after the first pause.
                System.Threading.Thread.Sleep(300000);
                if (bgWorker.CancellationPending)
                {
                    break;
                }
                // Wait blocks this worker thread until the pass ends, so two passes never overlap.
                DownloadUploadSync().Wait();
                if (_frmPrincipal != null && _frmPrincipal.IsHandleCreated)
                {
                    // BeginInvoke moves the refresh to the form's UI thread, and needs the window
                    // handle that is checked first.
                    _frmPrincipal.BeginInvoke(new Action(async () => await _frmPrincipal.RefrescarMain()));
                }
            }
        }
    }
}
