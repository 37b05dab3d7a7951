#!/usr/bin/env bash
# Stand-in for the ticket printers: cupsd with a cups-pdf queue for every printer name the data uses
# (baProduceSite.ComputerName in database $KTV_DB_NAME, default ktv), and the default queue KTV-Default.
# Run again after adding produce sites to add their queues. Each job lands as a PDF in ~/PDF of the
# user that prints (home from passwd; root: /root/PDF), named Untitled___1__enable-job_<CUPS job id>.pdf
# (Mono's PostScript has no document title), so a ticket is found by its text (pdftotext) or job id.
# 001's print classes make Windows Forms print dialogs, which need an X display: Xvfb on $DISPLAY.
set -euo pipefail
RUN=${KTV_RUN:-/tmp/ktv-run}
PPD=/usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
mkdir -p "$RUN"
running() { [ -f "$RUN/$1.pid" ] && kill -0 "$(cat "$RUN/$1.pid")" 2>/dev/null; }

if ! running xvfb; then
  Xvfb "${DISPLAY:-:99}" -screen 0 1024x768x24 -nolisten tcp >"$RUN/xvfb.log" 2>&1 &
  echo $! > "$RUN/xvfb.pid"
fi
if ! running cupsd; then
  /usr/sbin/cupsd -f >"$RUN/cupsd.log" 2>&1 &
  echo $! > "$RUN/cupsd.pid"
fi
for _ in $(seq 1 60); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done

queues="KTV-Default"
if [ -f "$RUN/mariadb.cnf" ]; then
  queues="$queues $(mariadb --defaults-file="$RUN/mariadb.cnf" -uroot -N -B "${KTV_DB_NAME:-ktv}" \
    -e "select distinct ComputerName from baProduceSite where ComputerName is not null and ComputerName<>''" 2>/dev/null || true)"
fi
for q in $queues; do
  lpstat -p "$q" >/dev/null 2>&1 || lpadmin -p "$q" -v cups-pdf:/ -E -P "$PPD"
done
lpadmin -d KTV-Default
