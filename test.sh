#!/usr/bin/env bash
# Builds everything and runs the tests under mono (in a virtual display, since forms open).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build DataBoss.slnx -c Release -nologo -v q
export MONO_IOMAP=all
runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: //')/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -1)
rm -f tests/bin/results.xml
status=0
xvfb-run -a mono "$runner" tests/bin/Release/net48/DataBoss.Tests.dll -xml tests/bin/results.xml -parallel none -noshadow "$@" || status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/bin/results.xml").getroot().find("assembly")
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed, {a.get('skipped')} skipped")
PY
exit $status
