#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono inside a virtual display.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/PELVAZO.Tests/PELVAZO.Tests.csproj -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
result=$(mktemp)
status=0
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/PELVAZO.Tests/bin/Debug/net48/PELVAZO.Tests.dll -noshadow -xml "$result" || status=$?
python3 - "$result" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print("%s passed, %s failed, %s skipped" % (a.get('passed'), a.get('failed'), a.get('skipped')))
PY
rm -f "$result"
exit $status
