namespace EvdaLio.Helpers
{
    /// <summary>
    /// Kinds of group, as Grups.TipusGrup holds them: a user's own group, or a work group shared
    /// with others.
    /// </summary>
    public enum GrupsEnum
    {
        GrupPersonal = 1,
        GrupTreball = 2
    }
}
