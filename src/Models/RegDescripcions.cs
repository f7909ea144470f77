/*
 * Description entry per group, keyed by Codi through the Key attribute, with Actiu held as a long
 * rather than a bool.
 */
using System.ComponentModel.DataAnnotations;

namespace EvdaLio.Models
{
    public class RegDescripcions
    {
        [Key]
        public long Codi { get; set; }
        public long GrupId { get; set; }
        public string DescripcioId { get; set; }
        public string Descripcio { get; set; }
        public string OrigenDades { get; set; }
        public long Actiu { get; set; }
    }
}
