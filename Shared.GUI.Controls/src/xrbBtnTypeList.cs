using System.Collections.Generic;
using System.Drawing;

namespace Shared.GUI.Controls
{
	public class xrbBtnTypeList
    {

		
		/// <summary>
		/// Values run without gaps from 0 to 69, with Default at -1. Each member name matches the
		/// ID of one entry in BtnTypeList, so renaming a member or an ID breaks that pairing.
		/// </summary>
		public enum ButtonTypes
		{
			Default = -1,
			EXIT = 0,
			Unfall = 1,
			Telefonbuch = 2,
			Fristen = 3,
			Rechner = 4,
			Kalender = 5,
			Import = 6,
			OK = 7,
			Kopieren = 8,
			Aktualisieren = 9,
			Textprozessor = 10,
			Bestand = 11,
			GoogleMap = 12,
			earth_view = 13,
			Neu = 14,
			Entfernen = 15,
			Bearbeiten = 16,
			Export = 17,
			Textsuche = 18,
			Wiedervorlage = 19,
			Mandat = 20,
			Akte = 21,
			OrdnerRot = 22,
			Notar = 23,
			Abbruch = 24,
			Zeiterfassung = 25,
			Zeit = 26,
			Aktenlink = 27,
			Entsperren = 28,
			Senden = 29,
			Nachricht = 30,
			Start = 31,
			Stop = 32,
			Speichern = 33,
			Auslagen = 34,
			Konto = 35,
			Tilgungsplan = 36,
			Joblist = 37,
			NeuerJob = 38,
			Telefon = 39,
			Druck = 40,
			Historie = 41,
			Test = 42,
			Settings = 43,
			OutlookReo = 44,
			Standard = 45,
			Exit = 46,
			exit = 47,
			ButtonExit = 48,
			Ok = 49,
			ok = 50,
			Cancel = 51,
			Abort = 52,
			xrCancelAbort = 53,
			Check = 54,
			Options = 55,
			Execute = 56,
			Refresh = 57,
			RotateArrows = 58,
			RotateArrows2Left = 59,
			RedBlack = 60,
			GreenBlack = 61,
			EditPlus = 62,
			EditPencil = 63,
			EditDel = 64,
			DocPrintBlue = 65,
			DocErrBig = 66,
			ConnectionNew = 67,
			ConnectionEdit = 68,
			ConnectionDelete = 69
		}

		/// <summary>
		/// List order is not enum order. Import sits at index 2 but has value 6, and Volltext at
		/// index 4 has no enum member, so a list position cannot stand in for a ButtonTypes value.
		/// </summary>
		public List<BtnType> BtnTypeList = new List<BtnType>();
		/// <summary>
		/// The list is filled at construction, so each instance holds its own entries and Font
		/// objects.
		/// </summary>
		public xrbBtnTypeList()
		{
			InitButtonList();
		}

		/// <summary>
		/// Appends without clearing, so a further call leaves every ID in the list twice. In
		/// Windows Forms captions, the letter after &amp; is underlined and reachable with Alt, so
		/// "Aus&amp;lag." answers to Alt+L. Entries that set only ID, ImgKey and Text keep the
		/// BtnType defaults of 50 minimum width and 7 pt Arial.
		/// </summary>
		public void InitButtonList()
		{
			BtnType HelpBtnTyp;

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Default";
			HelpBtnTyp.ImgKey = "";
			HelpBtnTyp.Text = "Button";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "EXIT";
			HelpBtnTyp.BreiteMin = 60;
			// Replaces the 7 pt default from BtnType. EXIT is the only entry given its own font.
			HelpBtnTyp.ButtonFont = new Font("Arial", 13.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)(0));
			HelpBtnTyp.ImgKey = "";
			HelpBtnTyp.Text = "EXIT";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Import";
			HelpBtnTyp.ImgKey = "import";
			HelpBtnTyp.Text = "Import";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Speichern";
			HelpBtnTyp.ImgKey = "disk_blue";
			HelpBtnTyp.Text = "Speichern";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			// This entry is reachable only by its ID string, since ButtonTypes has no member for
			// it. Its key keeps the ".png" ending, so it is a different key from the "find_text"
			// used by Textsuche.
			HelpBtnTyp.ID = "Volltext";
			HelpBtnTyp.ImgKey = "find_text.png";
			HelpBtnTyp.Text = "Volltext";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Unfall";
			HelpBtnTyp.ImgKey = "ambulance";
			HelpBtnTyp.Text = "&Unfall";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Telefonbuch";
			HelpBtnTyp.BreiteMin = 55;
			HelpBtnTyp.ImgKey = "addressbook";
			HelpBtnTyp.Text = "Telefonb.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Fristen";
			HelpBtnTyp.ImgKey = "bell";
			HelpBtnTyp.Text = "Fristen";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Rechner";
			HelpBtnTyp.ImgKey = "calculator";
			HelpBtnTyp.Text = "Rechner";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Kalender";
			HelpBtnTyp.ImgKey = "calendar";
			HelpBtnTyp.Text = "Kalender";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "OK";
			HelpBtnTyp.ImgKey = "check";
			HelpBtnTyp.Text = "&OK";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Kopieren";
			HelpBtnTyp.ImgKey = "copy";
			HelpBtnTyp.Text = "Kopieren";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Aktualisieren";
			HelpBtnTyp.ImgKey = "data_refresh";
			HelpBtnTyp.Text = "Aktual.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Textprozessor";
			HelpBtnTyp.ImgKey = "document_edit";
			HelpBtnTyp.Text = "Textpr.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Bestand";
			HelpBtnTyp.ImgKey = "document_view";
			HelpBtnTyp.Text = "&Bestand";
			HelpBtnTyp.BreiteMin = 55;
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "GoogleMap";
			HelpBtnTyp.ImgKey = "earth";
			HelpBtnTyp.Text = "Map";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "earth_view";
			HelpBtnTyp.ImgKey = "earth_view";
			HelpBtnTyp.Text = "Welt";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Neu";
			HelpBtnTyp.ImgKey = "isnew";
			HelpBtnTyp.Text = "Neu";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Entfernen";
			HelpBtnTyp.ImgKey = "delete";
			HelpBtnTyp.Text = "Entf.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Bearbeiten";
			HelpBtnTyp.ImgKey = "edit";
			HelpBtnTyp.Text = "Bearb.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Export";
			HelpBtnTyp.ImgKey = "export";
			HelpBtnTyp.Text = "export.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Textsuche";
			HelpBtnTyp.ImgKey = "find_text";
			HelpBtnTyp.Text = "Suche";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Wiedervorlage";
			HelpBtnTyp.ImgKey = "folder_time";
			HelpBtnTyp.Text = "&WV";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Mandat";
			HelpBtnTyp.ImgKey = "folder2_blue";
			HelpBtnTyp.Text = "Mandat";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Akte";
			HelpBtnTyp.ImgKey = "folder2_green";
			HelpBtnTyp.Text = "Akte";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "OrdnerRot";
			HelpBtnTyp.BreiteMin = 60;
			HelpBtnTyp.ImgKey = "folder2_red";
			HelpBtnTyp.Text = "Ordner Rot";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Notar";
			HelpBtnTyp.ImgKey = "folder2_yellow";
			HelpBtnTyp.Text = "Notar";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Abbruch";
			HelpBtnTyp.ImgKey = "forbidden";
			HelpBtnTyp.Text = "&Abbruch";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Zeiterfassung";
			HelpBtnTyp.ImgKey = "history";
			HelpBtnTyp.Text = "&Zeit";
			BtnTypeList.Add(HelpBtnTyp);

			// Same caption and icon as Zeiterfassung, so the two render alike and differ only by
			// ID and enum value.
			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Zeit";
			HelpBtnTyp.ImgKey = "history";
			HelpBtnTyp.Text = "&Zeit";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Aktenlink";
			HelpBtnTyp.ImgKey = "link_edit";
			HelpBtnTyp.Text = "&Akte";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Entsperren";
			HelpBtnTyp.ImgKey = "lock_open";
			HelpBtnTyp.Text = "&Freigabe";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Senden";
			HelpBtnTyp.ImgKey = "mail_earth";
			HelpBtnTyp.Text = "&Senden";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Nachricht";
			HelpBtnTyp.BreiteMin = 55;
			HelpBtnTyp.ImgKey = "mailbox_empty_add";
			HelpBtnTyp.Text = "Nachricht";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Start";
			HelpBtnTyp.ImgKey = "media_play_green";
			HelpBtnTyp.Text = "&Start";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Stop";
			HelpBtnTyp.ImgKey = "media_stop_red";
			HelpBtnTyp.Text = "&Stop";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Auslagen";
			HelpBtnTyp.ImgKey = "money_envelope";
			HelpBtnTyp.Text = "Aus&lag.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Konto";
			HelpBtnTyp.ImgKey = "money2";
			HelpBtnTyp.Text = "&Konto";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Tilgungsplan";
			HelpBtnTyp.BreiteMin = 65;
			HelpBtnTyp.ImgKey = "money2_edit";
			HelpBtnTyp.Text = "&Tilgungsplan";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Joblist";
			HelpBtnTyp.ImgKey = "joblist";
			HelpBtnTyp.Text = "Jobliste";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "NeuerJob";
			HelpBtnTyp.ImgKey = "joblist_add";
			HelpBtnTyp.Text = "Job";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Telefon";
			HelpBtnTyp.ImgKey = "phonecall";
			HelpBtnTyp.Text = "Telefon";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Druck";
			HelpBtnTyp.ImgKey = "printer";
			HelpBtnTyp.Text = "Druck";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Historie";
			HelpBtnTyp.ImgKey = "scroll_edit";
			HelpBtnTyp.Text = "&Historie";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Test";
			HelpBtnTyp.ImgKey = "trafficlight_off";
			HelpBtnTyp.Text = "&Test";
			BtnTypeList.Add(HelpBtnTyp);
			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Settings";
			HelpBtnTyp.ImgKey = "trafficlight_off";
			HelpBtnTyp.Text = "&Einstellungen";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "OutlookReo";
			HelpBtnTyp.BreiteMin = 60;
			HelpBtnTyp.ImgKey = "disk_blue";
			HelpBtnTyp.Text = "Outlook &Reo";
			BtnTypeList.Add(HelpBtnTyp);

			// The names below are the ones the administration program uses. Each joins the entry
			// above that does the same job (Exit types as EXIT, Ok as OK, Cancel as Abbruch, ...).

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Standard";
			HelpBtnTyp.ImgKey = "";
			HelpBtnTyp.Text = "Button";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Exit";
			HelpBtnTyp.BreiteMin = 60;
			HelpBtnTyp.ButtonFont = new Font("Arial", 13.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)(0));
			HelpBtnTyp.ImgKey = "";
			HelpBtnTyp.Text = "EXIT";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "exit";
			HelpBtnTyp.BreiteMin = 60;
			HelpBtnTyp.ButtonFont = new Font("Arial", 13.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)(0));
			HelpBtnTyp.ImgKey = "";
			HelpBtnTyp.Text = "EXIT";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "ButtonExit";
			HelpBtnTyp.BreiteMin = 60;
			HelpBtnTyp.ButtonFont = new Font("Arial", 13.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)(0));
			HelpBtnTyp.ImgKey = "";
			HelpBtnTyp.Text = "EXIT";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Ok";
			HelpBtnTyp.ImgKey = "check";
			HelpBtnTyp.Text = "&OK";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "ok";
			HelpBtnTyp.ImgKey = "check";
			HelpBtnTyp.Text = "&OK";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Cancel";
			HelpBtnTyp.ImgKey = "forbidden";
			HelpBtnTyp.Text = "&Abbruch";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Abort";
			HelpBtnTyp.ImgKey = "forbidden";
			HelpBtnTyp.Text = "&Abbruch";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "xrCancelAbort";
			HelpBtnTyp.ImgKey = "forbidden";
			HelpBtnTyp.Text = "&Abbruch";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Check";
			HelpBtnTyp.ImgKey = "trafficlight_off";
			HelpBtnTyp.Text = "&Prüfen";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Options";
			HelpBtnTyp.ImgKey = "trafficlight_off";
			HelpBtnTyp.Text = "&Einstellungen";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Execute";
			HelpBtnTyp.ImgKey = "check";
			HelpBtnTyp.Text = "&OK";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "Refresh";
			HelpBtnTyp.ImgKey = "data_refresh";
			HelpBtnTyp.Text = "Aktual.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "RotateArrows";
			HelpBtnTyp.ImgKey = "data_refresh";
			HelpBtnTyp.Text = "Aktual.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "RotateArrows2Left";
			HelpBtnTyp.BreiteMin = 60;
			HelpBtnTyp.ImgKey = "data_refresh";
			HelpBtnTyp.Text = "Outlook &Reo";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "RedBlack";
			HelpBtnTyp.ImgKey = "media_stop_red";
			HelpBtnTyp.Text = "&Stop";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "GreenBlack";
			HelpBtnTyp.ImgKey = "media_play_green";
			HelpBtnTyp.Text = "&Start";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "EditPlus";
			HelpBtnTyp.ImgKey = "isnew";
			HelpBtnTyp.Text = "Neu";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "EditPencil";
			HelpBtnTyp.ImgKey = "edit";
			HelpBtnTyp.Text = "Bearb.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "EditDel";
			HelpBtnTyp.ImgKey = "delete";
			HelpBtnTyp.Text = "Entf.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "DocPrintBlue";
			HelpBtnTyp.ImgKey = "printer";
			HelpBtnTyp.Text = "Druck";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "DocErrBig";
			HelpBtnTyp.ImgKey = "scroll_edit";
			HelpBtnTyp.Text = "Log";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "ConnectionNew";
			HelpBtnTyp.ImgKey = "isnew";
			HelpBtnTyp.Text = "Neu";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "ConnectionEdit";
			HelpBtnTyp.ImgKey = "edit";
			HelpBtnTyp.Text = "Bearb.";
			BtnTypeList.Add(HelpBtnTyp);

			HelpBtnTyp = new BtnType();
			HelpBtnTyp.ID = "ConnectionDelete";
			HelpBtnTyp.ImgKey = "delete";
			HelpBtnTyp.Text = "Entf.";
			BtnTypeList.Add(HelpBtnTyp);
		}

		



		public class BtnType
		{
			public string ID;
			/// <summary>
			/// Every BtnType builds its own Font here. An entry that overrides ButtonFont, as EXIT
			/// does, has already built one before the replacement.
			/// </summary>
			public System.Drawing.Font ButtonFont = new System.Drawing.Font("Arial", 7f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(0));
			/// <summary>
			/// Minimum width. Entries with longer captions raise it to 55, 60 or 65.
			/// </summary>
			public int BreiteMin = 50;
			public string ImgKey;
			public string Text;
		}
	}
}
