using System.Data.SQLite;
using EvdaLio.DbSet;
using EvdaLio.Models;
using System.Data.Common;
namespace EvdaLio.Helpers
{
    /// <summary>
    /// Severity levels for logged errors; Undefined (0) is the default value of the enum.
    /// </summary>
    public enum Severity
    {
        Undefined = 0,      //Tipo de error por defecto
        Critical = 1,       //Tipo de error critico          
        Error = 2,          //Tipo de error exception para devolvería clase exception
        Information = 3, //Informació general normalment dels que valida el usuaris
        Warning = 4,        //Advertència a revisar si es necesari
        SqlException = 5,   //Errors de la BD

    }
}
