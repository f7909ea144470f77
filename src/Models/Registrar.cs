/*
 * Registration data where every id is held as a string; EnviarMail starts false unless set.
 */
namespace EvdaLio.Models
{
    public class Registrar
    {
        public string Nom { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string GrupId { get; set; }
        public string IdiomaId { get; set; }
        public string RolId { get; set; }
        public bool EnviarMail { get; set; } = false;
    }
}
