namespace EvdaLio.Models
{
    /// <summary>
    /// A config definition with one value for EvdaLio and one for its origin.
    /// </summary>
    public class ConfigReal
    {
        public string Definicio { get; set; }
        public string ValorEvdaLio { get; set; }
        public string ValorOrigen { get; set; }
        public string GrupId { get; set; }
    }
}
