#!/usr/bin/env bash
# Builds everything and runs the tests. The tests use their own database (ktvtest, made anew from the
# schema each run) through the SQL Server stand-in, CUPS queues and an X display; what this script
# starts it stops at the end.
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all DISPLAY=${DISPLAY:-:99} KTV_RUN=${KTV_RUN:-/tmp/ktv-run}
dotnet build ktv.slnx -nologo
started=""
[ -f "$KTV_RUN/sqlserver.pid" ] && kill -0 "$(cat "$KTV_RUN/sqlserver.pid")" 2>/dev/null || started=1
[ -n "$started" ] && trap 'bash scripts/stop.sh >/dev/null 2>&1' EXIT
rm -rf "$KTV_RUN/log-tests"
bash scripts/db-start.sh >/dev/null
mariadb --defaults-file="$KTV_RUN/mariadb.cnf" -uroot -e "DROP DATABASE IF EXISTS ktvtest"
KTV_DB_NAME=ktvtest bash scripts/db-start.sh
bash scripts/printers.sh
bash scripts/ftp-start.sh
bash scripts/outside-start.sh
dotnet test ktv.slnx --no-build
