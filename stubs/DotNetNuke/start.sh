#!/usr/bin/env bash
# Stand-in for the DNN host's web server setup: builds the modules (and so the stand-ins) if needed, lays the
# site out in .site/ (Site/ files, bin/, DesktopModules/<Module> -> the modules' src/; App_Data/ and Portals/
# are kept across restarts), then serves it with fastcgi-mono-server4 behind nginx on 127.0.0.1:${PORT:-8080}. Ctrl-C stops both.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/../.." && pwd)"
SITE="$ROOT/.site"
RUN="$SITE/App_Data/server"
PORT="${PORT:-8080}"
FASTCGI_PORT="${FASTCGI_PORT:-$((PORT + 1000))}"
MODULES="CyroRen:001_AlteLorModulesCyroRen DorraTia:002_AlteLorModulesDorraTia AlviFen:003_AlteLorModulesAlviFen"

# Build when a source or project file is newer than the last build.
mkdir -p "$RUN/logs" "$RUN/tmp"
if [ ! -e "$RUN/built" ] || [ -n "$(find "$ROOT" \( -path "$SITE" -o -path "$ROOT/tests" -o -name bin -o -name obj -o -name .git \) -prune -o \
        \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' \) -newer "$RUN/built" -print -quit)" ]; then
    # the module projects bring in the stand-ins; the tests are not part of the site
    for project in "$ROOT"/00*/*.csproj; do dotnet build "$project" -nologo -v q; done
    touch "$RUN/built"
fi

# Lay out the site.
mkdir -p "$SITE/bin" "$SITE/DesktopModules" "$SITE/App_Data" "$SITE/Portals/0"
for file in "$ROOT"/stubs/DotNetNuke/Site/*; do ln -sfn "$file" "$SITE/$(basename "$file")"; done
rm -f "$SITE"/bin/*
for dir in "$ROOT"/stubs/*/bin/Debug/net48 "$ROOT"/00*/bin/Debug/net48; do
    [ -d "$dir" ] && cp -f "$dir"/*.dll "$dir"/*.pdb "$SITE/bin/" 2>/dev/null || true
done
for module in $MODULES; do
    ln -sfn "$ROOT/${module#*:}/src" "$SITE/DesktopModules/${module%%:*}"
done

# nginx in front of fastcgi-mono-server4.
cat > "$RUN/nginx.conf" <<EOF
worker_processes 1;
user $(id -un) $(id -gn);
pid $RUN/nginx.pid;
error_log $RUN/logs/nginx-error.log;
events { worker_connections 64; }
http {
    access_log $RUN/logs/nginx-access.log;
    client_body_temp_path $RUN/tmp/body;
    fastcgi_temp_path $RUN/tmp/fastcgi;
    proxy_temp_path $RUN/tmp/proxy;
    uwsgi_temp_path $RUN/tmp/uwsgi;
    scgi_temp_path $RUN/tmp/scgi;
    client_max_body_size 64m;
    server {
        listen 127.0.0.1:$PORT;
        root $SITE;
        index Default.aspx;
        location / {
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_index Default.aspx;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
EOF

mono_pid=""; nginx_pid=""
stop() {
    trap - INT TERM EXIT
    echo "Stopping the site..."
    for pid in $nginx_pid $mono_pid; do
        kill "$pid" 2>/dev/null || true
        wait "$pid" 2>/dev/null || true
    done
    exit "$1"
}
trap 'stop $?' EXIT
trap 'stop 0' INT TERM

cd "$SITE"
fastcgi-mono-server4 --applications=/:"$SITE" --socket=tcp:127.0.0.1:"$FASTCGI_PORT" --printlog --loglevels=Standard \
    >>"$RUN/logs/mono.log" 2>&1 &
mono_pid=$!
nginx -p "$RUN" -c "$RUN/nginx.conf" -g 'daemon off;' &
nginx_pid=$!

echo "Starting (logs in $RUN/logs/)..."
for _ in $(seq 1 120); do
    if ! kill -0 "$mono_pid" 2>/dev/null || ! kill -0 "$nginx_pid" 2>/dev/null; then
        echo "The server stopped; see $RUN/logs/." >&2
        exit 1
    fi
    code="$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/Default.aspx" || true)"
    [ "$code" != "000" ] && [ "$code" != "502" ] && break
    sleep 1
done
echo "Site running at http://127.0.0.1:$PORT/Default.aspx (Ctrl-C stops it)"
wait -n "$mono_pid" "$nginx_pid" || true
echo "A server stopped; see $RUN/logs/." >&2
exit 1
