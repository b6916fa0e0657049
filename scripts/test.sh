# Builds and runs every test against PostgreSQL and the port office replacement.
# A run that hangs ends after 15 minutes.
source "$(dirname "$0")/env.sh"
set +e
dotnet test "$ROOT/tests/FenlaRa.Tests" -- RunConfiguration.TestSessionTimeout=900000 2>&1 | tee /tmp/fenlara-test.log
status=${PIPESTATUS[0]}
set -e
# The plain closing line: "N passed, N failed".
summary=$(grep -E "Failed:\s*[0-9]+, Passed:\s*[0-9]+" /tmp/fenlara-test.log | tail -n 1 || true)
[ -n "$summary" ] && echo "$(sed -E 's/.*Passed:\s*([0-9]+).*/\1/' <<<"$summary") passed, $(sed -E 's/.*Failed:\s*([0-9]+).*/\1/' <<<"$summary") failed"
exit "$status"
