#!/usr/bin/env bash
# Starts MariaDB on this machine as the database behind the NexusDB stand-in and loads the schema.
# Run as root (no systemd needed). Idempotent: a server already running with these settings is kept,
# existing tables are kept, and brought to the link columns' current definition.
#  - port 16000: the port ServerInfo puts into every connection string (RacSys.ini says the same);
#  - lower_case_table_names=1: table and database names case-insensitive, as in NexusDB
#    (the code writes e.g. "Fixdata." for the alias FixData);
#  - user dbuser with ServerInfo's built-in password.
set -euo pipefail
cd "$(dirname "$0")"

PORT=16000
SOCK=/run/mysqld/mysqld.sock
APP_DBS="SolletorApp WinEvviren InsoEvviren SOLLETOR32 appData"
ALL_DBS="RacSys SolletorShared FixData BELTELIOAssist $APP_DBS"

sql() { mariadb --protocol=socket -S "$SOCK" -uroot "$@"; }
settings() { sql -N -e "select concat(@@port, ' ', @@lower_case_table_names)" 2>/dev/null; }

state=$(settings || true)
if [ -n "$state" ] && [ "$state" != "$PORT 1" ]; then
  # e.g. started by the package's init script with the defaults
  echo "MariaDB runs with port/lower_case_table_names $state, restarting it with $PORT 1"
  mariadb-admin --protocol=socket -S "$SOCK" -uroot shutdown
  for _ in $(seq 60); do [ -S "$SOCK" ] || break; sleep 1; done
  state=""
fi

if [ -z "$state" ]; then
  mkdir -p /run/mysqld
  chown mysql:mysql /run/mysqld
  [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql --datadir=/var/lib/mysql >/dev/null
  setsid nohup mysqld_safe --user=mysql --port="$PORT" --lower-case-table-names=1 >/dev/null 2>&1 < /dev/null &
  for _ in $(seq 60); do state=$(settings || true); [ -n "$state" ] && break; sleep 1; done
  [ -n "$state" ] || { echo "MariaDB did not start (see /var/log/mysql or syslog)" >&2; exit 1; }
fi

sql < schema.sql
# databases made by an earlier schema: the link columns the sync casts to Guid hold the empty GUID for "no link"
e="'00000000-0000-0000-0000-000000000000'"
link="CHAR(36) NOT NULL DEFAULT $e"
sql SolletorShared <<SQL
UPDATE Termine SET NachfolgerLink = IFNULL(NachfolgerLink, $e), Vorgaengerlink = IFNULL(Vorgaengerlink, $e),
  TerminSerieLink = IFNULL(TerminSerieLink, $e), AddOn1_Link = IFNULL(AddOn1_Link, $e), AddOn2_Link = IFNULL(AddOn2_Link, $e),
  AddOn3_Link = IFNULL(AddOn3_Link, $e);
ALTER TABLE Termine MODIFY NachfolgerLink $link, MODIFY Vorgaengerlink $link, MODIFY TerminSerieLink $link,
  MODIFY AddOn1_Link $link, MODIFY AddOn2_Link $link, MODIFY AddOn3_Link $link;
UPDATE Jobs SET MasterLink = IFNULL(MasterLink, $e), AddOn1_Link = IFNULL(AddOn1_Link, $e);
ALTER TABLE Jobs MODIFY MasterLink $link, MODIFY AddOn1_Link $link;
UPDATE Fristen SET AktenLink = IFNULL(AktenLink, $e);
ALTER TABLE Fristen MODIFY AktenLink $link;
SQL
for db in $APP_DBS; do
  sql -e "CREATE DATABASE IF NOT EXISTS $db"
  sql "$db" < app-schema.sql
done

# ServerInfo's defaults: user dbuser, password "<password>", server localhost
for host in localhost 127.0.0.1 ::1; do
  sql -e "CREATE USER IF NOT EXISTS 'dbuser'@'$host' IDENTIFIED BY '<password>'"
  for db in $ALL_DBS; do
    sql -e "GRANT ALL PRIVILEGES ON $db.* TO 'dbuser'@'$host'"
  done
done

echo "MariaDB ready on port $PORT (databases: $ALL_DBS)"
