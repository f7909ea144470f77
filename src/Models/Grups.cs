using System.ComponentModel.DataAnnotations;

namespace EvdaLio.Models
{
    /// <summary>
    /// Group a user belongs to. TaulaRegistres holds a table name, so time entries for different
    /// groups can live in different tables.
    /// </summary>
    public class Grups
    {
        /// <summary>
        /// Codi del grup
        /// </summary>
        [Key]
        public int Codi { get; set; }
        /// <summary>
        /// Id del usuari al que pertany
        /// </summary>
        public int UsuariId { get; set; }
        /// <summary>
        /// NIF de l'empresa
        /// </summary>
        public string NIF { get; set; }
        /// <summary>
        /// Nom del grup
        /// </summary>
        public string Nom { get; set; }
        /// <summary>
        /// Descripció del grup
        /// </summary>
        public string Descripcio { get; set; }
        /// <summary>
        /// Nom de la taula en que guarda els registres de temps
        /// </summary>
        public string TaulaRegistres { get; set; }
        /// <summary>
        /// Actiu
        /// </summary>
        public bool Actiu { get; set; }

        /// <summary>
        /// Kept as a plain int; nothing in this class limits which values are allowed.
        /// </summary>
        public int TipusGrup { get; set; }
    }
}
