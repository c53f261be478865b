#!/usr/bin/env bash
# Builds every part and runs the xunit tests under Mono and Xvfb.
# Prints the runner's totals as the last line: "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build DALMEVIA.slnx -nologo -clp:ErrorsOnly -v:q || { echo "0 passed, 1 failed"; exit 1; }
# Stand-ins the device and cloud tests talk to (started only where they exist).
PIDS=()
[ -x stubs/phone/start.sh ] && { stubs/phone/start.sh --test >/tmp/phone-stub.log 2>&1 & PIDS+=($!); }
[ -x stubs/cloud/start.sh ] && { stubs/cloud/start.sh --test >/tmp/cloud-stub.log 2>&1 & PIDS+=($!); }
sleep 2
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
OUT=$(mktemp)
timeout 1500 xvfb-run -a mono "$RUNNER" build/tests/DALMEVIA.Tests.dll -noappdomain -parallel none -xml build/tests/results.xml 2>&1 | tee "$OUT"
for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null; done
python3 - build/tests/results.xml <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find("assembly")
    total, failed = int(a.get("total")), int(a.get("failed")) + int(a.get("errors", "0"))
    passed = total - failed - int(a.get("skipped"))
except Exception:
    passed, failed = 0, 1
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed else 0)
PY
