#!/usr/bin/env bash
# Builds if needed, then serves src/TestModalPopup at http://127.0.0.1:${PORT:-8080}/page1.aspx through
# fastcgi-mono-server4 behind nginx; stopping this script stops both.
set -eu
cd "$(dirname "$0")"
PORT=${PORT:-8080}
ROOT=$PWD/src/TestModalPopup
dotnet build "$ROOT" --nologo -v q
RUN=$(mktemp -d)
chmod 755 "$RUN"
sed -e "s|@PORT@|$PORT|" -e "s|@ROOT@|$ROOT|" -e "s|@SOCKET@|$RUN/fcgi.sock|" nginx.conf > "$RUN/nginx.conf"
# umask 0: the nginx workers, which run as another user, must be able to write to the socket.
(umask 0; exec fastcgi-mono-server4 /applications=/:"$ROOT" /socket=unix:"$RUN/fcgi.sock") &
MONO=$!
nginx -e stderr -p "$RUN" -c "$RUN/nginx.conf" -g 'daemon off;' &
NGINX=$!
trap 'exit' INT TERM
trap 'kill $MONO $NGINX 2>/dev/null; wait; rm -rf "$RUN"' EXIT
echo "Serving http://127.0.0.1:$PORT/page1.aspx"
wait
