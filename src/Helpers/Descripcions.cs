using System.ComponentModel;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Enum amb les propietats Descriptions que possteriorment es posaran als missatges d'errors per un ser mes entenedor
    /// lusuari
    /// </summary>
    public enum Descripcions
    {
        /// <summary>
        /// The member names and numbers match Descripciones. Only the text of the first five
        /// entries differs.
        /// </summary>
        [Description("Registrat correctament")]
        Registrat = 1,
        [Description("Loguejat correctament")]
        Login = 10,

        [Description("Error al registrar usuari")]
        NoRegistrat = 100,
        [Description("No autoritzat")]
        NoAutoritzat = 101,
        [Description("Error al intentar recuperar la contrasenya")]
        ResetPassword = 110,

        [Description("Error al accedir a la base de dades local!")]
        NoLocalBD = 200,
        [Description("Error al accedir a la base de dades!")]
        NoOnlineBD = 200,

        [Description("Error")]
        GenericError = 90100,
        [Description("Error al crear")]
        RowCreateFailed = 90101,
        [Description("Clau primària duplicada")]
        RowUQField = 90102,
        [Description("El registre no existeix")]
        RowNotExists = 90103
    }
}
