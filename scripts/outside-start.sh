#!/usr/bin/env bash
# Stand-ins for the outside web services (WeChat, cloud ticket printer, Ele.me, short URL):
# stubs/outside/outside.py on 127.0.0.1:$KTV_OUTSIDE_PORT (8600, the port Web.config and
# tests/App.config name). Idempotent: pid in $KTV_RUN/outside.pid, log in $KTV_RUN/outside.log.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=${KTV_RUN:-/tmp/ktv-run}
PORT=${KTV_OUTSIDE_PORT:-8600}
mkdir -p "$RUN"
if [ -f "$RUN/outside.pid" ] && kill -0 "$(cat "$RUN/outside.pid")" 2>/dev/null; then exit 0; fi
KTV_RUN=$RUN nohup python3 "$ROOT/stubs/outside/outside.py" --port "$PORT" >>"$RUN/outside.log" 2>&1 </dev/null &
echo $! > "$RUN/outside.pid"
for _ in $(seq 1 40); do (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && exit 0; sleep 0.25; done
echo "outside-start: port $PORT did not open, see $RUN/outside.log" >&2; exit 1
