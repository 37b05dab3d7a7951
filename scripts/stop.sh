#!/usr/bin/env bash
# Stops what scripts/start.sh started, by the pids in $KTV_RUN.
RUN=${KTV_RUN:-/tmp/ktv-run}
for name in nginx fastcgi cupsd xvfb vsftpd outside; do
  f="$RUN/$name.pid"
  [ -f "$f" ] && kill "$(cat "$f")" 2>/dev/null
  rm -f "$f"
done
bash "$(dirname "$0")/db-stop.sh"
