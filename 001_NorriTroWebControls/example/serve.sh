#!/bin/sh
# Builds NorriTro.WebControls, copies it into this site's bin/ and serves the site with fastcgi-mono-server4 behind nginx
# on 127.0.0.1 and 127.0.0.2 (ports from PORT and FASTCGI_PORT), in the foreground until stopped.
set -e
cd "$(dirname "$0")"
SITE="$(pwd)"
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9080}
dotnet build ../NorriTro.WebControls.csproj -o bin
T=$(mktemp -d)
cat > "$T/nginx.conf" <<CONF
daemon off;
pid $T/nginx.pid;
events {}
http {
	access_log off;
	client_body_temp_path $T/body;
	fastcgi_temp_path $T/fastcgi;
	proxy_temp_path $T/proxy;
	uwsgi_temp_path $T/uwsgi;
	scgi_temp_path $T/scgi;
	server {
		listen 127.0.0.1:$PORT;
		listen 127.0.0.2:$PORT;
		root $SITE;
		location / {
			include /etc/nginx/fastcgi_params;
			# the host requested, not the configured server_name (Mono logs the overwrite)
			fastcgi_param SERVER_NAME \$host;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
		}
	}
}
CONF
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
F=$!
nginx -e stderr -p "$T" -c "$T/nginx.conf" &
N=$!
trap 'kill $F $N 2>/dev/null; wait; rm -rf "$T"' EXIT
trap 'exit 0' INT TERM
echo "Serving $SITE on http://127.0.0.1:$PORT/"
wait $N
