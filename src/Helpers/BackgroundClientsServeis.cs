/*
 * Keeps one group's contacts, projects and descriptions in step between the local store and the
 * online store, with a first pass at start and then one pass an hour. StartBackgroundWorkerCP
 * starts a BackgroundWorker whose DoWork handler repeats SyncClientsProjectesLocals until
 * cancellation is requested. Each pass reads both sides for the user's group, then, for each kind
 * of record, copies into local what exists only online and sends online what exists only locally.
 * Records are matched by name or description text; nothing is updated or deleted. A failing pass
 * shows an alert and is logged, and the loop goes on.
 */
using EvdaLio.DbSet;
using EvdaLio.LocalMethods;
using EvdaLio.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using static EvdaLio.frmAlert;

namespace EvdaLio.Helpers
{
    public class BackgroundClientsServeis
    {
        private BackgroundWorker bgWorker = new BackgroundWorker();
        private ContactesDbLocal contactesDbLocal = new ContactesDbLocal();
        private ProjectesDbLocal projectesDbLocal = new ProjectesDbLocal();
        private DescripcionsDbLocal descripcionsDbLocal = new DescripcionsDbLocal();
        private ContactesDbSet contactesDbOnline = new ContactesDbSet();
        private ProjectesDbSet projectesDbOnline = new ProjectesDbSet();
        private DescripcionsDbSet descripcionsDbOnline = new DescripcionsDbSet();
        private ControlarLogs dbLog = new ControlarLogs();

        /// <summary>
        /// Set only by StartBackgroundWorkerCP and read at the start of every pass, so a running
        /// loop keeps using the value from the latest start call.
        /// </summary>
        private bool Conn = true;

        // The pass loop awaits, so the worker is idle while it runs; this marks it as running.
        private bool bucleEnMarxa = false;

        /// <summary>
        /// Its GrupId selects which group's records every read and comparison covers.
        /// </summary>
        private Usuari _usu = new Usuari();

        public BackgroundClientsServeis(Usuari usu)
        {
            _usu = usu;
        }

        /// <summary>
        /// Being async void, callers cannot await it: the alert is shown while the caller carries
        /// on.
        /// </summary>
        public async void Alert(string missatge, tipusNoti tipus, int tempsAlerta = 2000)
        {
            frmAlert frm = new frmAlert();
            await frm.setAlert(tipus, missatge, tempsAlerta);
        }

        /// <summary>
        /// A call while the loop is running only updates Conn: calling with false makes later
        /// passes skip their work without stopping the loop. Removing the handler before adding it
        /// keeps a single subscription when the worker is started again after a stop.
        /// </summary>
        public async void StartBackgroundWorkerCP(bool _Conn)
        {
            bgWorker.WorkerSupportsCancellation = true;
            Conn = _Conn;

            if (Conn && !bucleEnMarxa)
            {
                bucleEnMarxa = true;
                bgWorker.DoWork -= BackgroundWorkerOnDoWork;
                bgWorker.DoWork += BackgroundWorkerOnDoWork;
                bgWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Only requests cancellation. The loop checks it after the current delay ends, so stopping
        /// can take up to an hour. bucleEnMarxa stays true until then, so a start in between is
        /// ignored.
        /// </summary>
        public void StopBackgroundWorker()
        {
            bgWorker.WorkerSupportsCancellation = true;
            bgWorker.CancelAsync();
        }

        public async Task SyncClientsProjectesLocals()
        {
            try
            {
                bgWorker.WorkerSupportsCancellation = true;

                if (Conn)
                {
                    // All six lists are read before any merge, so each merge compares these
                    // snapshots and not the stores as the inserts change them.
                    List<Contacte> contactesLocal = await contactesDbLocal.GetContactesLocal(_usu.GrupId, "", "1", "1");
                    List<Projecte> projectesLocal = await projectesDbLocal.GetProjectesLocal(_usu.GrupId, "", "1", "1");
                    List<RegDescripcions> descripcionsLocal = await descripcionsDbLocal.GetDescripcionsLocal(_usu.GrupId,"1", "1");

                    List<Contacte> contactesOnline = await contactesDbOnline.GetContactes(_usu.GrupId, "1");
                    List<Projecte> projectesOnline = await projectesDbOnline.GetProjectes(_usu.GrupId, "1");
                    List<RegDescripcions> descripcionsOnline = await descripcionsDbOnline.GetDescripcions(_usu.GrupId, "1");

                    // The merges run in this order. An exception in one goes to the catch below,
                    // which skips the remaining merges for this pass.
                    await SincroMergeContactes(contactesLocal, contactesOnline);
                    await SincroMergeProjectes(projectesLocal, projectesOnline);
                    await SincroMergeDescripcions(descripcionsLocal, descripcionsOnline);
                }
            }
            catch (Exception ex)
            {
                // The alert is not awaited; the log write is.
                Alert("Error! Sync (P/C)", tipusNoti.Error, 4000);
                await dbLog.Log("Error al sincronitzar Projectes i Clients! " + ex.Message, "", "", "");
            }
        }

        private async void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            while (!bgWorker.CancellationPending)
            {
                await SyncClientsProjectesLocals();

                // 3600000 ms = 60 × 60 × 1000, one hour between passes. The wait holds no pool
                // thread: under Mono the HTTP replies of the rest of the program need those threads.
                await Task.Delay(3600000);
            }
            // Reached only once cancellation has been seen; clearing the flag lets a later start
            // run the loop again.
            bucleEnMarxa = false;
        }

        /// <summary>
        /// Does nothing unless both lists are present. Matching uses Nom alone. For example, with
        /// local {A, B} and online {B, C}, C is inserted locally, A is sent online, and B is left
        /// alone even if its other fields differ.
        /// </summary>
        private async Task SincroMergeContactes(List<Contacte> contactesLocal, List<Contacte> contactesNuvol)
        {
            if (contactesLocal != null && contactesNuvol != null)
            {
                foreach (var cNuvol in contactesNuvol)
                {
                    if (!contactesLocal.Any(x => (x.Nom == cNuvol.Nom)))
                        await contactesDbLocal.InserirContacte(cNuvol.Nom, (int)cNuvol.GrupId, cNuvol.Alias, cNuvol.idClient);
                }

                foreach (var cLocal in contactesLocal)
                {
                    if (!contactesNuvol.Any(x => (x.Nom == cLocal.Nom)))
                    {
                        Contacte c = new Contacte();
                        c.Nom = cLocal.Nom;
                        c.GrupId = cLocal.GrupId;
                        c.idClient = cLocal.idClient;
                        c.Alias = cLocal.Alias;
                        c.Direccio = cLocal.Direccio;
                        c.NIF = cLocal.NIF;
                        // Email is sent empty rather than copied from the local record.
                        c.Email = "";
                        c.OrigenDades = cLocal.OrigenDades;

                        await contactesDbOnline.InserirContacte(c);
                    }
                }
            }
        }

        /// <summary>
        /// Downloading checks only Descripcio, but uploading also checks idProjecte.
        /// </summary>
        private async Task SincroMergeProjectes(List<Projecte> projectesLocal, List<Projecte> projectesNuvol)
        {
            if (projectesNuvol != null && projectesLocal != null)
            {
                foreach (var pNuvol in projectesNuvol)
                {
                    if (!projectesLocal.Any(x => x.Descripcio == pNuvol.Descripcio))
                        await projectesDbLocal.InserirProjecte(pNuvol.Descripcio, pNuvol.idClient, pNuvol.NomClient, (int)pNuvol.GrupId, pNuvol.idProjecte);
                }

                foreach (var pLocal in projectesLocal)
                {
                    // For example, a local project whose idProjecte already exists online under
                    // another description is not sent. An online project with a new description is
                    // still inserted locally even if its id is already present there.
                    if (!projectesNuvol.Any(x => x.Descripcio == pLocal.Descripcio) && !projectesNuvol.Any(y => y.idProjecte == pLocal.idProjecte))
                    {
                        Projecte p = new Projecte();
                        p.Descripcio = pLocal.Descripcio;
                        p.GrupId = pLocal.GrupId;
                        p.idProjecte = pLocal.idProjecte;
                        p.idClient = pLocal.idClient;
                        p.NomClient = pLocal.NomClient;
                        p.OrigenDades = pLocal.OrigenDades;

                        await projectesDbOnline.InserirProjecte(p);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same rules as projects, with DescripcioId used as the id, so an upload needs
        /// both the text and the id to be missing online.
        /// </summary>
        private async Task SincroMergeDescripcions(List<RegDescripcions> descripcionsLocal,List<RegDescripcions> descripcionsNuvol )
        {
            if (descripcionsNuvol != null && descripcionsLocal != null)
            {
                foreach (var dNuvol in descripcionsNuvol)
                {
                    if (!descripcionsLocal.Any(x => x.Descripcio == dNuvol.Descripcio))
                        await descripcionsDbLocal.InserirDescripcioLocal(dNuvol.GrupId, dNuvol.Descripcio, dNuvol.DescripcioId);
                }

                foreach (var dLocal in descripcionsLocal)
                {
                    if (!descripcionsNuvol.Any(x => x.Descripcio == dLocal.Descripcio) && !descripcionsNuvol.Any(y => y.DescripcioId == dLocal.DescripcioId))
                    {
                        RegDescripcions d = new RegDescripcions();
                        d.Descripcio = dLocal.Descripcio;
                        d.GrupId = dLocal.GrupId;
                        d.DescripcioId = dLocal.DescripcioId;
                        d.OrigenDades = dLocal.OrigenDades;
                        // Actiu is copied on upload, but the local insert above receives no Actiu
                        // value.
                        d.Actiu = dLocal.Actiu;

                        await descripcionsDbOnline.InserirDescripcio(d);
                    }
                }
            }
        }

    }
}
