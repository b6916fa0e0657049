# Sourced by test.sh and start.sh: installs PostgreSQL where it is missing, starts a cluster of its own,
# creates the database, loads db/, builds and starts the port office replacement (stubs/PortServer),
# and on exit stops what it started.
set -euo pipefail
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
# The port, key and public-key file must match the POS_INTERFACE row of db/local.sql.
PORT=5080
PORT_URL=http://127.0.0.1:$PORT
PORT_KEY=local-port-key
PORT_PUBLIC_KEY=/tmp/fenlara/port_public.key
PG_DATA=/tmp/fenlara/pg
PG_PORT=55432
# No build server or reused build node outlives the scripts.
export MSBUILDDISABLENODEREUSE=1 DOTNET_CLI_USE_MSBUILD_SERVER=0 UseSharedCompilation=false
STOP=()
trap 'for command in "${STOP[@]}"; do eval "$command" || true; done' EXIT

as_postgres() {
    if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi
}

start_database() {
    if ! ls /usr/lib/postgresql/*/bin/postgres &>/dev/null; then
        { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql; } </dev/null >/tmp/fenlara-apt.log 2>&1 ||
            { cat /tmp/fenlara-apt.log >&2; return 1; }
    fi
    local bin
    bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
    mkdir -p "$PG_DATA"
    [ "$(id -u)" = 0 ] && chown postgres: "$PG_DATA"
    if [ ! -s "$PG_DATA/PG_VERSION" ]; then
        as_postgres "$bin/initdb" -D "$PG_DATA" -U postgres -A trust >/tmp/fenlara-pg.log 2>&1 ||
            { cat /tmp/fenlara-pg.log >&2; return 1; }
    fi
    if ! as_postgres "$bin/pg_ctl" status -D "$PG_DATA" &>/dev/null; then
        as_postgres "$bin/pg_ctl" start -w -t 60 -D "$PG_DATA" -l "$PG_DATA/server.log" \
            -o "-p $PG_PORT -k $PG_DATA -c listen_addresses=127.0.0.1" </dev/null >/dev/null ||
            { cat "$PG_DATA/server.log" >&2; return 1; }
        STOP+=("as_postgres $bin/pg_ctl stop -D $PG_DATA -m fast >/dev/null")
    fi
    local psql=(psql -q -h 127.0.0.1 -p "$PG_PORT" -v ON_ERROR_STOP=1)
    "${psql[@]}" -U postgres -tAc "select 1 from pg_roles where rolname='fenlara'" | grep -q 1 ||
        "${psql[@]}" -U postgres -c "create role fenlara login password 'fenlara'"
    "${psql[@]}" -U postgres -tAc "select 1 from pg_database where datname='fenlara'" | grep -q 1 ||
        "${psql[@]}" -U postgres -c "create database fenlara owner fenlara"
    export POS_DB="Host=127.0.0.1;Port=$PG_PORT;Database=fenlara;Username=fenlara;Password=fenlara"
    PGOPTIONS=--client-min-messages=warning "${psql[@]}" -U fenlara -d fenlara \
        -f "$ROOT/db/schema.sql" -f "$ROOT/db/local.sql" >&2
}

# Builds a project quietly, showing the build's output only when it fails.
build() {
    dotnet build "$1" -c Release -nologo >/tmp/fenlara-build.log 2>&1 || { cat /tmp/fenlara-build.log >&2; return 1; }
}

start_port_server() {
    build "$ROOT/stubs/PortServer"
    rm -f "$PORT_PUBLIC_KEY"
    dotnet "$ROOT/stubs/PortServer/bin/Release/net10.0/PortServer.dll" --urls "$PORT_URL" \
        --AppKey "$PORT_KEY" --PublicKeyFile "$PORT_PUBLIC_KEY" </dev/null >/tmp/fenlara-port.log 2>&1 &
    STOP+=("kill $!")
    for _ in $(seq 60); do
        if [ -s "$PORT_PUBLIC_KEY" ] && (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then return 0; fi
        kill -0 $! 2>/dev/null || break
        sleep 1
    done
    echo "port office replacement did not start; see /tmp/fenlara-port.log" >&2
    return 1
}

start_database
start_port_server
