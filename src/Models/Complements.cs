namespace CtrlClicAPI_Test.DbContext
{
    /// <summary>
    /// Base that the API gives its language entries; the client uses none of its members.
    /// </summary>
    public class Complements
    {
    }
}
