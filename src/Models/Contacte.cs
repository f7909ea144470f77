using System.ComponentModel.DataAnnotations;

namespace EvdaLio.Models
{
    /// <summary>
    /// Classe que defineix un Contacte
    /// </summary>
    public class Contacte
    {
        /// <summary>
        /// Codi del Contacte
        /// </summary>
        [Key]
        public long Codi { get; set; }

        /// <summary>
        /// Id del grup al que pertany
        /// </summary>
        public long GrupId { get; set; }
        
        /// <summary>
        /// Id del client
        /// </summary>
        public string idClient { get; set; }

        /// <summary>
        /// Nom del contacte
        /// </summary>
        public string Nom { get; set; }

        /// <summary>
        /// Àlies del contacte
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Adreça del client
        /// </summary>
        public string Direccio { get; set; }

        /// <summary>
        /// Població del client
        /// </summary>
        public string Poblacio { get; set; }

        /// <summary>
        /// Codi Postal del client
        /// </summary>
        public string CodiPostal { get; set; }

        /// <summary>
        /// Comarca del client
        /// </summary>
        public string Comarca { get; set; }

        /// <summary>
        /// Província del client
        /// </summary>

        public string Provincia { get; set; }
        /// <summary>
        /// NIF del client
        /// </summary>
        public string NIF { get; set; }
        /// <summary>
        /// Telèfon del client
        /// </summary>
        public string Telefon { get; set; }

        /// <summary>
        /// Correu electrònic del client
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// Indica si el client està bloquejat
        /// </summary>
        
        public string Bloquejat { get; set; }
        /// <summary>
        /// Origen de les dades
        /// </summary>

        public string OrigenDades { get; set; }
        /// <summary>
        /// Extra free-text columns with no fixed meaning in this class; every value is stored as a
        /// string.
        /// </summary>
        public string CampExtra1 { get; set; }
        public string CampExtra2 { get; set; }
        public string CampExtra3 { get; set; }
        

    }
    
}
