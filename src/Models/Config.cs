/*
 * Holds a name, a value and a description, all as strings.
 */
namespace EvdaLio.Models
{
    public class Config
    {
        public string Valor { get; set; }
        public string Nom { get; set; }
        public string Descripcio { get; set; }
    }
}
