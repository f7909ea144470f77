using Dapper.Contrib.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EvdaLio.Models
{
    [System.ComponentModel.DataAnnotations.Schema.Table("prjRegistres")]
    public class RegistreOriginal
    {
        /// <summary>
        /// Codi del registre
        /// </summary>
        [Dapper.Contrib.Extensions.Key]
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
        /// Dies total
        /// </summary>
        public long DiesTotal { get; set; }

        public long Incidencia { get; set; }
        /// <summary>
        /// Codi original del servidor
        /// </summary>
        [Computed]
        public long CodiServidor { get; set; }
        /// <summary>
        /// Data en que es va traspassar des del dispositiu
        /// </summary>
        public DateTime? DataTraspassat { get; set; }
        /// <summary>
        /// Origen de les dades
        /// </summary>
        public string DispositiuOrigen { get; set; }
        /// <summary>
        /// Marca si el registre s'ha modificat un recull anterior
        /// </summary>
        public bool Modificat { get; set; }
        /// <summary>
        /// Actiu
        /// </summary>
        public bool Actiu { get; set; }

    }
}
