/*
 * Token pair, date, user id, email and last activity time; ConfigDbLocal uses only
 * UltimaDataActivitat.
 */
using System;

namespace EvdaLio.Models
{
    public class Tokens
    {
        public string Token{ get;set; }
        public string TokenWeb { get; set; }
        public DateTime Data { get; set; }
        public long UsuariId { get; set; }
        public string Email { get; set; }
        public DateTime UltimaDataActivitat { get; set; }
    }
}
