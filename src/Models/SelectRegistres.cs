/*
 * Flat row shape for listing records with project and contact names, per-task and per-day totals
 * and a record count.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace EvdaLio.Models
{
    public class SelectRegistres
    {
        [Key]
        public long Codi { get; set; }
        public long EmpresaId { get; set; }

        public string Descripcio { get; set; }
        public string ProjecteId { get; set; }
        public string ContacteId { get; set; }
        public string NomProjecte { get; set; }
        public string NomContacte { get; set; }
        /// <summary>
        /// DataInici is held as text, whereas DataFinal and DataTraspassat are nullable DateTime
        /// values.
        /// </summary>
        public string DataInici { get; set; }
        public DateTime? DataFinal { get; set; }
        public string TotalTasca { get; set; }
        public long DiesTotal { get; set; }
        public string TotalDia { get; set; }
        public string DataDia { get; set; }
        public long TotalRegistres { get; set; }
        /// <summary>
        /// Actiu is a long here, not a bool as in Registres.
        /// </summary>
        public long Actiu { get; set; }
        public DateTime? DataTraspassat { get; set; }
    }
}
