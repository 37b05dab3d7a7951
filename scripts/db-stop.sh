#!/usr/bin/env bash
# Stand-in for SQL Server: stops what scripts/db-start.sh started (the TDS stand-in, then MariaDB),
# by the pids in $KTV_RUN/<name>.pid only. Stopping what is not running is a no-op.
set -uo pipefail
RUN=${KTV_RUN:-/tmp/ktv-run}

stop() {
  local f="$RUN/$1.pid" pid
  [ -f "$f" ] || return 0
  pid=$(cat "$f")
  if kill -0 "$pid" 2>/dev/null; then
    echo "db-stop: stopping $1 (pid $pid)"
    kill "$pid" 2>/dev/null
    for _ in $(seq 1 60); do kill -0 "$pid" 2>/dev/null || break; sleep 0.5; done
    if kill -0 "$pid" 2>/dev/null; then echo "db-stop: $1 did not stop, killing"; kill -9 "$pid" 2>/dev/null; fi
  fi
  rm -f "$f"
}

stop sqlserver
stop mariadb
