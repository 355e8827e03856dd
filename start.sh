#!/usr/bin/env bash
# Builds the module and serves src/ through fastcgi-mono-server4 and nginx on 127.0.0.1:${PORT:-8080}.
# "bash start.sh stop" stops both.
set -euo pipefail
cd "$(dirname "$0")"
root="$PWD/src"
run="$PWD/.run"
port="${PORT:-8080}"

stop() {
	for name in nginx fastcgi; do
		if [ -f "$run/$name.pid" ]; then
			kill "$(cat "$run/$name.pid")" 2>/dev/null || true
			rm -f "$run/$name.pid"
		fi
	done
}
if [ "${1:-}" = stop ]; then
	stop
	exit 0
fi

missing=""
command -v mono >/dev/null || missing="$missing mono-complete"
command -v fastcgi-mono-server4 >/dev/null || missing="$missing mono-fastcgi-server4"
[ -x /usr/sbin/nginx ] || missing="$missing nginx-light"
if [ -n "$missing" ]; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi

dotnet build src/Welririx.Billing.csproj -nologo -v q
stop
mkdir -p "$run/tmp"
cat > "$run/nginx.conf" <<EOF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
	access_log $run/nginx-access.log;
	client_body_temp_path $run/tmp/body;
	fastcgi_temp_path $run/tmp/fastcgi;
	proxy_temp_path $run/tmp/proxy;
	uwsgi_temp_path $run/tmp/uwsgi;
	scgi_temp_path $run/tmp/scgi;
	server {
		listen 127.0.0.1:$port;
		root $root;
		index Default.aspx;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:9000;
		}
	}
}
EOF
nohup fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:9000 > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
/usr/sbin/nginx -e "$run/nginx-error.log" -c "$run/nginx.conf"
echo "Serving http://127.0.0.1:$port/ (stop with: bash start.sh stop)"
