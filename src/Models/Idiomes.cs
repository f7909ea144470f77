/*
 * Data holder with an integer Codi and two strings, Nom and NomOriginal, extending Complements.
 */
using CtrlClicAPI_Test.DbContext;

namespace EvdaLio.Models
{
    public class Idiomes:Complements
    {
        public int Codi { get; set; }
        public string Nom { get; set; }
        public string NomOriginal { get; set; }
    }
}
