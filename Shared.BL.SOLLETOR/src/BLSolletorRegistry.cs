using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Shared.Bl.Common;

namespace Shared.BL.SOLLETOR
{

public static class BLSolletorRegistry
{
	private static string usingCompany;

	/// <summary>
	/// The company name becomes part of every registry path. If it is empty, a placeholder is set
	/// and an exception is thrown, which makes the class unusable in that process.
	/// </summary>
	static BLSolletorRegistry()
	{
		try
		{
			usingCompany = System.Windows.Forms.Application.CompanyName; //AssemblyCompany
		}
		catch { } 
		finally
		{
			if(string.IsNullOrEmpty(usingCompany))
 			{
 				usingCompany = "Musterfirma GmbH";
                throw new SolletorException("BLSolletorRegistry - AssemblyCompanyName nicht gesetzt.");
            }
        }
    }
    
 	[DllImport("user32.dll")]
	public static extern bool ScreenToClient(IntPtr hWnd, ref Point p);
 	
    // Zentrale Registry Zugriffe
	#region Registry
 		
    // Wir schreiben in die HKEY_CURRENT_USER hive
    //    In "folder" muss unter "HKEY_CURRENT_USER/" ein "folder/subfolder"  z.B. "Software\Firma\Anwendung\Debugging" als Pfad angegeben werden
    //    Falls das Verzeichnis nicht existiert wird dieses angelegt  (aber nicht genug wenn ein Verzeichnis angelegt wird muss dieser z.B. mit ReadRegistry nochmal gesucht werden)
    public static void WriteRegistry(string hive, string key, string value)
    {
        RegistryKey HiveKey2;
        HiveKey2 = Registry.CurrentUser.CreateSubKey(hive);	// CreateSubKey legt ein Verzeichnis an falls dieses noch nicht existiert
        HiveKey2.SetValue(key, value);			            // SetValue schreibt einen String in einen Key
    }

    // Auslesen des Inhalts eines Keys im hive hives/folder   ist sonst das Gleiche wie WriteRegistry     folder als Pfad und Key als Parameter
    public static string ReadRegistry(string hive, string key)
    {
        RegistryKey HiveKey2;
        // CreateSubKey is used even for reading, so a read also creates the key. The key handle is
        // not disposed. The cast throws if the value is not a string.
        HiveKey2 = Registry.CurrentUser.CreateSubKey(hive);
        string s = (string)HiveKey2.GetValue(key);
        return s;
    }

    // Unterfunktion für Fensterposition von Forms aus dieser Funktion
    public static void WriteWindowPosition(string application, string formName, Point value, IntPtr mdiClientHwnd)
    {
        Point p = value;
        // Converts screen coordinates to coordinates of the MDI client before saving.
        ScreenToClient(mdiClientHwnd, ref p);
        WriteRegistry(@"Software\" + usingCompany + @"\" + application + @"\forms\" + formName, "NormalPos", p.X.ToString() + "," + p.Y.ToString());
    }

    // Unterfunktion für Fensterposition von Forms
    public static Point ReadWindowPosition(string application, string formName, IntPtr mdiClientHwnd)
    {
        string regWindowPosition = ReadRegistry(@"Software\" + usingCompany + @"\" + application + @"\forms\" + formName, "NormalPos");
        // Without a stored value the position falls back to 20,20.
        if (string.IsNullOrEmpty(regWindowPosition))
            return new Point(20, 20);
        return GetPositionInPoint(regWindowPosition);
    }

    // Unterfunktion für Größe von Forms
    public static void WriteWindowSizeAndPostion(string application, string formName, Rectangle value)
    {
        WriteRegistry(@"Software\" + usingCompany + @"\" + application + @"\forms\" + formName, "Width", value.Width.ToString());
        WriteRegistry(@"Software\" + usingCompany + @"\" + application + @"\forms\" + formName, "Height", value.Height.ToString());
        // Unlike WriteWindowPosition, the position here is stored without converting to client
        // coordinates.
        WriteRegistry(@"Software\" + usingCompany + @"\" + application + @"\forms\" + formName, "NormalPos", value.X.ToString() + "," + value.Y.ToString());
    }

    // Unterfunktion für Größe von Forms
    public static void ReadWindowSizeAndPostion(string application, string formName, ref Rectangle size)
    {
        string width = ReadRegistry(@"Software\" + usingCompany + @"\" + application + @"\forms\" + formName, "Width");
        string height = ReadRegistry(@"Software\" + usingCompany + @"\" + application + @"\forms\" + formName, "Height");
        string regWindowPosition = ReadRegistry(@"Software\" + usingCompany + @"\" + application + @"\forms\" + formName, "NormalPos");

        // Each value is applied only if present. A value that is not a number makes Convert throw.
        if (!string.IsNullOrEmpty(width))
            size.Width = Convert.ToInt32(width);
        if (!string.IsNullOrEmpty(height))
            size.Height = Convert.ToInt32(height);
        if (!string.IsNullOrEmpty(regWindowPosition))
            size.Location = GetPositionInPoint(regWindowPosition);
    }

    private static Point GetPositionInPoint(string value)
    {
        // Expects the "X,Y" format written by the Write methods, for example "100,50". Any other
        // count of parts gives 20,20.
        string[] regWindowPosition = value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        if (regWindowPosition.Length == 2)
            return new Point(int.Parse(regWindowPosition[0]), int.Parse(regWindowPosition[1]));
        return new Point(20, 20); // Default
    }

    #endregion
}
}
