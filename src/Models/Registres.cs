using System;
using System.ComponentModel.DataAnnotations;

namespace EvdaLio.Models
{
    /// <summary>
    /// Time-entry model used for display. Besides the stored columns it carries joined names and
    /// totals, such as NomProjecte and TotalDia.
    /// </summary>
    public class Registres
    {
        /// <summary>
        /// Codi del registre
        /// </summary>
        [Key]
        public long Codi { get; set; }
        /// <summary>
        /// Codi de l'empresa
        /// </summary>
        public long GrupId { get; set; }
        /// <summary>
        /// Codi del usuari
        /// </summary>
        public long UsuariId { get; set; }
        /// <summary>
        /// Descripció
        /// </summary>
        public string Descripcio { get; set; }
        /// <summary>
        /// Codi del projecte
        /// </summary>
        public string ProjecteId { get; set; }
        /// <summary>
        /// Codi del contacte
        /// </summary>
        public string ContacteId { get; set; }

        /// <summary>
        /// Filled from the project, not stored on the entry itself.
        /// </summary>
        public string NomProjecte { get; set; }

        /// <summary>
        /// Filled from the contact, not stored on the entry itself.
        /// </summary>
        public string NomContacte { get; set; }
        /// <summary>
        /// Data inicial
        /// </summary>
        public DateTime? DataInici { get; set; }
        /// <summary>
        /// Data Final
        /// </summary>
        public DateTime? DataFinal { get; set; }
        /// <summary>
        /// Data inici real
        /// </summary>
        public DateTime? DataIniciReal { get; set; }
        /// <summary>
        /// Data Final real
        /// </summary>
        public DateTime? DataFinalReal { get; set; }
        /// <summary>
        /// Temps total
        /// </summary>
        public string TempsTotal { get; set; }
        /// <summary>
        /// Total for a single task, kept as text, for example "01:30".
        /// </summary>
        public string TotalTasca { get; set; }
        /// <summary>
        /// Dies total
        /// </summary>
        public long DiesTotal { get; set; }
        /// <summary>
        /// Total for the day and the day it covers, both held as strings for grouping.
        /// </summary>
        public string TotalDia { get; set; }
        public string DataDia { get; set; }
        /// <summary>
        /// Number of entries inside a group when rows are aggregated.
        /// </summary>
        public long TotalRegistres { get; set; }
        public long Incidencia { get; set; }
        /// <summary>
        /// A long here, where RegistreOriginal uses bool. Values read into it are 0 or non-zero.
        /// </summary>
        public long Modificat { get; set; }
        
        /// <summary>
        /// Unlike RegistreOriginal, not marked Computed, so it is an ordinary property.
        /// </summary>
        public long CodiServidor { get; set; }
        
        public DateTime? DataTraspassat { get; set; }

        /// <summary>
        /// Date the entry was sent to an external system, kept apart from DataTraspassat.
        /// </summary>
        public DateTime? DataTraspassatExtern { get; set; }
        /// <summary>
        /// Actiu
        /// </summary>
        public bool Actiu { get; set; }

    }
}
