-- Schema of the shared databases, one MariaDB database per alias (the NexusDB alias of the same name).
-- Only the tables the service and the administration program reach, with the columns the code uses.
-- Keys: AutoRel CHAR(36), which MySql.Data hands back as Guid. Table names are case-insensitive
-- (the server runs with lower_case_table_names=1, as NexusDB names are).
-- The application databases (SolletorApp, WinEvviren, ...) get db/app-schema.sql (see db/setup.sh).
-- Idempotent: existing tables are left as they are.

-- ---------------------------------------------------------------- RacSys
CREATE DATABASE IF NOT EXISTS RacSys;
USE RacSys;

CREATE TABLE IF NOT EXISTS Optionen (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Produkt VARCHAR(100),
  Kategorie INT,
  Ident VARCHAR(100),
  `Value` TEXT
);

CREATE TABLE IF NOT EXISTS Benutzer (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  LoginKurzel VARCHAR(50),
  DiktatKurzel VARCHAR(50),
  Anrede VARCHAR(50),
  Titel VARCHAR(50),
  Vorname VARCHAR(100),
  Name VARCHAR(100),
  Suchbegriff VARCHAR(100),
  Geschlecht INT,
  Geburtstag DATETIME,
  Telefon VARCHAR(50),
  Handy VARCHAR(50),
  Fax VARCHAR(50),
  eMail VARCHAR(255),
  ZimmerNr VARCHAR(50),
  Passwort VARCHAR(255),
  Unterschrift LONGBLOB,
  IstGruppe INT NOT NULL DEFAULT 0,
  IstInaktiv BOOLEAN NOT NULL DEFAULT FALSE,
  SuperAdmin BOOLEAN NOT NULL DEFAULT FALSE,
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS AktiveBenutzer (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Produkt VARCHAR(100),
  Benutzer VARCHAR(50),
  DisplayName VARCHAR(100),
  MAC VARCHAR(100),
  PrgVersion INT,
  IPAdresse VARCHAR(30),
  CurrentUser VARCHAR(50),
  Kuerzel VARCHAR(50),
  LogonDate DATETIME,
  SessionID INT UNSIGNED,
  NextHeartBeat DATETIME
);

CREATE TABLE IF NOT EXISTS LicenceInfo (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Salutation VARCHAR(100),
  Name1 VARCHAR(100),
  Name2 VARCHAR(100),
  Street VARCHAR(100),
  PLZ VARCHAR(20),
  City VARCHAR(100),
  CheckSum INT
);

CREATE TABLE IF NOT EXISTS LicenceData (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Product VARCHAR(100),
  VersionName VARCHAR(100),
  VersionID INT,
  MaxUser INT,
  CheckSum INT
);

CREATE TABLE IF NOT EXISTS Rechte (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Produkt VARCHAR(100),
  Bezeichnung VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS Benutzer_Rechte (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Benutzer CHAR(36),
  Recht CHAR(36),
  Wert INT
);

CREATE TABLE IF NOT EXISTS Benutzer_Gruppen (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  BenutzerLink CHAR(36),
  GruppeLink CHAR(36)
);

CREATE TABLE IF NOT EXISTS Nachrichten (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Absender VARCHAR(50),
  Benutzer VARCHAR(50),
  Nachricht TEXT,
  Datum DATETIME,
  CurrentUser VARCHAR(50),
  InfoArt INT
);

CREATE TABLE IF NOT EXISTS `System` (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  AppName VARCHAR(100),
  ID VARCHAR(100),
  Category VARCHAR(100),
  SettingType VARCHAR(50),
  aValue TEXT,
  Description VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS Applications (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  AppName VARCHAR(100)
);

-- ---------------------------------------------------------------- SolletorShared
CREATE DATABASE IF NOT EXISTS SolletorShared;
USE SolletorShared;

CREATE TABLE IF NOT EXISTS OutlookSyncro (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Person VARCHAR(50),
  eMail VARCHAR(255),
  altEXSUser VARCHAR(255),
  altEXSLogin VARCHAR(255),
  EWSConnectionIndex INT,
  NoCertCheck BOOLEAN,
  SyncExchange BOOLEAN NOT NULL DEFAULT FALSE,
  SyncNow BOOLEAN NOT NULL DEFAULT FALSE,
  SyncMaster BOOLEAN,
  SyncInterval INT NOT NULL DEFAULT 0,
  LastSync DATETIME,
  NextSync DATETIME,
  AbDatum DATETIME,
  SyncError TEXT,
  SyncErrCounter INT,
  KonfliktInfo TEXT,
  KalenderFolder VARCHAR(255),
  KalenderStoreID TEXT,
  KalenderEntryID TEXT,
  LastKalenderFolder VARCHAR(255),
  LastKalenderStoreID TEXT,
  LastKalenderEntryID TEXT,
  TerminNFOption BOOLEAN,
  TerminSyncModeOption INT,
  AuchPrivateTermine BOOLEAN,
  JobFolder VARCHAR(255),
  JobStoreID TEXT,
  JobEntryID TEXT,
  LastJobFolder VARCHAR(255),
  LastJobStoreID TEXT,
  LastJobEntryID TEXT,
  AufgabeNFOption BOOLEAN,
  JobSyncModeOption INT,
  JobDone BOOLEAN,
  NoFristenSync BOOLEAN,
  KontaktFolder VARCHAR(255),
  KontaktStoreID TEXT,
  KontaktEntryID TEXT,
  LastKontaktFolder VARCHAR(255),
  LastKontaktStoreID TEXT,
  LastKontaktEntryID TEXT,
  KontaktSyncModeOption INT,
  SyncActiveOption VARCHAR(20),
  KontaktVollstaendig BOOLEAN,
  KontaktAdressen BOOLEAN,
  KontaktKanzleien BOOLEAN,
  EmailAdressenHolen BOOLEAN,
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS Termine (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Person VARCHAR(50),
  Datum DATETIME,
  Beginn VARCHAR(5),
  Dauer INT,
  EndeDatum DATETIME,
  AllDayEvent BOOLEAN,
  MoreDayEvent BOOLEAN,
  Stichwort VARCHAR(255),
  Ort VARCHAR(255),
  Memo LONGBLOB,
  AutomatikBetreff VARCHAR(255),
  AutomatikMemo LONGBLOB,
  Klasse INT,
  Ident INT,
  IsPrivate BOOLEAN,
  IsMeeting BOOLEAN,
  Geloescht BOOLEAN NOT NULL DEFAULT FALSE,
  SperreVorher VARCHAR(5),
  SperreNachher VARCHAR(5),
  ReminderSet BOOLEAN,
  ReminderDateTime DATETIME,
  ReminderMinutesBeforeStart INT,
  OLLinkID VARCHAR(255),
  NachfolgerLink CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  Vorgaengerlink CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  TerminSerieLink CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  TerminSerieAusnahme BOOLEAN NOT NULL DEFAULT FALSE,
  TeilnehmerListOID CHAR(36),
  AttendeeLink CHAR(36),
  AttendeeIsRessource BOOLEAN,
  AttendeeState INT,
  AdressAnsprechpartner VARCHAR(255),
  AdressRufnummer VARCHAR(100),
  AddOn1_Link CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  AddOn1_Art INT,
  AddOn2_Link CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  AddOn2_Art INT,
  AddOn3_Link CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  AddOn3_Art INT,
  KonvHlpGUID VARCHAR(38),
  StandortID CHAR(36),
  CurrentUser VARCHAR(50),
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS TerminSerie (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  TerminLink CHAR(36),
  Person VARCHAR(50),
  RecurrenceType INT,
  `Interval` INT,
  PatternInterval INT,
  DayOfWeekMask INT,
  DayOfMonth INT,
  MonthOfYear INT,
  Instance INT,
  Occurrences INT,
  NoEndDate BOOLEAN,
  PatternStartDate DATETIME,
  PatternEndDate DATETIME,
  StartTime DATETIME,
  EndTime DATETIME,
  Duration INT,
  Regenerate BOOLEAN,
  Geloescht BOOLEAN NOT NULL DEFAULT FALSE,
  StandortID CHAR(36),
  CurrentUser VARCHAR(50),
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS TerminAusnahmen (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  TerminLink CHAR(36),
  TerminSerieLink CHAR(36),
  OriginalDate DATETIME,
  Deleted BOOLEAN NOT NULL DEFAULT FALSE,
  StandortID CHAR(36),
  CurrentUser VARCHAR(50),
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS TerminKlassen (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  idxDB INT,
  TK_ID INT,
  Description VARCHAR(255),
  FixCaption BOOLEAN NOT NULL DEFAULT FALSE,
  FixColor BOOLEAN NOT NULL DEFAULT FALSE,
  BackgroundColor INT,
  isActive BOOLEAN NOT NULL DEFAULT TRUE,
  UseCourt BOOLEAN,
  UseReport BOOLEAN,
  IsDeleted BOOLEAN
);

CREATE TABLE IF NOT EXISTS Jobs (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  FuerPerson VARCHAR(50),
  Kurzhinweis VARCHAR(255),
  Aufgabe LONGBLOB,
  Art INT,
  DokArt INT,
  Status INT,
  Prioritaet INT,
  Privat BOOLEAN,
  Fortschritt INT,
  Zeitpunkt DATETIME,
  Frist DATETIME,
  PopUp BOOLEAN,
  PopUpTime DATETIME,
  PoppedUp BOOLEAN,
  erledigt BOOLEAN NOT NULL DEFAULT FALSE,
  ErledigtVon VARCHAR(50),
  ErledigtAm DATETIME,
  gelesen BOOLEAN,
  Ruckmeldung INT,
  QuickJobDate1 DATETIME,
  QuickJobDate2 DATETIME,
  OLLinkID VARCHAR(255),
  MasterApp VARCHAR(100),
  MasterArt INT,
  MasterLink CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  AdressBezeichnung VARCHAR(255),
  AdressAnsprechpartner VARCHAR(255),
  AdressRufnummer VARCHAR(100),
  AddOn1_Link CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  AddOn1_Art INT,
  AddOn2_Link CHAR(36),
  AddOn2_Art INT,
  KonvHlpGUID VARCHAR(38),
  KonvHlpInt1 INT,
  KonvHlpInt2 INT,
  KonvHlpInt3 INT,
  OrigIntId INT,
  StandortID CHAR(36),
  CurrentUser VARCHAR(50),
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS Fristen (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  FuerPerson VARCHAR(50),
  SBRA VARCHAR(50),
  SBPersonal VARCHAR(50),
  Grund VARCHAR(255),
  Bemerkung TEXT,
  Sache VARCHAR(255),
  SacheKey VARCHAR(100),
  AktenArt INT,
  AktenLink CHAR(36) NOT NULL DEFAULT '00000000-0000-0000-0000-000000000000',
  VorFrist DATETIME,
  Ablauf DATETIME,
  Status INT NOT NULL DEFAULT 0,
  Ident INT,
  AutoFlag BOOLEAN,
  ErledigtVon VARCHAR(50) NOT NULL DEFAULT '',
  ErledigtAm DATETIME,
  GeprueftVon VARCHAR(50),
  GeprueftAm DATETIME,
  CurrentUser VARCHAR(50),
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS Adressen (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  AnredeA VARCHAR(100),
  Titel VARCHAR(100),
  Vorname VARCHAR(100),
  Name1 VARCHAR(255),
  Name2 VARCHAR(255),
  MatchCode VARCHAR(100),
  Suchbegriff VARCHAR(100),
  Strasse VARCHAR(255),
  PLZ VARCHAR(20),
  Ort VARCHAR(100),
  Land VARCHAR(100),
  IXStrasse VARCHAR(255),
  IXOrt VARCHAR(100),
  Tel VARCHAR(50),
  Tel1 VARCHAR(50),
  Tel2 VARCHAR(50),
  TelP VARCHAR(50),
  Funk VARCHAR(50),
  FAX VARCHAR(50),
  EMail VARCHAR(255),
  URL VARCHAR(255),
  URLAdresse VARCHAR(255),
  WebAdresse VARCHAR(255),
  SozDat_Geburtstag DATETIME,
  Memo TEXT,
  CurrentUser VARCHAR(50),
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

-- read by the contact sync with the same columns as Adressen
CREATE TABLE IF NOT EXISTS Anwaelte LIKE Adressen;

CREATE TABLE IF NOT EXISTS Arbeitsverhaeltnisse (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  AdressLink CHAR(36),
  Name1 VARCHAR(255),
  Name2 VARCHAR(255),
  Strasse VARCHAR(255),
  PLZ VARCHAR(20),
  Ort VARCHAR(100),
  CreateDate DATETIME,
  CreateUser VARCHAR(50),
  LastChangeDate DATETIME,
  LastChangeUser VARCHAR(50)
);

-- the service only checks that these exist
CREATE TABLE IF NOT EXISTS BeTb (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS SyncOutlook (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS P (AutoRel CHAR(36) NOT NULL PRIMARY KEY);

-- ---------------------------------------------------------------- aliases no job reads tables from
CREATE DATABASE IF NOT EXISTS FixData;
CREATE DATABASE IF NOT EXISTS BELTELIOAssist;
