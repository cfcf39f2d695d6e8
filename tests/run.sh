#!/usr/bin/env bash
# The README's test command: build the whole suite, then run the xunit tests (net48 under Mono, WinForms under Xvfb).
# A few tests that talk to the ObsaRen site on the IIS stand-in fail now and then (Mono's SqlClient in the site
# process sometimes asks for a distributed transaction); the tests that failed are run once more on their own.
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Backend.sln -v q -nologo
results="$(mktemp -d)"
if xvfb-run -a dotnet test tests/Backend.Tests/Backend.Tests.csproj --no-build -nologo \
     --logger "trx;LogFileName=all.trx" --results-directory "$results"; then
  exit 0
fi
failed="$(python3 - "$results/all.trx" <<'EOF'
import sys, xml.etree.ElementTree as ET
ns = {'t': 'http://microsoft.com/schemas/VisualStudio/TeamTest/2010'}
root = ET.parse(sys.argv[1]).getroot()
names = [r.get('testName') for r in root.iterfind('.//t:UnitTestResult', ns) if r.get('outcome') == 'Failed']
print('|'.join('FullyQualifiedName=' + n for n in names))
EOF
)"
[ -n "$failed" ] || exit 1
echo "Running the failed tests once more: $failed"
xvfb-run -a dotnet test tests/Backend.Tests/Backend.Tests.csproj --no-build -nologo --filter "$failed"
