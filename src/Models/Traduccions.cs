namespace EvdaLio.Models
{
    public class Traduccions
    {
       /// <summary>
       /// Empty constructor; the translated texts live in TraduccioDetall.
       /// </summary>
       public Traduccions()
        {

        }
    }

    /// <summary>
    /// Holds the interface texts for one language, one string property per message.
    /// </summary>
    public class TraduccioDetall
    {
        /// <summary>
        /// Descripció d'afegir descripció
        /// </summary>
        public string AfegirDescripcio { get; set; }
        /// <summary> /// Descripció d'editar descripció
        /// </summary>
        public string EditarDescripcio { get; set; }
        /// <summary> /// Descripció de clients
        /// </summary>
        public string Clients { get; set; }
        /// <summary> /// Descripció de projectes
        /// </summary>
        public string Projectes { get; set; }
        /// <summary> /// Descripció de Crear client
        /// </summary>
        public string CrearClient { get; set; }
        /// <summary> /// Descripció de Crear projecte
        /// </summary>
        public string CrearProjecte { get; set; }
        /// <summary>
        /// Status messages shown after record and project actions.
        /// </summary>
        public string DataActualitzada { get; set; }
        /// <summary>
        /// Every message is a plain string with no fallback, so a property left unset stays null.
        /// </summary>
        public string ProjecteDescartat { get; set; }
        public string ProjecteEliminat { get; set; }
        public string OmplirNom { get; set; }
        public string ClientEliminat { get; set; }
        public string RegistreEliminat { get; set; }
        public string RegistreActivat { get; set; }
        public string ActualitzarDescripcions { get; set; }
        /// <summary>
        /// Shown for entries that are not yet synchronised with the server.
        /// </summary>
        public string NoSincronitzat { get; set; }
        public string EditarRegistre { get; set; }
        public string RegistreUtilitzant { get; set; }
        /// <summary>
        /// Shown for entries that are already synchronised.
        /// </summary>
        public string RegistreSincronitzat { get; set; }
    }
}
