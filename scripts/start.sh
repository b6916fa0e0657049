# Starts the example host with the database and the port office replacement; type one request JSON a line.
source "$(dirname "$0")/env.sh"
build "$ROOT/example"
echo "ready: one request JSON a line, Ctrl-D to stop" >&2
dotnet "$ROOT/example/bin/Release/net10.0/Example.dll"
