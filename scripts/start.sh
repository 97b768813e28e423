#!/usr/bin/env bash
# Starts everything the shop needs on this machine, building first when needed:
#   PostgreSQL      own cluster in .run/pgdata, 127.0.0.1:54329, database b2b (schema on first start)
#   SQL Server      the stand-in of stubs/SqlServer on 127.0.0.1:14330, handing calls to PostgreSQL
#   SMTP            Debian's aiosmtpd on 127.0.0.1:2525, keeping every mail in the Maildir .run/mail
#   web site        Lanvatro.B2B.UI/src as an ASP.NET application of Debian's fastcgi-mono-server4
#                   (127.0.0.1:9000), behind nginx on http://127.0.0.1:8080. Debian's xsp4 does not
#                   start under Debian's Mono 6.8 (it needs TLS types that Mono.Security no longer has).
# --test-data reloads the schema with the tests' small data set (tests/data/shop.sql) and empties the
# mail folder, whose order numbers start again.
# scripts/stop.sh stops it all.
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$PWD
RUN=$ROOT/.run
PGPORT=54329
TDSPORT=14330
SMTPPORT=2525
WEBPORT=8080
FASTCGIPORT=9000
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
mkdir -p "$RUN/mail/tmp" "$RUN/mail/new" "$RUN/mail/cur" "$RUN/pgsocket"

as_postgres() {
    if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi
}
psql_b2b() {
    PGPASSWORD=b2b PGOPTIONS='-c client_min_messages=warning' psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -p $PGPORT -U b2b -d b2b "$@"
}
running() {
    [ -f "$RUN/$1.pid" ] && kill -0 "$(cat "$RUN/$1.pid")" 2>/dev/null
}
wait_port() {
    for _ in $(seq 1 300); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.2
    done
    echo "nothing answers on port $1" >&2
    return 1
}

dotnet build -nologo -v q Lanvatro.B2B.sln >/dev/null
dotnet build -nologo -v q stubs/SqlServer/SqlServerStandIn.csproj >/dev/null

# PostgreSQL refuses to run as root: the cluster belongs to the postgres user.
fresh=0
if [ ! -f "$RUN/pgdata/PG_VERSION" ]; then
    mkdir -p "$RUN/pgdata"
    [ "$(id -u)" = 0 ] && chown postgres "$RUN/pgdata" "$RUN/pgsocket"
    as_postgres "$PGBIN/initdb" -D "$RUN/pgdata" -U postgres -E UTF8 --auth-local=trust --auth-host=scram-sha-256 >/dev/null
    fresh=1
fi
if ! as_postgres "$PGBIN/pg_ctl" -D "$RUN/pgdata" status >/dev/null 2>&1; then
    as_postgres "$PGBIN/pg_ctl" -D "$RUN/pgdata" -l "$RUN/pgdata/postgres.log" -w \
        -o "-p $PGPORT -c listen_addresses=127.0.0.1 -c unix_socket_directories=$RUN/pgsocket" start >/dev/null
fi
if [ $fresh = 1 ]; then
    psql -q -h "$RUN/pgsocket" -p $PGPORT -U postgres -d postgres \
        -c "CREATE ROLE b2b LOGIN PASSWORD 'b2b'" -c "CREATE DATABASE b2b OWNER b2b"
    psql_b2b -f Lanvatro.B2B.Ecommerce/sql/b2b.sql
fi
if [ "${1:-}" = "--test-data" ]; then
    psql_b2b -f Lanvatro.B2B.Ecommerce/sql/b2b.sql -f tests/data/shop.sql >/dev/null
    rm -f "$RUN"/mail/new/* "$RUN"/mail/cur/* "$RUN"/mail/tmp/*
fi

if ! running sqlserver; then
    nohup dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll $TDSPORT \
        "Host=127.0.0.1;Port=$PGPORT;Username=b2b;Password=b2b;Database=b2b" >"$RUN/sqlserver.log" 2>&1 </dev/null &
    echo $! >"$RUN/sqlserver.pid"
fi
if ! running smtp; then
    nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:$SMTPPORT -c aiosmtpd.handlers.Mailbox "$RUN/mail" >"$RUN/smtp.log" 2>&1 </dev/null &
    echo $! >"$RUN/smtp.pid"
fi
if ! running web; then
    # The cart's order-file path is built with backslashes; MONO_IOMAP=all lets them stand.
    cd Lanvatro.B2B.UI/src
    MONO_IOMAP=all nohup fastcgi-mono-server4 --applications=/:. --socket=tcp:127.0.0.1:$FASTCGIPORT \
        >"$RUN/web.log" 2>&1 </dev/null &
    echo $! >"$RUN/web.pid"
    cd "$ROOT"
fi
if ! running nginx; then
    mkdir -p "$RUN/nginx"
    chmod 1777 "$RUN/nginx"
    cat >"$RUN/nginx/nginx.conf" <<NGINX
worker_processes 1;
daemon off;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 256; }
http {
    access_log off;
    client_max_body_size 50m;
    client_body_temp_path $RUN/nginx/body;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    proxy_temp_path $RUN/nginx/proxy;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    server {
        listen 127.0.0.1:$WEBPORT;
        location / {
            fastcgi_pass 127.0.0.1:$FASTCGIPORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME $ROOT/Lanvatro.B2B.UI/src\$fastcgi_script_name;
        }
    }
}
NGINX
    nohup nginx -c "$RUN/nginx/nginx.conf" >"$RUN/nginx/nginx.log" 2>&1 </dev/null &
    echo $! >"$RUN/nginx.pid"
fi
wait_port $TDSPORT
wait_port $SMTPPORT
wait_port $WEBPORT
# nginx answers 502 until the ASP.NET application is up.
for _ in $(seq 1 300); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:$WEBPORT/Styles/main.css)" = 200 ] && break
    sleep 0.2
done
echo "The shop runs on http://127.0.0.1:$WEBPORT/login.aspx (mail in $RUN/mail/new)"
