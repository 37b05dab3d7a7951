#!/usr/bin/env bash
# Starts the whole program on this machine: MariaDB and the SQL Server stand-in (schema loaded into an
# empty database), CUPS with the ticket printer queues, the outside-services stand-in, then
# fastcgi-mono-server4 and nginx on 127.0.0.1.
# Every process started here has its pid in $KTV_RUN; scripts/stop.sh stops them by those pids.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=${KTV_RUN:-/tmp/ktv-run}
PORT=${KTV_PORT:-8080}
FCGI=${KTV_FCGI_PORT:-9000}
SITE=$ROOT/cylerel.galbezo.webservice
export KTV_RUN=$RUN MONO_IOMAP=all DISPLAY=${DISPLAY:-:99}
mkdir -p "$RUN/log"

running() { [ -f "$RUN/$1.pid" ] && kill -0 "$(cat "$RUN/$1.pid")" 2>/dev/null; }
wait_port() { for _ in $(seq 1 120); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.5; done; echo "start: port $1 did not open" >&2; return 1; }

[ -f "$SITE/bin/cylerel.galbezo.webservice.dll" ] || dotnet build "$ROOT/ktv.slnx" -nologo -v q

bash "$ROOT/scripts/db-start.sh"
bash "$ROOT/scripts/printers.sh"
bash "$ROOT/scripts/outside-start.sh"

if ! running fastcgi; then
  (cd "$SITE" && exec fastcgi-mono-server4 --applications=/:"$SITE" --socket=tcp:127.0.0.1:"$FCGI" \
      >"$RUN/fastcgi.log" 2>&1) &
  echo $! > "$RUN/fastcgi.pid"
  wait_port "$FCGI"
fi

if ! running nginx; then
  mkdir -p "$RUN/nginx-body"
  sed -e "s#@RUN@#$RUN#g" -e "s#@PORT@#$PORT#g" -e "s#@SITE@#$SITE#g" -e "s#@FCGI@#$FCGI#g" \
      "$SITE/nginx.conf" > "$RUN/nginx.conf"
  nginx -c "$RUN/nginx.conf" -p "$RUN" 2>>"$RUN/nginx-error.log"
  wait_port "$PORT"
fi

echo "Web service: http://127.0.0.1:$PORT/WebServiceEx.asmx"
echo "Stop with: bash scripts/stop.sh"
