using Microsoft.Exchange.WebServices.Data;

namespace ExchangeSync.Common.Extensions
{
    public static class ExchangeServiceExtensions
    {
        /// <summary>
        /// Eine einfache Anfrage an den Server; Fehler (Anmeldung, Erreichbarkeit) werden als
        /// Ausnahme an den Aufrufer weitergegeben.
        /// </summary>
        public static void TestExchangeService(this ExchangeService service)
        {
            service.FindFolders(WellKnownFolderName.MsgFolderRoot, new FolderView(1));
        }
    }
}
