-- Tables of the application databases that the sync reads (case files for the appointment, task and
-- deadline texts, the SOLLETOR32 address tables). db/setup.sh loads this file into every application
-- alias (SolletorApp, WinEvviren, InsoEvviren, SOLLETOR32, appData), because which alias serves which
-- application is a setting (option/RacSys.ini SolletorAppAlias, SolletorAppName).
-- Idempotent: existing tables are left as they are.

-- WinEVVIREN
CREATE TABLE IF NOT EXISTS Akten (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Sache VARCHAR(255),
  RegNr VARCHAR(50),
  Referat VARCHAR(50),
  LastChangeDate DATETIME
);

CREATE TABLE IF NOT EXISTS Notarakten (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Sache VARCHAR(255),
  RegisterNr VARCHAR(50),
  NotariatNr VARCHAR(50),
  Referat VARCHAR(50),
  LastChangeDate DATETIME
);

-- InsoEVVIREN
CREATE TABLE IF NOT EXISTS InsoAkte (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Sache VARCHAR(255),
  Suchbegriff VARCHAR(100),
  GIS BOOLEAN NOT NULL DEFAULT FALSE,
  LastChangeDate DATETIME
);

-- SOLLETOR32: the address tables behind the task texts
CREATE TABLE IF NOT EXISTS SOLLETORKunden (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Name1 VARCHAR(255),
  Name2 VARCHAR(255),
  Strasse VARCHAR(255),
  PLZ VARCHAR(20),
  Ort VARCHAR(100),
  Land VARCHAR(100),
  Tel1 VARCHAR(50),
  Tel2 VARCHAR(50),
  Fax VARCHAR(50),
  Funk VARCHAR(50),
  EMail VARCHAR(255),
  URL VARCHAR(255)
);
CREATE TABLE IF NOT EXISTS Haendler LIKE SOLLETORKunden;
CREATE TABLE IF NOT EXISTS XKunden LIKE SOLLETORKunden;
CREATE TABLE IF NOT EXISTS DEMALKunden LIKE SOLLETORKunden;

CREATE TABLE IF NOT EXISTS Interessenten (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Name1 VARCHAR(255),
  Name2 VARCHAR(255),
  Strasse VARCHAR(255),
  PLZ VARCHAR(20),
  Ort VARCHAR(100),
  Land VARCHAR(100),
  Tel1 VARCHAR(50),
  Tel2 VARCHAR(50),
  Fax VARCHAR(50),
  Funk VARCHAR(50),
  eMail VARCHAR(255),
  web VARCHAR(255)
);

CREATE TABLE IF NOT EXISTS Adressen (
  AutoRel CHAR(36) NOT NULL PRIMARY KEY,
  Titel VARCHAR(100),
  Vorname VARCHAR(100),
  Name1 VARCHAR(255),
  Name2 VARCHAR(255),
  Name3 VARCHAR(255),
  Name4 VARCHAR(255),
  Strasse VARCHAR(255),
  PLZ VARCHAR(20),
  Ort VARCHAR(100),
  Land VARCHAR(100),
  Tel1 VARCHAR(50),
  Tel2 VARCHAR(50),
  Fax VARCHAR(50),
  Funk VARCHAR(50),
  EMail VARCHAR(255),
  URL VARCHAR(255)
);

-- the service only checks that these exist
CREATE TABLE IF NOT EXISTS Termine (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS Outlook (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS K (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS Kx (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS I (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS Ix (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS H (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
CREATE TABLE IF NOT EXISTS Hx (AutoRel CHAR(36) NOT NULL PRIMARY KEY);
