/*
 * Registers itself as an application-wide message filter when built, and for every key-down or
 * system key-down message stamps the shared last-input time in TempsInactivitat and raises
 * KeyBoardKeyPressed.
 */
using System;
using System.Windows.Forms;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Raises KeyBoardKeyPressed for each key pressed in the program's windows.
    /// </summary>
    public class KeyboardInput : IMessageFilter
    {
        /// <summary>
        /// Win32 message ids for a key press and a key press with Alt or F10.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        public event EventHandler KeyBoardKeyPressed;

        public KeyboardInput()
        {
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
            {
                TempsInactivitat.darreraEntrada = DateTime.Now;
                KeyBoardKeyPressed?.Invoke(this, EventArgs.Empty);
            }
            // Returning false lets the key reach its control as usual.
            return false;
        }
    }
}
