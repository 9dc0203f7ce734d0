#!/usr/bin/env bash
# Builds the screen, creates the database from src/UID02114A.sql when it is missing, and serves the
# screen with fastcgi-mono-server4 behind nginx, both on 127.0.0.1. Ctrl-C stops both.
set -e
here=$(cd "$(dirname "$0")" && pwd)
export IXLELIN_DB=${IXLELIN_DB:-$here/UID02114A.db}
dotnet build "$here/src" -nologo -v quiet
[ -f "$IXLELIN_DB" ] || sqlite3 "$IXLELIN_DB" < "$here/src/UID02114A.sql"
run=$(mktemp -d)
web() { nginx -p "$run" -c "$here/nginx.conf" -g "pid $run/nginx.pid;" "$@"; }
fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:9000 &
web
trap 'web -s stop; kill $!' EXIT
echo "Open http://127.0.0.1:8080/UID02114A.aspx?ZZLiveBlock=DEMO"
wait
