#!/usr/bin/env bash
# Stand-in for SQL Server: starts MariaDB and the TDS stand-in (stubs/sqlserver) in front of it.
# MariaDB: data in $KTV_RUN/mariadb, 127.0.0.1:3307, own socket. Stand-in: 127.0.0.1:1433.
# Loads cylerel.galbezo.dal/sql/schema.sql through the stand-in when database ktv has no tables.
# Idempotent: what is already running is left alone. Pids in $KTV_RUN/<name>.pid, logs in $KTV_RUN.
set -euo pipefail

ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=${KTV_RUN:-/tmp/ktv-run}
DB_PORT=${KTV_DB_PORT:-3307}
TDS_PORT=${KTV_TDS_PORT:-1433}
DB_NAME=${KTV_DB_NAME:-ktv}
DATA=$RUN/mariadb
SOCK=$RUN/mariadb.sock
CNF=$RUN/mariadb.cnf
SCHEMA=$ROOT/cylerel.galbezo.dal/sql/schema.sql
PROJ=$ROOT/stubs/sqlserver
DLL=$PROJ/bin/Release/net10.0/sqlserver.dll
MYSQL_CS="Server=127.0.0.1;Port=$DB_PORT;User ID=ktv;Password=ktv;Database=$DB_NAME"
mkdir -p "$RUN"

running() { [ -f "$RUN/$1.pid" ] && kill -0 "$(cat "$RUN/$1.pid")" 2>/dev/null; }
port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
sql() { mariadb --defaults-file="$CNF" -uroot -N -B "$@"; }

# ---- MariaDB ----
cat > "$CNF" <<EOF
[client]
socket=$SOCK
port=$DB_PORT
[mariadbd]
datadir=$DATA
socket=$SOCK
port=$DB_PORT
bind-address=127.0.0.1
pid-file=$RUN/mariadbd.pidfile
log-error=$RUN/mariadb.log
lower_case_table_names=1
character-set-server=utf8mb4
collation-server=utf8mb4_general_ci
sql_mode=NO_BACKSLASH_ESCAPES,NO_ENGINE_SUBSTITUTION
skip-name-resolve
innodb_buffer_pool_size=128M
max_connections=300
EOF

if [ ! -d "$DATA/mysql" ]; then
  echo "db-start: creating MariaDB data directory $DATA"
  rm -rf "$DATA"; mkdir -p "$DATA"
  mariadb-install-db --defaults-file="$CNF" --user=root --skip-test-db >"$RUN/mariadb-install.log" 2>&1 \
    || { echo "db-start: mariadb-install-db failed, see $RUN/mariadb-install.log" >&2; exit 1; }
fi

if running mariadb; then
  echo "db-start: MariaDB already running (pid $(cat "$RUN/mariadb.pid"))"
else
  echo "db-start: starting MariaDB on 127.0.0.1:$DB_PORT"
  nohup mariadbd --defaults-file="$CNF" --user=root >>"$RUN/mariadb.out" 2>&1 </dev/null &
  echo $! >"$RUN/mariadb.pid"
fi
for _ in $(seq 1 120); do
  mariadb-admin --defaults-file="$CNF" -uroot ping >/dev/null 2>&1 && break
  running mariadb || { echo "db-start: MariaDB exited, see $RUN/mariadb.log" >&2; exit 1; }
  sleep 0.5
done
mariadb-admin --defaults-file="$CNF" -uroot ping >/dev/null 2>&1 || { echo "db-start: MariaDB does not answer" >&2; exit 1; }

sql -e "CREATE DATABASE IF NOT EXISTS \`$DB_NAME\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'ktv'@'127.0.0.1' IDENTIFIED BY 'ktv';
CREATE USER IF NOT EXISTS 'ktv'@'localhost' IDENTIFIED BY 'ktv';
GRANT ALL ON *.* TO 'ktv'@'127.0.0.1';
GRANT ALL ON *.* TO 'ktv'@'localhost';"

# ---- the stand-in ----
if [ ! -f "$DLL" ] || [ -n "$(find "$PROJ" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$DLL")" ]; then
  echo "db-start: building stubs/sqlserver"
  dotnet build "$PROJ" -c Release --nologo -v q >"$RUN/sqlserver-build.log" 2>&1 \
    || { echo "db-start: build failed, see $RUN/sqlserver-build.log" >&2; exit 1; }
fi

if running sqlserver; then
  echo "db-start: SQL Server stand-in already running (pid $(cat "$RUN/sqlserver.pid"))"
else
  if port_open "$TDS_PORT"; then echo "db-start: port $TDS_PORT is taken by another process" >&2; exit 1; fi
  echo "db-start: starting the SQL Server stand-in on 127.0.0.1:$TDS_PORT"
  nohup dotnet "$DLL" --port "$TDS_PORT" --mysql "$MYSQL_CS" --database "$DB_NAME" >>"$RUN/sqlserver.log" 2>&1 </dev/null &
  echo $! >"$RUN/sqlserver.pid"
fi
for _ in $(seq 1 60); do
  port_open "$TDS_PORT" && break
  running sqlserver || { echo "db-start: stand-in exited, see $RUN/sqlserver.log" >&2; exit 1; }
  sleep 0.5
done
port_open "$TDS_PORT" || { echo "db-start: stand-in does not listen on $TDS_PORT" >&2; exit 1; }

# ---- schema ----
TABLES=$(sql -e "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA='$DB_NAME'")
if [ "$TABLES" != "0" ]; then
  echo "db-start: database $DB_NAME has $TABLES tables"
elif [ ! -f "$SCHEMA" ]; then
  echo "db-start: $SCHEMA not found, database $DB_NAME left empty"
else
  echo "db-start: loading $SCHEMA through the stand-in"
  dotnet "$DLL" --load "$SCHEMA" --mysql "$MYSQL_CS" --database "$DB_NAME" >>"$RUN/schema-load.log" 2>&1 \
    || { echo "db-start: schema load failed, see $RUN/schema-load.log; database $DB_NAME emptied again" >&2
         sql -e "DROP DATABASE \`$DB_NAME\`; CREATE DATABASE \`$DB_NAME\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci"
         exit 1; }
fi
echo "db-start: ready: Data Source=127.0.0.1,$TDS_PORT;Initial Catalog=$DB_NAME;User ID=sa;Password=x;Enlist=false"
