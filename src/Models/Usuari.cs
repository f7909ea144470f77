using System;
using System.ComponentModel.DataAnnotations;

namespace EvdaLio.Models
{
    /// <summary>
    /// Classe que defineix un Usuari
    /// </summary>
    public class Usuari
    {
        /// <summary>
        /// Id del usuari
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Codi del usuari
        /// </summary>
        [Key]
        public long Codi { get; set; }

        /// <summary>
        /// Nom del usuari
        /// </summary>
        public string Nom { get; set; }

        /// <summary>
        /// Contrassenya del usuari
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Token usuari
        /// </summary>
        public string TokenWeb { get; set; }

        /// <summary>
        /// Email del usuari
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Data última sincronización
        /// </summary>
        public DateTime? DataSync { get; set; }

        /// <summary>
        /// Id del grup al que pertany el usuari
        /// </summary>
        public long GrupId { get; set; }

        /// <summary>
        /// Nom del grup al que pertany el usuari
        /// </summary>
        public string NomGrup { get; set; }

        /// <summary>
        /// Nom de l'idioma del usuari
        /// </summary>
        public string NomIdioma { get; set; }

        /// <summary>
        /// Boleà que determina si el usuari esta actiu
        /// </summary>
        public bool Actiu { get; set; }

        /// <summary>
        /// Usuari que l'ha creat
        /// </summary>
        public int Created_by { get; set; }
        /// <summary>
        /// Audit fields. The dates are not nullable, so they default to DateTime.MinValue when
        /// unset.
        /// </summary>
        public int Updated_by { get; set; }
        /// <summary>
        /// When the user was created.
        /// </summary>
        public DateTime Created_at { get; set; }
        /// <summary>
        /// When the user was last updated.
        /// </summary>
        public DateTime Updated_at { get; set; }
    }
}
