using System.ComponentModel.DataAnnotations;

namespace EvdaLio.Models
{
    /// <summary>
    /// Classe que defineix un Projecte
    /// </summary>
    public class Projecte
    {
        /// <summary>
        /// Id principal
        /// </summary>
        [Key]
        public long Codi { get; set; }

        /// <summary>
        /// Group the project belongs to. It is a long, the same as Contacte.GrupId.
        /// </summary>
        public long GrupId { get; set; }

        /// <summary>
        /// Id del projecte
        /// </summary>
        public string idProjecte { get; set; }

        /// <summary>
        /// Id del client
        /// </summary>
        public string idClient { get; set; }

        /// <summary>
        /// Nom del projecte
        /// </summary>
        public string NomClient { get; set; }

        /// <summary>
        /// Descripció del projecte
        /// </summary>
        public string Descripcio { get; set; }

        /// <summary>
        /// Estat del projecte
        /// </summary>
        public long idEstatProjecte { get; set; }
        /// <summary>
        /// Numeric project type with no range enforced here.
        /// </summary>
        public long Tipus { get; set; }
        /// <summary>
        /// The responsible user is held as text, not as a numeric id.
        /// </summary>
        public string UsuariResponsable { get; set; }
        /// <summary>
        /// Origen de les dades
        /// </summary>
        public string OrigenDades { get; set; }

    }
}
