/*
 * Plain data for one log entry: action, user id and name, table name, record id and name, and
 * error description.
 */
using System.Security;
using CtrlClicAPI_Test.DbContext;

namespace EvdaLio.Models
{
    public class Log {
        public string accio { get; set; }
        public int idUsuari { get; set; }
        public string nomUsuari { get; set; }
        public string nom_taula { get; set; }
        public int idRegistre { get; set; }
        public string nomRegistre { get; set; }
        public string descripcio_error { get; set; }
    }
}
