/*
 * Starts the Windows Forms application: it ends itself if another process named "EvdaLio" already
 * runs in the same session, then shows the main form or the sign-in form depending on the
 * pre-login check.
 */
using EvdaLio.PreLogin;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace EvdaLio
{
    static class Program
    {
        /// <summary>
        /// Main application's entry point.
        /// </summary>
        [STAThread]
        [HandleProcessCorruptedStateExceptions]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Process[] ProcesosObtenidos = Process.GetProcesses();
            int SessioID = Process.GetCurrentProcess().SessionId;
            // Only processes in this session count, so copies run by other signed-in users don't
            // block this one.
            Process[] Procesos = ProcesosObtenidos.Where(p => p.SessionId == SessioID).ToArray();
            int instanciesControlador = 0;
            foreach (Process oProceso in Procesos)
            {
                if (oProceso.ProcessName == "EvdaLio")
                {
                    instanciesControlador++;
                }
            }
            // The count includes this process, so more than one means another copy is running.
            if (instanciesControlador > 1)
            {
                Process.GetCurrentProcess().Kill();
            }

            PreLoginApp preLoginApp = new PreLoginApp();

            if (preLoginApp.ComprovarUsuari()) {
                frmEvdaLio FrmMain = new frmEvdaLio();            
                FrmMain.Show();
                // With no form passed, the message loop keeps running after the main form closes,
                // until Application.Exit is called.
                Application.Run();
            }
            else {
                Application.Run(new frmIniciSessio());
            }
            
        }
    }
}
