/*
 * These helpers sync local appointment rows (DataRows) into Exchange appointments through the EWS
 * managed API. They check whether a local appointment already exists (by AutoRel, by OLLinkID or
 * by subject and date), walk predecessor and follower link chains between rows, and parse start
 * and end times from the Datum, Beginn and Dauer text fields. They also build the Exchange
 * subject, location, categories and body text from the row's automatic info. CreateExchangeTermin
 * ties these together: it builds and saves an Appointment, applies series exceptions, fills the
 * body, updates and reloads the item, then writes the item's link ID and change stamp back into
 * the row. Most failures are logged through syncLogger and clear the shared syncTerminSuccess flag
 * instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;
using Shared.BL.Common;
using Shared.DA.Common;
using Shared.DA.Evviren;
using IO = System.IO;

namespace ExchangeSync.BL
{
	public partial class TSyncTermin
	{
		/// <summary>
		/// Returns true when the lookup by this ID yields at least one row in the first table; a
		/// null DataSet counts as not found.
		/// </summary>
		public bool CheckSOLLETORTerminExistsByAutoRel(Guid exSOLLETORDataSetID)
		{
			//vorhander SOLLETOR Termin?
			bool result = false;
			var dsSOLLETORTermin = DATermine.Select(SqlEnum.Select, null, exSOLLETORDataSetID);
			if (dsSOLLETORTermin != null)
			{
				result = dsSOLLETORTermin.Tables[0].Rows.Count > 0;
			}
			return result;
		}

		/// <summary>
		/// With includePast false, only the cached currentUser.dsTermine is searched, so a row
		/// outside that cache counts as absent; with true, the database is queried by link ID and
		/// the result is filtered again for an exact OLLinkID match.
		/// </summary>
		public bool CheckSOLLETORTerminExistsByOLLinkID(string exLinkId, bool includePast = false)
		{
			//vorhander SOLLETOR Termin?
			DataSet dsSOLLETORTermin = null;
			var result = false;
			if (!includePast)
			{
				dsSOLLETORTermin = currentUser.dsTermine;
				if (dsSOLLETORTermin.Tables[tableTermine].Select("OLLinkID='" + exLinkId + "'").Length > 0)
				{
					result = true;
				}
			}
			else
			{
				dsSOLLETORTermin = DATermine.SelectByOLLinkID(SqlEnum.Select, null, exLinkId);
				if (dsSOLLETORTermin != null)
				{
					if (dsSOLLETORTermin.Tables[tableTermine].Select("OLLinkID='" + exLinkId + "'").Length > 0)
					{
						result = true;
					}
				}
			}
			return result;
		}

		public bool CheckSOLLETORTerminExistsByDuplicate(string subject, DateTime eventDate)
		{
			//vorhander SOLLETOR Termin?
			var result = false;
			// Single quotes in the subject are doubled before the lookup, which is limited to
			// currentUser.person and the given event date.
			var dsSOLLETORTermin = DATermine.SelectDuplikate(SqlEnum.Select, null, subject.Replace("'", "''"),
				currentUser.person, eventDate);
			if (dsSOLLETORTermin != null)
			{
				result = dsSOLLETORTermin.Tables[tableTermine].Rows.Count > 0;
			}
			return result;
		}

		/// <summary>
		/// Finds the exception record of this row's series whose OriginalDate equals the row's
		/// Datum, and points its TerminLink at the row's AutoRel.
		/// </summary>
		public void SetExceptionAppoinmentLink(DataRow solletorTermin)
		{
			try
			{
				var dsSOLLETORTerminAusnahmen = DATerminAusnahmen.SelectBySerialAppointmentLink(
					SqlEnum.Select, null, (Guid)solletorTermin["TerminSerieLink"]);

				DataRow solletorTerminAusnahme = null;

				// Exactly one match is required; no match or several matches leave every exception
				// record untouched.
				if (dsSOLLETORTerminAusnahmen.Tables[tableTerminAusnahmen].Select("OriginalDate='" + solletorTermin["Datum"] + "'").Length
					== 1)
				{
					solletorTerminAusnahme = dsSOLLETORTerminAusnahmen.Tables[tableTerminAusnahmen].Select(
						"OriginalDate='" + solletorTermin["Datum"] + "'")[0];
				}

				if (solletorTerminAusnahme != null)
				{
					solletorTerminAusnahme.BeginEdit();
					solletorTerminAusnahme["TerminLink"] = solletorTermin["AutoRel"];
					solletorTerminAusnahme.EndEdit();
				}

				// The update call runs only when the edit above actually changed a row.
				if (dsSOLLETORTerminAusnahmen.HasChanges())
				{
					DATerminAusnahmen.Select(SqlEnum.Update, dsSOLLETORTerminAusnahmen, Guid.Empty);
				}
			}
			catch (Exception ex)
			{
				// The error is logged and the sync marked as failed, but not rethrown, so the
				// caller continues with the next appointment.
				syncLogger.Log(currentUser, "[SetExceptionAppoinmentLink]", ex, string.Empty, EventLogEntryType.FailureAudit);
				syncTerminSuccess = false;
			}
		}

		/// <summary>
		/// Follows the NachfolgerLink chain recursively and returns the Person of the last record,
		/// whose NachfolgerLink is not a valid ID. Only the first row is examined, because both
		/// branches return. Example: record A links to B, and B has no follower; a call with A's ID
		/// recurses into B and returns B's Person. If the record is missing or an error occurs,
		/// orgUser is returned.
		/// </summary>
		public string CheckFollowerPerson(Guid nachfolgerLink, string orgUser)
		{
			try
			{
				var dsSolletorTermin = new DataSet();
				dsSolletorTermin = DATermine.Select(SqlEnum.Select, null, nachfolgerLink);

				var count = dsSolletorTermin.Tables[tableTermine].Rows.Count;

				if (count >= 1)
				{
					foreach (DataRow rowSolletorTermin in dsSolletorTermin.Tables[tableTermine].Rows)
					{
						if (syncWorker.IsValidDataSetID(rowSolletorTermin["NachfolgerLink"].ToString()))
						{
							return CheckFollowerPerson((Guid)rowSolletorTermin["NachfolgerLink"], orgUser);
						}
						else
						{
							return rowSolletorTermin["Person"].ToString();
						}
					}
				}
			}
			catch (Exception ex)
			{
				syncLogger.Log(currentUser, "[GetLastNachfolgerPerson]", ex, string.Empty, EventLogEntryType.FailureAudit);
				syncTerminSuccess = false;
			}
			return orgUser;
		}

		/// <summary>
		/// Returns true whenever NachfolgerLink is a valid, non-empty ID, even when the predecessor
		/// lookup finds zero or several rows. The row's NachfolgerLink is rewritten to the
		/// follower's AutoRel only when exactly one record names it as predecessor.
		/// </summary>
		public bool CheckFollowerLink(DataRow solletorTermin)
		{
			bool result = false;
			if (syncWorker.IsValidDataSetID(solletorTermin["NachfolgerLink"].ToString()))
			{
				var orgNachfolgerLink = new Guid(solletorTermin["NachfolgerLink"].ToString());
				var nachfolgerLink = new Guid(solletorTermin["NachfolgerLink"].ToString());

				if (nachfolgerLink != Guid.Empty)
				{
					result = true;
					var rdsSOLLETORTermineFollower = new DataSet();
					rdsSOLLETORTermineFollower = DATermine.SelectByPredecessorLink(SqlEnum.Select, null, orgNachfolgerLink);
					if (rdsSOLLETORTermineFollower.Tables[tableTermine].Rows.Count == 1)
					{
						if (debugTermine)
						{
							syncLogger.Log(currentUser,
								string.Format("Nachfolge Termin gefunden (ID {0}) ",
									rdsSOLLETORTermineFollower.Tables[tableTermine].Rows[0]["AutoRel"]),
								EventLogEntryType.Information);
						}
						solletorTermin["NachfolgerLink"] = rdsSOLLETORTermineFollower.Tables[tableTermine].Rows[0]["AutoRel"];
						return true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Walks the Vorgaengerlink chain backwards and reports whether exchangeDataSetID is the
		/// AutoRel of any ancestor. Example: C points back to B, B to A, and A has no predecessor.
		/// Checking A's ID loads B (no match), recurses into B, loads A and returns true. Checking
		/// C's own ID goes through B and A and ends at A's empty link with false.
		/// </summary>
		public bool CheckPrimerLink(Guid exchangeDataSetID, DataRow solletorTermin)
		{
			var result = false;
			try
			{
				var vorgaengerlink = Guid.Empty;
				Guid.TryParse(solletorTermin["Vorgaengerlink"].ToString(), out vorgaengerlink);

				// An empty or unparseable predecessor ends the check with false, even if this
				// row's own AutoRel would match.
				if (vorgaengerlink == Guid.Empty)
				{
					return false;
				}

				var dsSolletorTermin = new DataSet();
				dsSolletorTermin = DATermine.Select(SqlEnum.Select, null, vorgaengerlink);

				var count = dsSolletorTermin.Tables[tableTermine].Rows.Count;
				if (count >= 1)
				{
					foreach (DataRow rowSolletorTermin in dsSolletorTermin.Tables[tableTermine].Rows)
					{
						if (exchangeDataSetID == (Guid)rowSolletorTermin["AutoRel"])
						{
							result = true;
							break;
						}
						// When several rows are returned, each later row's recursive result
						// overwrites the earlier one unless a direct match breaks out first.
						result = CheckPrimerLink(exchangeDataSetID, rowSolletorTermin);
					}
				}
				else
				{
					// The row's own AutoRel is compared only when its predecessor record can't be
					// found.
					if (exchangeDataSetID == (Guid)solletorTermin["AutoRel"])
					{
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				syncLogger.Log(currentUser, "[CheckVorgaengerID]", ex, string.Empty, EventLogEntryType.FailureAudit);
				syncTerminSuccess = false;
			}
			return result;
		}

		/// <summary>
		/// Returns the Vorgaengerlink of the first row found for this AutoRel. The result is
		/// Guid.Empty for empty input, no row, unparseable text (TryParse sets it to Empty) or any
		/// error.
		/// </summary>
		public Guid GetPrimerLink(Guid solletorTerminAutoRel)
		{
			var result = Guid.Empty;

			try
			{
				if (solletorTerminAutoRel == Guid.Empty)
				{
					return result;
				}

				var dsSolletorTermin = new DataSet();
				dsSolletorTermin = DATermine.Select(SqlEnum.Select, null, solletorTerminAutoRel);

				var count = dsSolletorTermin.Tables[tableTermine].Rows.Count;
				if (count >= 1)
				{
					foreach (DataRow dr in dsSolletorTermin.Tables[tableTermine].Rows)
					{
						Guid.TryParse(dr["Vorgaengerlink"].ToString(), out result);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				syncLogger.Log(currentUser, "[GetPrimerLink]", ex, string.Empty, EventLogEntryType.FailureAudit);
				syncTerminSuccess = false;
			}
			return result;
		}


		/// <summary>
		/// Takes the first ten characters of p1's text as a dd.MM.yyyy date and p2 as HH:mm,
		/// appends ":00" and parses exactly. Example: p2 "09:30" gives 09:30:00 on p1's day. A p2
		/// that already includes seconds, or a culture that renders p1 differently, makes
		/// ParseExact throw a FormatException.
		/// </summary>
		public DateTime GetTerminStart(object p1, object p2)
		{
			string termin;
			DateTime result;
			string datum = p1.ToString().Substring(0, 10);
			string tim = p2.ToString();
			termin = datum + " " + tim + ":00";
			result = DateTime.ParseExact(termin, "dd.MM.yyyy HH:mm:ss",
				Thread.CurrentThread.CurrentCulture);
			return result;
		}

		/// <summary>
		/// Dauer is either "HH:mm" (the first two characters are hours, everything from index 3 on
		/// is minutes) or a plain minute count. Examples: "01:30" adds 1 hour and 30 minutes, and
		/// "90" adds 90 minutes. The hour part must be two characters wide.
		/// </summary>
		public DateTime GetTerminEnde(object p1, object p2)
		{
			double stunden;
			double minuten;
			if (p2.ToString().Contains(":"))
			{
				stunden = Convert.ToDouble(p2.ToString().Substring(0, 2));
				minuten = Convert.ToDouble(p2.ToString().Substring(3, p2.ToString().Length - 3));
			}
			else
			{
				stunden = 0;
				minuten = Convert.ToDouble(p2.ToString());
			}

			// p1 is usually a DateTime, so its ToString under the current culture must produce the
			// dd.MM.yyyy HH:mm:ss form for this parse to succeed.
			var result = DateTime.ParseExact(p1.ToString(), "dd.MM.yyyy HH:mm:ss",
				Thread.CurrentThread.CurrentCulture);
			result = result.AddHours(stunden);
			result = result.AddMinutes(minuten);

			return result;
		}

		/// <summary>
		/// Returns true when the row's Datum or Beginn differs from the Exchange start. Datum is
		/// compared as text with Start.Date.ToString(), and Beginn with the first five characters
		/// of TimeOfDay (for example "09:30:00" becomes "09:30"). Any exception yields false.
		/// </summary>
		public bool CheckFollowerNeeded(DataRow solletorTermin, Appointment exTermin)
		{
			var result = false;
			try
			{
				if (!(solletorTermin["Datum"].ToString().Equals(exTermin.Start.Date.ToString()) &&
				      solletorTermin["Beginn"].ToString().Equals(exTermin.Start.TimeOfDay.ToString().Substring(0, 5))))
				{
					result = true;
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// The first class in TerminClasses order that matches sets Klasse to its key. A class
		/// matches when it appears in the subject as " | name | ", ends the subject as " | name",
		/// or is one of the categories. Empty names are skipped, and no match leaves Klasse
		/// unchanged.
		/// </summary>
		public void SetSOLLETORClass(DataRow solletorTermin, Appointment exTermin)
		{
			foreach (KeyValuePair<int, string> terminClass in BLRAGSync.TerminClasses)
			{
				if (terminClass.Value == "")
				{
					continue;
				}
				if (exTermin.Subject.Contains(" | " + terminClass.Value + " | "))
				{
					solletorTermin["Klasse"] = terminClass.Key;
					break;
				}
				if (exTermin.Subject.EndsWith(" | " + terminClass.Value))
				{
					solletorTermin["Klasse"] = terminClass.Key;
					break;
				}
				if (exTermin.Categories.Contains(terminClass.Value))
				{
					solletorTermin["Klasse"] = terminClass.Key;
					break;
				}
			}
		}

		public void SetEXCategories(string solletorClass, Appointment exTermin)
		{
			if (debugTermine)
			{
				var excat = exTermin.Categories.ToString();
				var ausgabe = string.Format("SetEXCategories:\rIn TerminClasses: {0}\rexTermin: {1}",
					BLRAGSync.TerminClasses.Count.ToString(), excat);

				syncLogger.Log(currentUser, ausgabe, EventLogEntryType.Information);
			}

			// Afterwards solletorClass is the only one of the known class names among the categories.
			// Categories outside TerminClasses are left untouched.
			foreach (var terminClass in BLRAGSync.TerminClasses)
			{
				if (terminClass.Value == "")
				{
					continue;
				}
				if (debugTermine)
				{
					var excat = exTermin.Categories.ToString();
					var ausgabe = string.Format(
						"SetEXCategories:\rBLRAGSync.TerminClasses[ {0} ]: {1}\rsolletorClass: {2}\rIsSame: {3}",
						terminClass.Key, terminClass.Value, solletorClass, terminClass.Value == solletorClass);

					syncLogger.Log(currentUser, ausgabe, EventLogEntryType.Information);
				}

				if (terminClass.Value == solletorClass)
				{
					if (!exTermin.Categories.Contains(solletorClass))
						exTermin.Categories.Add(solletorClass);
				}
				else
				{
					if (exTermin.Categories.Contains(terminClass.Value))
						exTermin.Categories.Remove(terminClass.Value);
				}
			}
		}

		/// <summary>
		/// Builds the subject (Stichwort plus " | " parts), the location (Ort plus the AddOn2 part)
		/// and the leftover AutomaticInfo entries that go into the body. Part positions are: [0]
		/// the class, then the AddOn3 text if set, then the AddOn1 text, and the AddOn2 text last.
		/// Every exception is swallowed, so the outputs may be only partly filled.
		/// </summary>
		public void GenerateAutomaticInfo(DataRow solletorTermin, Appointment exTermin,
			ref string Subject, ref string Location,
			ref string[] AutomaticInfo,
			bool SendToExchange = false)
		{
			Location = solletorTermin["Ort"] + string.Empty;
			Subject = solletorTermin["Stichwort"] + string.Empty;
			string Categories = string.Empty;
			string LocationAppend = string.Empty;
			string AutomaticMemoText = string.Empty;


			try
			{
				if (!string.IsNullOrEmpty(solletorTermin["AutomatikMemo"].ToString()))
				{
					// Each byte becomes one char, so the blob is read as single-byte text.
					var vr = (byte[])solletorTermin["AutomatikMemo"];

					for (int leseZaehler = 0; leseZaehler < vr.Length; leseZaehler++)
					{
						AutomaticMemoText +=
							Convert.ToChar(vr.GetValue(leseZaehler)).ToString();
					}
					// The separator is "@@@" after Trim; line breaks are removed first, so only
					// the marker divides the entries.
					AutomaticInfo = AutomaticMemoText.Replace("\n", "").Replace("\r", "")
						.Split(new[] { "@@@ ".Trim() }, StringSplitOptions.RemoveEmptyEntries);
				}
				else
				{
					if (!SendToExchange)
					{
						// Without a memo, the parts are read back from the existing Exchange
						// subject after its first " | ". A subject without that separator makes
						// Substring throw, which leaves AutomaticInfo as passed in.
						var origAutomatikInfo =
											 exTermin.Subject.Substring(
								 exTermin
									 .Subject
									 .IndexOf(
										 " | "));

						AutomaticInfo = origAutomatikInfo
							.Split(new[] { " | " }, StringSplitOptions.RemoveEmptyEntries);
					}
				}
				for (int i = 0; i < AutomaticInfo.Length; i++)
				{
					AutomaticInfo[i] = AutomaticInfo[i].Replace("\n", "").Replace("\r", "").Trim();
				}
				// When sending, the first entry becomes the only known class among the Exchange
				// categories.
				if (!(AutomaticInfo.Length < 1))
				{
					var category = AutomaticInfo[0];
					if (Categories.LastIndexOf(" | " + category) < 0)
						Categories += " | " + category;

					if (SendToExchange)
						SetEXCategories(category, exTermin);
				}

				if ((Guid)solletorTermin["AddOn3_Link"] != Guid.Empty)
				{
					var akt = " | " + AutomaticInfo[1];
					if (Categories.LastIndexOf(akt) < 0)
						Categories += akt;
				}

				if ((Guid)solletorTermin["AddOn1_Link"] != Guid.Empty)
				{
					// AddOn1 sits at index 1, or at index 2 when AddOn3 is also set. Example: both
					// set gives AddOn3 at [1] and AddOn1 at [2].
					int index = 1 + Convert.ToInt32((Guid)solletorTermin["AddOn3_Link"] != Guid.Empty);

					var akt = " | " + AutomaticInfo[index];

					if (Categories.LastIndexOf(akt) < 0)
						Categories += akt;
				}

				// The last entry is the AddOn2 text and is meant for the location; it is skipped
				// when the application ID is 999.
				if (BLRAGSync.SOLLETORApplicationID != 999 && (Guid)solletorTermin["AddOn2_Link"] != Guid.Empty)
				{
					var akt = " | " + AutomaticInfo[AutomaticInfo.Length - 1];

					if (LocationAppend.LastIndexOf(akt) < 0)
						LocationAppend += akt;
				}

				// The location is extended only if the total stays under 255 characters. When
				// sending, the AddOn2 entry is then removed from the body entries because it now
				// appears in the location.
				if (Location.Length + LocationAppend.Length < 255)
				{
					Location += LocationAppend;

					if (SendToExchange && (Guid)solletorTermin["AddOn2_Link"] != Guid.Empty)
					{
						Array.Resize(ref AutomaticInfo, AutomaticInfo.Length - 1);
					}
				}

				// When the parts fit into the subject, send mode clears the body entries, since
				// the subject now carries them. The AddOn2 text alone, with its separators
				// removed, is kept for the body when the location length test fails.
				if (Subject.Length + Categories.Length < 255)
				{
					Subject += Categories;

					if (SendToExchange)
					{
						Array.Resize(ref AutomaticInfo, 0);
						if ((Guid)solletorTermin["AddOn2_Link"] != Guid.Empty && !(Location.Length + LocationAppend.Length < 255))
						{
							Array.Resize(ref AutomaticInfo, 1);
							AutomaticInfo.SetValue(LocationAppend.Replace(" | ".ToString(), ""), 0);
						}
					}
				}
				//neu: Anpsrechpartner Set AdressAnsprechpartner , AdressTelefon
				if (solletorTermin.Table.Columns.Contains("AdressAnsprechpartner") &&
					!string.IsNullOrEmpty(solletorTermin["AdressAnsprechpartner"].ToString()))
				{
					// Contact person and phone number are always added as body entries when the
					// columns exist and hold text, whatever fit into subject or location.
					Array.Resize(ref AutomaticInfo, AutomaticInfo.Length + 1);
					AutomaticInfo.SetValue("Ansprechpartner: " + solletorTermin["AdressAnsprechpartner"].ToString(),
						AutomaticInfo.Length - 1);
				}
				if (solletorTermin.Table.Columns.Contains("AdressRufnummer") &&
					!string.IsNullOrEmpty(solletorTermin["AdressRufnummer"].ToString()))
				{
					Array.Resize(ref AutomaticInfo, AutomaticInfo.Length + 1);
					AutomaticInfo.SetValue("Telefon: " + solletorTermin["AdressRufnummer"].ToString(), AutomaticInfo.Length - 1);
				}
				//end neu
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Runs GenerateAutomaticInfo in send mode and applies its subject and location. Any
		/// remaining entries are wrapped between two header lines that carry the app name, each
		/// entry prefixed with "&lt;br&gt; ", with en dashes turned into hyphens and CRs dropped.
		/// AutomaticBody is left unchanged when there are no entries.
		/// </summary>
		public void SetEXAutomaticValues(DataRow solletorTermin, Appointment exTermin, ref string AutomaticBody)
		{

			string automaticLocation = string.Empty;
			string automaticSubject = string.Empty;
			string[] AutomaticInfo = new string[] { };

			GenerateAutomaticInfo(solletorTermin, exTermin,
				ref automaticSubject, ref automaticLocation,
				ref AutomaticInfo,
				SendToExchange: true);

			//Automatikinformationen im Body
			if (AutomaticInfo.Length != 0)
			{
				AutomaticBody = string.Format("\r\r------------ {0} - Automatik Info ------------\r", BLRAGSync.SOLLETORAppName);
				for (int i = 0; i < AutomaticInfo.Length; i++)
				{
					AutomaticBody = AutomaticBody + "<br> " +
									Regex.Replace(
									Regex.Replace(AutomaticInfo[i], "–", "-", RegexOptions.IgnoreCase), "\r", "", RegexOptions.IgnoreCase);
				}
				AutomaticBody = AutomaticBody + string.Format("\r\r------------ {0} - Automatik Info ------------\r", BLRAGSync.SOLLETORAppName);
			}

			//Termininformation im Betreff
			exTermin.Subject = automaticSubject;
			//Termininformation im Ort
			exTermin.Location = automaticLocation;
		}

		public void CreateExchangeTermin(DataRow solletorTermin)
		{
			try
			{
				// Reset so that a value left over from an earlier row can't end this one early; it
				// is read after HandleSOLLETORAusnahmen.
				noOccurencesExists = false;
				var neuerEXTermin = new Appointment(BLRAGSync.WebService.EWSRR)
				{
					StartTimeZone = TimeZoneInfo.Local
				};

				//überprüft auf existenz der Dauer
				neuerEXTermin.Start = GetTerminStart(solletorTermin["Datum"], solletorTermin["Beginn"]);
				// This end value is treated like an empty EndeDatum, so the end is computed from
				// Dauer.
				if (solletorTermin["EndeDatum"].ToString().Equals("30.12.1899 00:00:00") ||
					solletorTermin["EndeDatum"].ToString().Equals(string.Empty))
				{
					neuerEXTermin.End = GetTerminEnde(neuerEXTermin.Start, solletorTermin["Dauer"]);
				}
				else
				{
					neuerEXTermin.End = (DateTime)solletorTermin["EndeDatum"];
				}

				// A non-exception series occurrence whose EndeDatum differs from start plus Dauer
				// gets its end recomputed, unless it is an all-day event ending exactly 24 hours
				// after start. The flag makes the corrected end be written back into the row
				// later.
				bool EndeDatumChanged = false;
				//check for SerienTermin 'EndeDatum' == +24:00 --->  wg. Outlook CalenderOverlap error
				if (((Guid)solletorTermin["TerminSerieLink"] != Guid.Empty)
					&& !syncWorker.GetBoolean(solletorTermin["TerminSerieAusnahme"])
					&& ((neuerEXTermin.End != GetTerminEnde(neuerEXTermin.Start, solletorTermin["Dauer"])) && (!syncWorker.GetBoolean(solletorTermin["AllDayEvent"].ToString()) || !neuerEXTermin.End.Equals(neuerEXTermin.Start.AddHours(24)))))
				{
					neuerEXTermin.End = GetTerminEnde(neuerEXTermin.Start, solletorTermin["Dauer"]);
					EndeDatumChanged = true;

					var dbgString = "Korrektur 'Termin Ende Datum' bei Serientermin wegen Überschneidungsfehler\n" +
									"\t\tAutoRel: " + solletorTermin["AutoRel"] +
									"\n\t\tStichwort: " + solletorTermin["Stichwort"] +
									"\n\t\tDatum: " + neuerEXTermin.Start.ToString() +
									"\n\t\tLastChangeUser: " + solletorTermin["LastChangeUser"] +
									"\n\t\tEndeDatum - falsch: " + solletorTermin["EndeDatum"] +
									"\n\t\tEndeDatum - korrigiert: " + neuerEXTermin.End.ToShortDateString() +
									"\n\n";

					syncLogger.Log(currentUser, dbgString, EventLogEntryType.Information);

				}//end if SerienTermin
				// An end earlier than the start falls back to start plus Dauer.
				if (neuerEXTermin.End < neuerEXTermin.Start)
				{
					neuerEXTermin.End = GetTerminEnde(neuerEXTermin.Start, solletorTermin["Dauer"]);
				}

				neuerEXTermin.IsAllDayEvent = syncWorker.GetBoolean(solletorTermin["AllDayEvent"].ToString());

				if (syncWorker.GetBoolean(solletorTermin["ReminderSet"]))
				{
					// The reminder is kept only when ReminderDateTime is later than midnight
					// today; older reminders are turned off.
					if (((DateTime)solletorTermin["ReminderDateTime"]) >
						Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00")))
					{
						neuerEXTermin.IsReminderSet = true;
						neuerEXTermin.ReminderMinutesBeforeStart = (int)solletorTermin["ReminderMinutesBeforeStart"];
						neuerEXTermin.ReminderDueBy = neuerEXTermin.Start;
					}
					else
					{
						neuerEXTermin.IsReminderSet = false;
					}
				}
				else
				{
					neuerEXTermin.IsReminderSet = false;
				}

				var automaticBody = string.Empty;
				// This replaces subject and location with the generated values, so the
				// file-reference suffix has to be appended afterwards.
				SetEXAutomaticValues(solletorTermin, neuerEXTermin, ref automaticBody);

				var aktSubjectAppend = string.Empty;
				if (GetAktenDetails(solletorTermin, neuerEXTermin, ref aktSubjectAppend))
				{//Aktenbezug 
					neuerEXTermin.Subject += aktSubjectAppend;
				}

				if (syncWorker.GetBoolean(solletorTermin["IsPrivate"]))
				{
					neuerEXTermin.Sensitivity = Sensitivity.Private;
				}
				else
				{
					neuerEXTermin.Sensitivity = Sensitivity.Normal;
				}

				//extended properties (zur Identifikation)
				if ((Guid)solletorTermin["AutoRel"] != Guid.Empty)
				{
					// AutoRel is stored in braced "B" format so that the Exchange item can be
					// matched back to this row; the app ID is set whether or not AutoRel is empty.
					neuerEXTermin.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID,
						((Guid)solletorTermin["AutoRel"]).ToString("B"));
				}

				neuerEXTermin.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);

				// Serien Termin ?
				if (debugTermine)
				{ //Debugterminfindung
					string termin = solletorTermin["AutoRel"].ToString();
					string dbg = "HandleSOLLETORSerienTermin (" + termin + ")";
					syncLogger.Log(currentUser, dbg, EventLogEntryType.Information);
				}//end Debugterminfindung
				HandleSOLLETORSerienTermin(solletorTermin, neuerEXTermin);


				// The item has to be saved first, because series exceptions in HandleSOLLETORAusnahmen
				// need an item that exists on the server.
				neuerEXTermin.Save(currentUser.exAppointments.id, SendInvitationsMode.SendToNone);

				if (debugTermine)
				{ //Debugterminfindung
					string termin = solletorTermin["AutoRel"].ToString();
					string dbg = "HandleSOLLETORAusnahmen (" + termin + ")";
					syncLogger.Log(currentUser, dbg, EventLogEntryType.Information);
				}//end Debugterminfindung
				HandleSOLLETORAusnahmen(solletorTermin, neuerEXTermin, false);

				//ausnahmen müssen mit absenden gelöscht werden
				if (noOccurencesExists)
				{
					// When no occurrences remain, the method ends here, skipping the body, the
					// update and the OLLinkID write-back for this row.
					return;
				}

				if (debugTermine)
				{ //Debugterminfindung
					string termin = solletorTermin["AutoRel"].ToString();
					string dbg = "neuerEXTermin.Load (" + termin + ")";
					syncLogger.Log(currentUser, dbg, EventLogEntryType.Information);
				}//end Debugterminfindung
				TryLoadAppointment(neuerEXTermin);

				//memo's

				int memoNachtrag = 0;
				try
				{
					// A Memo that isn't a byte array, such as DBNull, makes the cast throw; the
					// catch keeps the length at 0.
					memoNachtrag = ((byte[])solletorTermin["Memo"]).Length;
				}
				catch (Exception)
				{
				}


				if (memoNachtrag > 0 || automaticBody != string.Empty)
				{
					var origMemo = String.Empty;

					for (int leseZaehler = 0; leseZaehler < memoNachtrag; leseZaehler++)
					{
						// The memo bytes are converted one char per byte, as the automatic memo
						// is, and the automatic body text is appended after them.
						origMemo += Convert.ToChar(((byte[])solletorTermin["Memo"]).GetValue(leseZaehler)).ToString();
					}
					syncWorker.BlobToBody(neuerEXTermin.Body, origMemo + automaticBody);
				}

				SetMeetingResponse(solletorTermin, neuerEXTermin, true);


				// Update and reload come before reading Id and LastModifiedTime below, so the row
				// receives the saved item's values.
				TryUpdateAppointment(neuerEXTermin);
				TryLoadAppointment(neuerEXTermin);

				//ExchangeLink im neu angelegten Termin erkennen
				solletorTermin.BeginEdit();
				// The link ID is built from both folder IDs and the item ID and stored in
				// OLLinkID, which the OLLinkID existence check searches.
				var ollinkid = syncWorker.GetItemOLLinkID(currentUser.exAppointments.id.ToString(),
					 currentUser.solletorTermine.id.ToString(),
					 neuerEXTermin.Id.ToString());
				solletorTermin["OLLinkID"] = ollinkid;

				if (EndeDatumChanged)
				{
					solletorTermin["EndeDatum"] = neuerEXTermin.End.ToString("yyyy-MM-dd HH:mm:ss");
				}

				// The previous change user and date are captured before being overwritten, for the
				// log entry; CreateUser is used when LastChangeUser is empty.
				var lastChangeUser = solletorTermin["LastChangeUser"].ToString();
				if (string.IsNullOrEmpty(lastChangeUser))
				{
					lastChangeUser = solletorTermin["CreateUser"].ToString();
				}
				var lastChangeDate = solletorTermin["LastChangeDate"].ToString();
				// The change stamp becomes Exchange's modification time and the sync person, which
				// marks this write as coming from the sync.
				solletorTermin["LastChangeDate"] = neuerEXTermin.LastModifiedTime.ToString("yyyy-MM-dd HH:mm:ss");
				solletorTermin["LastChangeUser"] = currentUser.personSync.ToString();
				solletorTermin.EndEdit();

				var stichworttemp = neuerEXTermin.Start.ToString();
				var solletorT = solletorTermin["Stichwort"].ToString();
				var serientyp = GetAppointmentSerialInfo(solletorTermin);

				var ausgabe = "Exchange " + serientyp + " angelegt\n" +
											 "\t\tAutoRel: " + solletorTermin["AutoRel"] + "\n" +
											 "\t\tStichwort: " + solletorT + "\n" +
											 "\t\tDatum: " + stichworttemp + "\n" +
											 "\t\tLastChangeUser: " + lastChangeUser + "\n" +
											 "\t\tLastChangeDate: " + lastChangeDate + "\n" +
											 "\n";

				syncLogger.Log(currentUser, ausgabe, EventLogEntryType.SuccessAudit);
			}
			catch (Exception ex)
			{
				// Datum and Stichwort are logged to identify the failing row, and the failure
				// clears syncTerminSuccess.
				syncLogger.Log(currentUser, "[CreateExchangeTermin]", ex,
					solletorTermin["Datum"] + " " + solletorTermin["Stichwort"], EventLogEntryType.FailureAudit);
				syncTerminSuccess = false;
			}
		}

		/// <summary>
		/// Stamps an existing Exchange item with the row's AutoRel and the app ID, then updates it.
		/// logInfo is set only when debugTermine is off.
		/// </summary>
		public void SetSOLLETORDataSetID(DataRow solletorTermin, Appointment exTermin)
		{
			if (!debugTermine)
			{
				var stichworttemp = solletorTermin["AutoRel"].ToString();
				string serientyp = GetAppointmentSerialInfo(solletorTermin);
				logInfo = "\t\tExchange " + serientyp + " SOLLETORDataSetID nachtragen\n";
			}
			exTermin.SetExtendedProperty(BLRAGSync.SOLLETORDataSetID,
				((Guid)solletorTermin["AutoRel"]).ToString("B"));
			exTermin.SetExtendedProperty(BLRAGSync.SOLLETORAppID, BLRAGSync.SOLLETORApplicationID);
			TryUpdateAppointment(exTermin);
		}
	}
}
