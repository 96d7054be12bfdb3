/*
 * Declares the statement selector that the DA methods switch on, and the list of tables whose
 * member names become SQL table names.
 */
using System;

namespace Shared.DA.Common
{
	/// <summary>
	/// There are only two underlying values, 0 and 1, so every alias lands in either the Select
	/// branch or the Update branch of a switch. Because several names share one value, ToString on
	/// an alias may return another name with the same value.
	/// </summary>
	public enum SqlEnum
	{
		Select = 0,
		Update = 1,

		// Names the DA classes and their callers use for the same two statements
		SELECT = Select, Select_Statement = Select, SelectStatements = Select, STMT_SELECT = Select,
		Predefined = Select, Get = Select, NONE = Select, Local = Select, CurrentYear = Select,
		SELECT_NORMAL = Select, MSSQL = Select, Standard = Select, RESET3 = Select, Mandant = Select,
		Fill = Select, NonTransactional = Select, ALL = Select,
		UPDATE = Update, Update_Statement = Update, UpdateStatements = Update, STMT_EXEC_SQL = Update,
		SELECT_FOR_UPDATE = Update, Delta = Update, SELECT_UPDATE = Update, SQL = Update, TABLE = Update,
		RESET2 = Update, Transactional = Update, Scheme = Update, Conn2Exchange = Update
	}

	//Tabellennamen
	public enum TableNames
	{
		/// <summary>
		/// The numbers are set explicitly, so reordering members keeps their values. Code uses the
		/// member name as the table name, as it does with Optionen.
		/// </summary>
		AktiveBenutzer = 0,
		Akten = 1,
		NotarAkten = 2,
		InsoAkte = 3,
		Adressen = 4,
		Anwaelte = 5,
		SOLLETORKunden = 6,
		Haendler = 7,
		Interessenten = 8,
		Arbeitsverhaeltnisse = 9,
		AnredeA = 10,
		Applications = 11,
		Benutzer = 12,
		Gruppen = 13,
		Benutzer_Gruppen = 14,
		Benutzer_Rechte = 15,
		Fristen = 16,
		LicenceData = 17,
		LicenceInfo = 18,
		Locks = 19,
		Nachrichten = 20,
		Optionen = 21,
		Plugins = 22,
		Rechte = 23,
		System = 24,
		TerminAusnahmen = 25,
		Termine = 26,
		TerminKlassen = 27,
		TerminSerie = 28,
		Jobs = 29,
		TerminKategorien = 30,
		Version = 31,
		OutlookSyncro = 32,
	}
}
