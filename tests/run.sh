#!/usr/bin/env bash
# The README's test command: build the whole suite, then run the xunit tests (net48 under Mono, WinForms under Xvfb).
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Backend.sln -v q -nologo
xvfb-run -a dotnet test tests/Backend.Tests/Backend.Tests.csproj --no-build -nologo
