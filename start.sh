#!/usr/bin/env bash
# Builds screen UID02206B into web/bin and serves it on http://127.0.0.1:8080 with Debian's
# fastcgi-mono-server4 behind nginx; Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/UID02206B.csproj -c Release -o web/bin -nologo -v quiet
mkdir -p web/App_Data
[ -f web/App_Data/ixlelin.db ] || sqlite3 web/App_Data/ixlelin.db < db/ixlelin.sql

run=/tmp/uid02206b-nginx
mkdir -p "$run"
cat > "$run/nginx.conf" <<CONF
daemon off;
worker_processes 1;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:8080;
        root $PWD/web;
        location / {
            include /etc/nginx/fastcgi.conf;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF

fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:9000 &
mono_pid=$!
nginx -c "$run/nginx.conf" &
nginx_pid=$!
trap 'kill $nginx_pid $mono_pid 2>/dev/null; wait' INT TERM EXIT
echo "Open http://127.0.0.1:8080/UID02206B.ashx?ZZLiveBlock=DEMO&ZZPanels\$UID02206A\$XARE_NO=RV2612001"
wait
