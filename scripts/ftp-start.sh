#!/usr/bin/env bash
# FTP server for FtpHelper (002 ftp/): Debian's vsftpd on 127.0.0.1:$KTV_FTP_PORT (2121), own config in
# $KTV_RUN/vsftpd.conf, anonymous login (any password) with upload, list, download and delete in the
# folder "ktv" (ftp://127.0.0.1:2121/ktv/, files in $KTV_RUN/ftp/ktv). Pid in $KTV_RUN/vsftpd.pid;
# stop with: kill "$(cat $KTV_RUN/vsftpd.pid)". Idempotent: a running server is left alone.
set -euo pipefail
RUN=${KTV_RUN:-/tmp/ktv-run}
PORT=${KTV_FTP_PORT:-2121}
CONF=$RUN/vsftpd.conf
mkdir -p "$RUN"
running() { [ -f "$RUN/vsftpd.pid" ] && kill -0 "$(cat "$RUN/vsftpd.pid")" 2>/dev/null; }
port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

if running; then echo "ftp-start: vsftpd already running (pid $(cat "$RUN/vsftpd.pid"))"; exit 0; fi
if port_open "$PORT"; then echo "ftp-start: port $PORT is taken by another process" >&2; exit 1; fi

# The anonymous root stays root's and read-only (vsftpd refuses a writable chroot); "ktv" inside it
# belongs to the ftp user, which anonymous sessions run as.
mkdir -p "$RUN/ftp/ktv" "$RUN/vsftpd-empty"
chmod 755 "$RUN/ftp" "$RUN/vsftpd-empty"
chown ftp:ftp "$RUN/ftp/ktv"

cat > "$CONF" <<EOF
listen=YES
listen_ipv6=NO
listen_address=127.0.0.1
listen_port=$PORT
background=NO
anonymous_enable=YES
no_anon_password=YES
local_enable=NO
write_enable=YES
anon_upload_enable=YES
anon_mkdir_write_enable=YES
anon_other_write_enable=YES
anon_world_readable_only=NO
anon_umask=022
anon_root=$RUN/ftp
secure_chroot_dir=$RUN/vsftpd-empty
connect_from_port_20=NO
pasv_enable=YES
pasv_address=127.0.0.1
seccomp_sandbox=NO
xferlog_enable=YES
vsftpd_log_file=$RUN/vsftpd.log
EOF

echo "ftp-start: starting vsftpd on 127.0.0.1:$PORT"
nohup vsftpd "$CONF" >>"$RUN/vsftpd.out" 2>&1 </dev/null &
echo $! >"$RUN/vsftpd.pid"
for _ in $(seq 1 40); do
  port_open "$PORT" && break
  running || { echo "ftp-start: vsftpd exited, see $RUN/vsftpd.out" >&2; exit 1; }
  sleep 0.25
done
port_open "$PORT" || { echo "ftp-start: vsftpd does not listen on $PORT" >&2; exit 1; }
echo "ftp-start: ready: ftp://127.0.0.1:$PORT/ktv/ (user anonymous)"
