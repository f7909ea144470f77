using System.Globalization;
using System.Threading;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Sets the culture that the forms' resources and the translations are read in.
    /// </summary>
    public class CanviarIdioma
    {
        public void ChangeLanguage(string culture)
        {
            CultureInfo cultura = new CultureInfo(string.IsNullOrEmpty(culture) ? "ca-ES" : culture);
            Thread.CurrentThread.CurrentUICulture = cultura;
            Thread.CurrentThread.CurrentCulture = cultura;
        }
    }
}
