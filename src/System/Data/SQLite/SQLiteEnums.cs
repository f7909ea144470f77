/*
 * Declares column data types and foreign-key actions as enums inside the System.Data.SQLite
 * namespace.
 */
namespace System.Data.SQLite
{
    public enum ColType
    {
        Text = 0,
        DateTime = 1,
        Integer = 2,
        Decimal = 3,
        BLOB = 4
    }

    public enum ForeignAction
    {
        Cascade = 0,
        SetNull = 1,
        Restrict = 2,
        NoAction = 3
    }
}
