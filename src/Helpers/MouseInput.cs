/*
 * Registers itself as an application-wide message filter when built, and for every mouse-move
 * message stamps the shared last-input time in TempsInactivitat and raises MouseMoved.
 */
using System;
using System.Windows.Forms;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Raises MouseMoved for each mouse move over the program's windows.
    /// </summary>
    public class MouseInput : IMessageFilter
    {
        /// <summary>
        /// Win32 message id of a mouse move.
        /// </summary>
        private const int WM_MOUSEMOVE = 0x0200;

        public event EventHandler MouseMoved;

        public MouseInput()
        {
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_MOUSEMOVE)
            {
                TempsInactivitat.darreraEntrada = DateTime.Now;
                MouseMoved?.Invoke(this, EventArgs.Empty);
            }
            // Returning false lets the move reach its control as usual.
            return false;
        }
    }
}
