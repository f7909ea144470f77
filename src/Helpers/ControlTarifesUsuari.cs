namespace EvdaLio.Helpers
{
    /// <summary>
    /// The user's plan; frmGrupsTreball holds one and asks nothing of it.
    /// </summary>
    public class ControlTarifesUsuari
    {
    }
}
