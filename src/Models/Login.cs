/*
 * Carries email, password and origin together with two token strings and a message, all as
 * strings.
 */
namespace EvdaLio.Models
{
    public class Login
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string Origen { get; set; }
        public string Token { get; set; }
        public string TokenWeb { get; set; }
        public string Message { get; set; }
    }
}
