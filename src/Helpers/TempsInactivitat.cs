using System;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Time of the user's latest key press or mouse move inside the program, as KeyboardInput and
    /// MouseInput see it.
    /// </summary>
    public class TempsInactivitat
    {
        internal static DateTime darreraEntrada = DateTime.Now;

        public DateTime GetLastInputTime()
        {
            return darreraEntrada;
        }
    }
}
