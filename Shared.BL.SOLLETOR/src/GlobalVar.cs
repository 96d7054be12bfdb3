using System;
using System.Drawing;

using Shared.BL.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;

namespace Shared.BL.SOLLETOR {
    public class GlobalVar {
        public static ApplicationInfo AppInfo;
        public static RegistryValues RegInfo;
        public static LoggedUser LoggedUserInfo;

        /// <summary>
        /// Zeitpunkt des letzten Heartbeats für den Datenbankserver
        /// </summary>
        public static DateTime HeartBeat;

        /// <summary>
        /// True, falls ein Ping der Datenbank fehlgeschlagen ist
        /// </summary>
        public static bool DBConnectionLost = true;

        public struct DisplaySettings {
            public struct Inputs {
                /// <summary>
                /// True = Felder mit invalidem Inhalt RED hinterlegen
                /// </summary>
                public static bool HighlightErrors;
                /// <summary>
                /// True = Feldumrandungen von Eingabefeldern nicht anzeigen, nur anderer Hintergrund
                /// </summary>
                public static bool HideBorders;
            }
        }
    }

    public class GlobalWork {
        [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        public static extern long ShellExecute(Int32 hwnd, string cmd, string file, string param1, string param2, Int32 swmode);

        private static BLSolletorIni racsysIni = null;
        public static TSolletorAppOptions Options = new TSolletorAppOptions();

        static GlobalWork() {
            string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RacSys.ini");
            if (!System.IO.File.Exists(path)) {
                throw new Exception("Keine RACSYS.ini in " + AppDomain.CurrentDomain.BaseDirectory + " gefunden.");
            } else {
                racsysIni = new BLSolletorIni(path);
                BLSolletor.RacSysIni = racsysIni;
                GetServerSetting(Shared.DA.Evviren.DAServerInfo.RacsysServerInfo);
            }
        }

        /// <summary>
        /// Initialisierung der SOLLETOR-Applikation. Dieser Aufruf hat VOR Anmeldeprozess zu erfolgen und nach Konfiguration des RacSys.ini
        /// </summary>
        public static void Init() {
            GetServerSetting(Shared.DA.Evviren.DAServerInfo.SolletorSharedServerInfo);
            GetServerSetting(Shared.DA.Evviren.DAServerInfo.FixDataServerInfo);
            GetServerSetting(Shared.DA.Evviren.DAServerInfo.BeltelioAssistServerInfo);
            GetServerSetting(Shared.DA.Evviren.DAServerInfo.InsoEvvirenServerInfo);
            GetServerSetting(Shared.DA.Evviren.DAServerInfo.WinEvvirenServerInfo);
        }

        ///<summary>
        /// GetStartParam
        /// ermittelt den Wertanteil von Start - Parametern
        /// Tronnzeichen zwischen Key und Value ist bel. werden in IndexOf überprüft.
        /// an übergebene ganze Zeichenkette darf dann nur key gehängt werden.
        ///</summary>
        public static string GetStartParam(string key, string DefaultValue = "") {
            string[] Args = Environment.GetCommandLineArgs();
            string[] aKeyValue = null;
            string result = DefaultValue;

            foreach (string Arg in Args) {
                if (Arg.IndexOf('=')>0) {
                    aKeyValue = Arg.Split('=');
                    if (aKeyValue[0].Equals(key, StringComparison.OrdinalIgnoreCase) || aKeyValue[0].Equals("/" + key, StringComparison.OrdinalIgnoreCase)) {
                        result = aKeyValue[1];
                    }
                } else if (Arg.IndexOf('/') == 0) {
                    if (Arg.Substring(1).Equals(key, StringComparison.OrdinalIgnoreCase)){
                         result = Arg.Substring(1);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Prüft ob ein start parameter vorhanden ist ( immer einfacher String zwischen / und = bel. )
        /// </summary>
        public static bool ExistsStartParam(string key) {
            string[] Args = Environment.GetCommandLineArgs();
            bool result = false;

            foreach (string Arg in Args) {
                if (Arg.Equals(key, StringComparison.OrdinalIgnoreCase) || Arg.Equals("/" + key, StringComparison.OrdinalIgnoreCase)) {
                    return true;
                }
            }
            return result;
        }



        /// <summary>
        /// Ermittlung der Einstellungen aus der RacSys.Ini
        /// Serverinfo soll hier ausgelesen und gesetzt werden
        /// ( FKL1, FKL2, WIN, SQL ) sind mögliche KeyIdentifier
        /// </summary>
        /// <param name="GetServer">Serverinformation die ermittelt werden soll</param>
        public static void GetSettingsByRacSys(Shared.DA.DataFactory.ServerInfo GetServer) {
            EnumIniKeys key;
            string keystring = string.Empty;
            string value = racsysIni.GetValue(EnumIniSections.Database, EnumIniKeys.AppDataBase);

            if (value.Equals("buildin", StringComparison.InvariantCultureIgnoreCase)) {
                GetServer.Server = "localhost";
                if (GetServer.DefaultAlias.Equals("RacSys", StringComparison.InvariantCultureIgnoreCase)) {
                    GetServer.DefaultAlias = "RacSys";
                }
                else {
                    GetServer.DefaultAlias = "appData";
                }
            }
            else {
                // Ermittelung der datenbank-parameter über [Database] Areas
                keystring = string.Format("{0}Alias", GetServer.KeyIdentifier);
                key = (EnumIniKeys)Enum.Parse(typeof(EnumIniKeys), keystring, true);
                value = racsysIni.GetValue(EnumIniSections.Database, key);
                GetServer.DefaultAlias = string.IsNullOrEmpty(value) ? GetServer.DefaultAlias : value;

                keystring = string.Format("{0}Server", GetServer.KeyIdentifier);
                key = (EnumIniKeys)Enum.Parse(typeof(EnumIniKeys), keystring, true);
                value = racsysIni.GetValue(EnumIniSections.Database, key);

                // Falls Datenbankserver bei spezifischer Datenbank nicht gesetzt ist, wird der allgemeine Datenbankserver verwendet
                if (string.IsNullOrEmpty(value)) {
                    value = racsysIni.GetValue(EnumIniSections.Database, EnumIniKeys.Server);
                }

                GetServer.Server = string.IsNullOrEmpty(value) ? GetServer.Server : value;

                // Falls App alternatives Alias verwendet, prüfe, ob spezifisches Alias vorgeschrieben ist
                string appKeyIdentifier = GetServer.KeyIdentifier.ToString().Equals("SolletorApp", StringComparison.InvariantCultureIgnoreCase) ? "App" : GetServer.KeyIdentifier.ToString();
                keystring = string.Format("{0}AltAlias", appKeyIdentifier);
                key = (EnumIniKeys)Enum.Parse(typeof(EnumIniKeys), keystring, true);
                value = racsysIni.GetValue(EnumIniSections.Application, key);
                GetServer.DefaultAlias = string.IsNullOrEmpty(value) ? GetServer.DefaultAlias : value;
            }

            keystring = string.Format("{0}Port", GetServer.KeyIdentifier);
            key = (EnumIniKeys)Enum.Parse(typeof(EnumIniKeys), keystring, true);
            value = racsysIni.GetValue(EnumIniSections.Database, key);

            // Falls Port im datenbankspezifischen Bereich nicht gesetzt ist, wird der Datenbankport verwendet
            if (string.IsNullOrEmpty(value)) {
                value = racsysIni.GetValue(EnumIniSections.Database, EnumIniKeys.Port);
            }
            GetServer.Port = string.IsNullOrEmpty(value) ? GetServer.Port : value;
        }

        /// <summary>
        /// Ermittlung der Einstellungen aus der Registry
        /// noch nicht implementiert
        /// </summary>
        public static void GetSettingsByRegistry(Shared.DA.DataFactory.ServerInfo serverInfo) {
        }

        /// <summary>
        /// Ermittlung der Einstellungen aus Options
        /// </summary>
        public static void GetSettingsByOptions(Shared.DA.DataFactory.ServerInfo serverInfo) {
            serverInfo.DefaultAlias = Options.GetOption(string.Format("{0}Alias", serverInfo.KeyIdentifier), serverInfo.DefaultAlias);
            serverInfo.Port = Options.GetOption(string.Format("{0}Port", serverInfo.KeyIdentifier), serverInfo.Port);
            serverInfo.Server = Options.GetOption(string.Format("{0}Server", serverInfo.KeyIdentifier), serverInfo.Server);
        }

        /// <summary>
        /// Ermittlung der Einstellungen über Startparameter
        /// zb --> SolletorApp.exe /SolletorAppAlias=appData /SolletorAppPort=1417 /SolletorAppServer=localhost
        /// </summary>
        public static void GetSettingsByParams(Shared.DA.DataFactory.ServerInfo serverInfo) {
            serverInfo.DefaultAlias = GetStartParam(string.Format("{0}Alias", serverInfo.KeyIdentifier), serverInfo.DefaultAlias);
            serverInfo.Port = GetStartParam(string.Format("{0}Port", serverInfo.KeyIdentifier), serverInfo.Port);
            serverInfo.Server = GetStartParam(string.Format("{0}Server", serverInfo.KeyIdentifier), serverInfo.Server);
        }

        /// <summary>
        /// Sucht nach den Zugriffsinformationen eines Servers in RacSys.ini und
        /// überschreinbt eventuell vorhandene falsche Information mit Werten aus RacSys.ini
        /// genauso mit Werten aus den StartParamtern
        /// </summary>
        /// <param name="serverInfo">gesucher DatenbankServer</param>
        public static void GetServerSetting(Shared.DA.DataFactory.ServerInfo serverInfo) {
            GetSettingsByRegistry(serverInfo);

            if (!serverInfo.DefaultAlias.Equals("RacSys")) {
                GetSettingsByOptions(serverInfo);
            }

            GetSettingsByRacSys(serverInfo);
            GetSettingsByParams(serverInfo);

            serverInfo.Reset();
        }

        /// <summary>
        /// Wandelt einen Boolean Wert, welcher im StringFormat vorliegt (true|false) in einen
        /// damit korrespondierenden Variablenwert true(true|false) um.
        /// </summary>
        /// <param name="BoolValue">String (true|false)</param>
        /// <returns>Variablenwert true(true|false)</returns>
        public static Boolean GetBoolean(Object BoolValue) {
            return BoolValue==null ? false : BoolValue.ToString().ToLower()=="true";
        }

        /// <summary>
        /// Prüft die angewählten Farben für Hintergrund und Schrift auf ausreichenden Kontrast
        /// </summary>
        /// <param name="Background">gewünschte Hintergrundfarbe</param>
        /// <param name="Foreground">gewünschte Textfarbe</param>
        /// <param name="DefaultColor">unveränderter Systemstandard</param>
        /// <returns>ausgewählte Farbe oder bei mangelndem Kontrast den Systemstandard</returns>
        public static Color CompareUsedColors(Color Background, Color Foreground, Color DefaultColor) {
            if (Math.Abs((long)Foreground.ToArgb() - Background.ToArgb()) <= 2000000) {
                System.Windows.Forms.MessageBox.Show("Die gewählte Farbe hat zu wenig Kontrast zur Schrift!",
                    "Farbfehler", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return DefaultColor;
            }
            else {
                return Background;
            }
        }

        public static bool DoProcessRun(int hwnd, string cmd, string file, string param1, string param2, int swmode) {
            bool result = true;
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = file;
            process.StartInfo.Arguments = param1;
            process.StartInfo.WorkingDirectory = param2;
            process.StartInfo.ErrorDialog = false;
            process.StartInfo.RedirectStandardOutput = false;

            try {
                process.Start();
            }
            catch (Exception Ex) {
                System.Windows.Forms.MessageBox.Show(string.Format("{0}\n{1}\\{2}",
                    Ex.Message, System.IO.Path.GetDirectoryName(string.IsNullOrEmpty(param2.Trim()) ? file : param2), System.IO.Path.GetFileName(file)),
                    "Fehler beim ausführen einer Datei", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                result = false;
            }

            process = null;

            return result;
        }
    }
}
