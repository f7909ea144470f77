/*
 * Declares status and error codes, each carrying DescriptionAttribute text that can be read
 * through reflection to build readable messages. The codes fall into groups: 1 and 10 have success
 * texts, 100 to 110 concern registration, authorization and password recovery, 200 concerns
 * database access, and 90100 to 90103 concern generic and row-level errors. Descripcions declares
 * the same members and numeric values.
 */
using System.ComponentModel;

namespace EvdaLio.Helpers
{
    /// <summary>
    /// Enum amb les propietats Descriptions que possteriorment es posaran als missatges d'errors per un ser mes entenedor
    /// lusuari
    /// </summary>
    public enum Descripciones
    {
        [Description("Registrado correctamente")]
        Registrat = 1,
        [Description("Logueado correctamente")]
        Login = 10,

        [Description("Error al registrar el usuario")]
        NoRegistrat = 100,
        [Description("No autoritzado")]
        NoAutoritzat = 101,
        [Description("Error al intentar recuperar la contraseña")]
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
