using Microsoft.Exchange.WebServices.Data;

namespace ExchangeSync.BL
{
    /// <summary>
    /// Ein Synchronisationsordner: Id (Exchange-Ordner oder die gespeicherte Outlook-EntryID),
    /// Anzeigename, ob er erreicht wurde, ob er der Ordner des letzten Laufs ist, und die
    /// Outlook-Verknüpfung der Ordnerauswahl.
    /// </summary>
    public class Entrys
    {
        public FolderId id = null;
        public string name = string.Empty;
        public bool valid = false;
        public bool sameLast = false;
        public string olLinkID = string.Empty;
    }

    /// <summary>
    /// Ordnerauswahl des Kontos im Administrationsprogramm: Outlook-EntryID und Anzeigename.
    /// </summary>
    public class TExchangeFolder
    {
        public string entryID = string.Empty;
        public string folderName = string.Empty;
    }
}
