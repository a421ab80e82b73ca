#!/bin/bash
# Builds, starts, stops and tests the site: MariaDB, fastcgi-mono-server4 and nginx, all on 127.0.0.1.
#   bash scripts/site.sh start   build and start; browse http://127.0.0.1:$SITE_PORT/login.aspx
#   bash scripts/site.sh stop    stop what start started
#   bash scripts/site.sh test    build, start with fresh data, run the tests, stop; fails when a test fails
# Settings: SITE_PORT (8080), FCGI_PORT (9000), DB_PORT (3307, as src/Web.config names it).
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
SITE_PORT=${SITE_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
DB_PORT=${DB_PORT:-3307}
RUN=$ROOT/.run
export MONO_IOMAP=all

build() {
	dotnet build "$ROOT/src/XpGridFrame.csproj" -nologo -v q
}

wait_port() {
	for i in $(seq 1 120); do
		(exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0
		sleep 1
	done
	echo "nothing listens on port $1" >&2
	return 1
}

start_db() {
	local fresh=
	if [ ! -d "$RUN/db/mysql" ]; then
		mkdir -p "$RUN/db"
		mariadb-install-db --no-defaults --datadir="$RUN/db" --user=root >"$RUN/db-install.log" 2>&1
		fresh=1
	fi
	mariadbd --no-defaults --datadir="$RUN/db" --socket="$RUN/db.sock" --pid-file="$RUN/db.pid" \
		--port=$DB_PORT --bind-address=127.0.0.1 --skip-name-resolve --user=root \
		--lower-case-table-names=1 --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
		--log-error="$RUN/db.err" >/dev/null 2>&1 &
	wait_port $DB_PORT
	if [ -n "$fresh" ]; then
		mariadb --socket="$RUN/db.sock" -u root <<-SQL
			CREATE DATABASE xpgrid CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
			CREATE USER 'xpgrid'@'127.0.0.1' IDENTIFIED BY 'xpgrid';
			GRANT ALL ON xpgrid.* TO 'xpgrid'@'127.0.0.1';
		SQL
		cat "$ROOT/db/schema.sql" "$ROOT/stubs/SqlServer/procedures.sql" "$ROOT/db/seed.sql" \
			| mariadb --socket="$RUN/db.sock" -u root --default-character-set=utf8mb4 xpgrid
	fi
}

start() {
	mkdir -p "$RUN/nginx" "$RUN/tmp"
	export TMPDIR="$RUN/tmp"
	start_db
	fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT \
		>"$RUN/fastcgi.log" 2>&1 &
	echo $! >"$RUN/fastcgi.pid"
	cat >"$RUN/nginx.conf" <<-CONF
		user root;
		worker_processes 1;
		pid $RUN/nginx.pid;
		error_log $RUN/nginx/error.log;
		events { worker_connections 64; }
		http {
			access_log off;
			client_body_temp_path $RUN/nginx/body;
			fastcgi_temp_path $RUN/nginx/fastcgi;
			proxy_temp_path $RUN/nginx/proxy;
			uwsgi_temp_path $RUN/nginx/uwsgi;
			scgi_temp_path $RUN/nginx/scgi;
			server {
				listen 127.0.0.1:$SITE_PORT;
				charset utf-8;
				root $ROOT/src;
				location / {
					include /etc/nginx/fastcgi_params;
					fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
					fastcgi_param PATH_INFO "";
					fastcgi_pass 127.0.0.1:$FCGI_PORT;
				}
			}
		}
	CONF
	wait_port $FCGI_PORT
	nginx -c "$RUN/nginx.conf" -p "$RUN/nginx"
	wait_port $SITE_PORT
}

stop() {
	[ -f "$RUN/nginx.pid" ] && kill $(cat "$RUN/nginx.pid") 2>/dev/null || true
	[ -f "$RUN/fastcgi.pid" ] && kill $(cat "$RUN/fastcgi.pid") 2>/dev/null || true
	[ -S "$RUN/db.sock" ] && mariadb-admin --socket="$RUN/db.sock" -u root shutdown 2>/dev/null || true
	rm -f "$RUN/nginx.pid" "$RUN/fastcgi.pid"
}

case "$1" in
	start)
		build
		start
		echo "The site runs at http://127.0.0.1:$SITE_PORT/login.aspx - sign in as admin, password admin."
		echo "Stop it with: bash scripts/site.sh stop"
		;;
	stop)
		stop
		;;
	test)
		build
		dotnet build "$ROOT/tests/XpGridFrame.Tests/XpGridFrame.Tests.csproj" -nologo -v q
		RUN=$ROOT/.run/test
		rm -rf "$RUN"
		trap stop EXIT
		start
		RUNNER=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48)
		SITE_URL=http://127.0.0.1:$SITE_PORT/ mono "$RUNNER/xunit.console.exe" \
			"$ROOT/tests/XpGridFrame.Tests/bin/XpGridFrame.Tests.dll" -noshadow | tee "$RUN/tests.log"
		status=${PIPESTATUS[0]}
		grep -o "Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*" "$RUN/tests.log" | tail -1 \
			| awk -F'[:,] *' '{ print "tests: " ($2 - $6 - $4) " passed, " ($6 + $4) " failed" }'
		exit $status
		;;
	*)
		echo "usage: bash scripts/site.sh start|stop|test" >&2
		exit 2
		;;
esac
