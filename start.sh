#!/usr/bin/env bash
# Builds UID02119A, creates its database from App_Data/ixlelin.sql when missing, starts
# fastcgi-mono-server4 and nginx on 127.0.0.1 (PORT, 8080 by default) and prints the screen's URL.
# Their process ids go to run/fastcgi.pid and run/nginx.pid.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
WEB=$PWD/src/DOT-Web
RUN=$PWD/run
dotnet build src/Ixlelin.csproj -nologo -v q
mkdir -p "$RUN"
[ -f "$WEB/App_Data/ixlelin.db" ] || sqlite3 "$WEB/App_Data/ixlelin.db" < "$WEB/App_Data/ixlelin.sql"
fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events {}
http {
	access_log off;
	server {
		listen 127.0.0.1:$PORT;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME $WEB\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
		}
	}
}
CONF
nginx -c "$RUN/nginx.conf" -p "$RUN"
echo "http://127.0.0.1:$PORT/UID02119A.aspx?ZZLiveBlock=DEMO"
