#!/usr/bin/env bash
# The README's test command: build the whole suite, then run the xunit tests (net48 under Mono, WinForms under Xvfb).
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Backend.sln -v q -nologo
# The tests' display: Xvfb takes a free display number and writes it once it accepts connections; a server that does
# not come up ends the run with its messages (xvfb-run would run the tests without a display).
xvfb=$(mktemp -d)
Xvfb -displayfd 3 -nolisten tcp -screen 0 1280x1024x24 3>"$xvfb/display" 2>"$xvfb/log" &
server=$!
trap 'kill $server 2>/dev/null; rm -rf "$xvfb"' EXIT
until [ -s "$xvfb/display" ]; do
  kill -0 $server 2>/dev/null || { cat "$xvfb/log" >&2; exit 1; }
  sleep 0.2
done
DISPLAY=:$(cat "$xvfb/display") dotnet test tests/Backend.Tests/Backend.Tests.csproj --no-build -nologo
