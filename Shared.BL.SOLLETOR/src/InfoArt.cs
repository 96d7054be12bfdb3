namespace Shared.BL.SOLLETOR
{
    /// <summary>
    /// Art einer internen Nachricht (Spalte InfoArt der Nachrichten); 0 ist die einfache Nachricht.
    /// </summary>
    public enum InfoArt
    {
        SyncError = 1
    }
}
