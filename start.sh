#!/usr/bin/env bash
# Starts the site on 127.0.0.1: fastcgi-mono-server4 behind nginx. Installs nothing (see README).
#   ./start.sh [port]   start (default port 8080, FastCGI on port+1000 or FCGI_PORT); makes the
#                       database from App_Data/VDCCMS4.sql if missing
#   ./start.sh stop     stop both servers by their pids
# SITE_ROOT (default src/MVC/NET) and RUN_DIR (default .run) choose the web root and the folder
# of pids, logs and temporary files.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "${SITE_ROOT:-$here/src/MVC/NET}" && pwd)
run=${RUN_DIR:-$here/.run}
mkdir -p "$run/tmp" "$run/nginx"

stop() { # waits for each to end, so that a start right after finds its ports free
  for p in nginx fastcgi; do
    [ -f "$run/$p.pid" ] || continue
    pid=$(cat "$run/$p.pid"); kill "$pid" 2>/dev/null || true
    for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    rm -f "$run/$p.pid"
  done
}
if [ "${1:-}" = stop ]; then stop; echo "stopped"; exit 0; fi

port=${1:-8080}
fcgi=${FCGI_PORT:-$((port + 1000))}
stop

db="$root/App_Data/VDCCMS4.db"
[ -f "$db" ] || sqlite3 "$db" < "$root/App_Data/VDCCMS4.sql"
mkdir -p "$root"/Content/upload/{news,slider,popup,video}

cat > "$run/nginx/nginx.conf" <<CONF
daemon off;
pid $run/nginx/nginx.pid;
error_log $run/nginx/error.log;
events { worker_connections 64; }
http {
  access_log $run/nginx/access.log;
  client_body_temp_path $run/nginx/body;
  fastcgi_temp_path $run/nginx/fastcgi;
  proxy_temp_path $run/nginx/proxy;
  uwsgi_temp_path $run/nginx/uwsgi;
  scgi_temp_path $run/nginx/scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$port;
    root $root;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF

export TMPDIR="$run/tmp" MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$fcgi >"$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx/nginx.conf" >"$run/nginx.log" 2>&1 &
echo $! > "$run/nginx.pid"
for _ in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$fcgi) 2>/dev/null && break; sleep 0.2; done
echo "site: http://127.0.0.1:$port/"
