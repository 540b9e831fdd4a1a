#!/bin/bash
# Builds the SQL Server stand-in, creates the database when it is missing, and serves src/_Temp with
# fastcgi-mono-server4 behind nginx on 127.0.0.1:${PORT:-8080} until it is stopped.
set -e
cd "$(dirname "$0")"
root=$PWD/src/_Temp port=${PORT:-8080} run=$(mktemp -d)
mkdir -p "$root/bin" "$root/App_Data"
mcs -nologo -r:System.Data -r:Mono.Data.Sqlite -out:"$root/bin/TuanStu.Stubs.dll" stubs/SqlServer.cs
[ -f "$root/App_Data/TuanStu.db" ] || mono "$root/bin/TuanStu.Stubs.dll" db/TuanStu.sql "$root/App_Data/TuanStu.db"
cat > "$run/nginx.conf" <<CONF
user root;
daemon off;
pid $run/nginx.pid;
events {}
http {
    access_log off;
    charset utf-8;
    client_body_temp_path $run;
    server {
        listen 127.0.0.1:$port;
        root $root;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$run/fastcgi.socket;
        }
    }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap exit INT TERM
fastcgi-mono-server4 /applications=/:"$root" /socket=unix:"$run/fastcgi.socket" &
nginx -p "$run" -e "$run/error.log" -c "$run/nginx.conf" &
wait
