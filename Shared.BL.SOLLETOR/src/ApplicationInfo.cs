using System.Drawing;

namespace Shared.BL.SOLLETOR
{
    /// <summary>
    /// Angaben zur laufenden Anwendung (GlobalVar.AppInfo), vom Programmstart zu setzen.
    /// </summary>
    public struct ApplicationInfo
    {
        public string ProduktName;
        /// <summary>wird als PrgVersion in der Tabelle der aktiven Benutzer gespeichert</summary>
        public int ProduktID;
        public string Title;
        public string HelpFile;
        public Icon AppIcon;
        /// <summary>Programmverzeichnis (ohne abschließenden Backslash)</summary>
        public string ExePath;
    }

    /// <summary>
    /// Registry-Einstellungen der Anwendung (GlobalVar.RegInfo); derzeit ohne Werte.
    /// </summary>
    public struct RegistryValues
    {
    }
}
