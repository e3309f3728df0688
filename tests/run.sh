#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono and Xvfb; prints "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build GaugeManager.sln -c Release -v q -nologo || exit 1
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
xvfb-run -a mono "$runner" tests/bin/Release/net48/LANNOLOR.Solutions.GaugeManager.Tests.dll -noshadow -xml tests/results.xml
python3 - <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse("tests/results.xml").getroot().find("assembly")
    total, failed = int(a.get("total")), int(a.get("failed")) + int(a.get("errors", 0))
except Exception as e:
    print("0 passed, 1 failed (%s)" % e); sys.exit(1)
print("%d passed, %d failed" % (int(a.get("passed")), failed))
sys.exit(1 if failed or total == 0 else 0)
PY
