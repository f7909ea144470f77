/*
 * Pairs an integer result code with a text description.
 */
namespace EvdaLio.Models
{
    public class ResponseAPI
    {
        public int codi { get; set; }
        
        public string descripcio { get; set; }
    }
}
