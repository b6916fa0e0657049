# Sourced by test.sh and start.sh: installs and starts PostgreSQL, creates the database, loads db/,
# builds and starts the port office replacement (stubs/PortServer), and stops it on exit.
set -euo pipefail
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
# The port, key and public-key file must match the POS_INTERFACE row of db/local.sql.
PORT=5080
PORT_URL=http://127.0.0.1:$PORT
PORT_KEY=local-port-key
PORT_PUBLIC_KEY=/tmp/fenlara/port_public.key

start_database() {
    if ! ls /usr/lib/postgresql/*/bin/postgres &>/dev/null; then
        apt-get update >&2 && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql >&2
    fi
    read -r version cluster port _ < <(pg_lsclusters -h | head -n 1)
    pg_ctlcluster "$version" "$cluster" start &>/dev/null || true
    until pg_isready -q -h 127.0.0.1 -p "$port"; do sleep 1; done
    su postgres -c "psql -p $port -qtAc \"select 1 from pg_roles where rolname='fenlara'\"" | grep -q 1 ||
        su postgres -c "psql -p $port -qc \"create role fenlara login password 'fenlara'\""
    su postgres -c "psql -p $port -qtAc \"select 1 from pg_database where datname='fenlara'\"" | grep -q 1 ||
        su postgres -c "createdb -p $port -O fenlara fenlara"
    export POS_DB="Host=127.0.0.1;Port=$port;Database=fenlara;Username=fenlara;Password=fenlara"
    PGPASSWORD=fenlara PGOPTIONS=--client-min-messages=warning psql -q -h 127.0.0.1 -p "$port" -U fenlara -d fenlara -v ON_ERROR_STOP=1 \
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
        --AppKey "$PORT_KEY" --PublicKeyFile "$PORT_PUBLIC_KEY" >/tmp/fenlara-port.log 2>&1 &
    PORT_PID=$!
    trap 'kill $PORT_PID 2>/dev/null || true' EXIT
    for _ in $(seq 60); do
        if [ -s "$PORT_PUBLIC_KEY" ] && (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then return 0; fi
        kill -0 $PORT_PID 2>/dev/null || break
        sleep 1
    done
    echo "port office replacement did not start; see /tmp/fenlara-port.log" >&2
    return 1
}

start_database
start_port_server
