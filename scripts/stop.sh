#!/usr/bin/env bash
# Stops what scripts/start.sh started.
cd "$(dirname "$0")/.."
RUN=$PWD/.run
for name in nginx web smtp sqlserver; do
    if [ -f "$RUN/$name.pid" ]; then
        kill "$(cat "$RUN/$name.pid")" 2>/dev/null
        rm -f "$RUN/$name.pid"
    fi
done
if [ -f "$RUN/pgdata/PG_VERSION" ]; then
    PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
    if [ "$(id -u)" = 0 ]; then
        runuser -u postgres -- "$PGBIN/pg_ctl" -D "$RUN/pgdata" -m fast stop >/dev/null 2>&1
    else
        "$PGBIN/pg_ctl" -D "$RUN/pgdata" -m fast stop >/dev/null 2>&1
    fi
fi
exit 0
