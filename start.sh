#!/usr/bin/env bash
# Serves a site folder (default src/EvneRo, built first) at http://127.0.0.1:PORT/ (default 8080):
# Mono's FastCGI ASP.NET server on FCGI_PORT (default PORT+1) behind nginx in the foreground.
# Usage: start.sh [SITE] [PORT] [FCGI_PORT]. Stopping the script stops both servers.
site=$(cd "${1:-$(dirname "$0")/src/EvneRo}" && pwd) || exit 1
port=${2:-8080}
fcgi=${3:-$((port + 1))}
tmp=$(mktemp -d)
chmod 755 "$tmp"
cat > "$tmp/nginx.conf" <<CONF
daemon off;
pid $tmp/nginx.pid;
error_log $tmp/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $tmp/body;
    fastcgi_temp_path $tmp/fastcgi;
    proxy_temp_path $tmp/proxy;
    uwsgi_temp_path $tmp/uwsgi;
    scgi_temp_path $tmp/scgi;
    client_max_body_size 512m;
    server {
        listen 127.0.0.1:$port;
        root $site;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$fcgi;
        }
    }
}
CONF
trap 'kill $pids 2>/dev/null; rm -rf "$tmp"' EXIT
trap 'exit 0' INT TERM
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi & pids=$!
nginx -p "$tmp" -c "$tmp/nginx.conf" & pids="$pids $!"
echo "EvneRo: http://localhost:$port/"
wait -n
