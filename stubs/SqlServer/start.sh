#!/usr/bin/env bash
# Starts the SQL Server stand-in in the background (built first if needed) and waits until its port answers, up to 5
# minutes (a fresh load of db/ can take a minute on a busy machine); it fails at once if the stand-in exits.
# Usage: stubs/SqlServer/start.sh [extra stand-in arguments]   Environment: SQLSTANDIN_PORT (1433), SQLSTANDIN_DATA,
# SQLSTANDIN_PIDFILE (where the process id is written, default /tmp/sqlstandin-<port>.pid).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
port="${SQLSTANDIN_PORT:-1433}"
pidfile="${SQLSTANDIN_PIDFILE:-/tmp/sqlstandin-$port.pid}"
dll="$here/bin/${BUILD_SLOT:+$BUILD_SLOT/}Debug/SqlServerStandIn.dll"
dotnet build "$here/SqlServer.csproj" -v q -nologo >/dev/null
nohup dotnet "$dll" --port "$port" "$@" > "${SQLSTANDIN_LOG:-/tmp/sqlstandin-$port.log}" 2>&1 &
pid=$!
echo $pid > "$pidfile"
for _ in $(seq 1 1500); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then exit 0; fi
  kill -0 "$pid" 2>/dev/null || break
  sleep 0.2
done
echo "SQL Server stand-in did not start; see ${SQLSTANDIN_LOG:-/tmp/sqlstandin-$port.log}" >&2
exit 1
