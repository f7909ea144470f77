using System;
using System.Net;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Reports the status of a refused API call.
    /// </summary>
    public class CheckErrors
    {
        public void CustomResponseErrors(HttpStatusCode statusCode)
        {
            string motiu = statusCode == HttpStatusCode.Unauthorized ? "No autoritzat" : "Error";
            Console.Error.WriteLine("API: " + (int)statusCode + " " + motiu);
        }
    }
}
