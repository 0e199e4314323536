#!/usr/bin/env bash
# ./run.sh start | stop | test
#   start: instala lo que falta, compila todo y arranca PostgreSQL (127.0.0.1:5433) y el sitio (nginx en 127.0.0.1:8080, Mono FastCGI en 127.0.0.1:9000)
#   stop:  los detiene
#   test:  lo mismo que start, luego corre todas las pruebas y detiene todo
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
SITE=$ROOT/Classifier/src
export RUN_DIR=$ROOT/.run PGDATA=${PGDATA:-/tmp/classifier-pgdata}
export PGHOST=127.0.0.1 PGPORT=5433 PGUSER=postgres PGDATABASE=classifier PGOPTIONS="-c client_min_messages=warning" MONO_IOMAP=all
PG=/usr/lib/postgresql/15/bin

install() {
    command -v mono >/dev/null && command -v fastcgi-mono-server4 >/dev/null && command -v nginx >/dev/null && [ -x $PG/initdb ] && return
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel mono-fastcgi-server4 nginx-light postgresql >/dev/null
}

start() {
    install
    dotnet build "$ROOT/Classifier.slnx" -nologo -v q
    stop
    mkdir -p "$RUN_DIR/site"
    if [ ! -d "$PGDATA" ]; then
        mkdir -p "$PGDATA" && chown postgres "$PGDATA"
        runuser -u postgres -- $PG/initdb -D "$PGDATA" -A trust -U postgres >/dev/null
    fi
    runuser -u postgres -- $PG/pg_ctl -D "$PGDATA" status >/dev/null ||
        runuser -u postgres -- $PG/pg_ctl -D "$PGDATA" -l "$PGDATA/log" -o "-h 127.0.0.1 -p $PGPORT -k /tmp" -w start >/dev/null
    psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'classifier'" | grep -q 1 || createdb classifier
    psql -q -f "$SITE/schema.sql"
    # El servidor corre en .run/site: ahí quedan los archivos de Excel ("C:\XMLEnLineaExcel\...")
    (cd "$RUN_DIR/site" && exec fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:9000 >"$RUN_DIR/fastcgi.log" 2>&1) &
    echo $! >"$RUN_DIR/fastcgi.pid"
    nginx -p "$SITE/" -c "$ROOT/nginx.conf" -g "pid $RUN_DIR/nginx.pid; error_log $RUN_DIR/nginx.log;"
    local page="http://127.0.0.1:8080/Classifier.aspx?GuidCompany=$(psql -tAc 'SELECT id FROM companies ORDER BY name LIMIT 1')&CanLoadDocuments=true&TypeDocument=1"
    for i in $(seq 90); do curl -sf -o /dev/null "$page" && break; sleep 1; done
    echo "$page"
}

stop() {
    for p in nginx fastcgi; do [ -f "$RUN_DIR/$p.pid" ] && kill "$(cat "$RUN_DIR/$p.pid")" 2>/dev/null; rm -f "$RUN_DIR/$p.pid"; done
    runuser -u postgres -- $PG/pg_ctl -D "$PGDATA" -m fast stop >/dev/null 2>&1 || true
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    test)
        trap stop EXIT
        start
        dotnet test "$ROOT/tests/Tests.csproj" --no-build -nologo
        ;;
    *) echo "uso: $0 start | stop | test" >&2; exit 2 ;;
esac
