#!/usr/bin/env bash
# Builds every part and runs the xunit tests under Mono and Xvfb.
# Prints the runner's totals as the last line: "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build DALMEVIA.slnx -nologo -clp:ErrorsOnly -v:q || { echo "0 passed, 1 failed"; exit 1; }
# Stand-ins the device and cloud tests talk to (started only where they exist).
PIDS=()
[ -x stubs/phone/start.sh ] && { PHONE_STUB_BIN="$PWD/build/tests" stubs/phone/start.sh --test >/tmp/phone-stub.log 2>&1 & PIDS+=($!); }
[ -x stubs/cloud/start.sh ] && { stubs/cloud/start.sh --test >/tmp/cloud-stub.log 2>&1 & PIDS+=($!); }
sleep 2
# The runner sits beside the program's files, so Application.StartupPath finds adb.exe and the rest there.
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/* build/tests/
RUNNER=build/tests/xunit.console.exe
# Each test class runs in a Mono process of its own: WinForms under Mono keeps one UI state a process,
# and the program's views and caches are singletons.
PARTS=$(sed -n 's|.*<EnabledParts>\(.*\)</EnabledParts>.*|\1|p' tests/parts.props | tr ';' ' ')
HELD=$(sed -n 's|.*<HeldBack>\(.*\)</HeldBack>.*|\1|p' tests/parts.props)
declare -A NS=([drivers]=Drivers [dalteza]=DalteZa [apkinstaller]=ApkInstaller [core]=Core [userlog]=UserLog [video]=Video [popup]=Popup [main]=Main)
rm -f build/tests/results-*.xml
RESULTS=()
for part in $PARTS; do
  for cls in $(sed -n 's/^ *public \(sealed \)\?class \([A-Za-z0-9_]*Tests\)\b.*/\2/p' tests/$part/*.cs); do
    case ";$HELD;" in *";$cls;"*) echo "held back: $cls (tests/parts.props)"; continue;; esac
    timeout 240 xvfb-run -a mono "$RUNNER" build/tests/DALMEVIA.Tests.dll -noappdomain -parallel none \
      -class "DALMEVIA.Tests.${NS[$part]}.$cls" -xml "build/tests/results-$part-$cls.xml" 2>&1
    RESULTS+=("build/tests/results-$part-$cls.xml")
  done
done
for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null; done
python3 - "${RESULTS[@]}" <<'PY'
import sys, xml.etree.ElementTree as ET
passed = failed = 0
for path in sys.argv[1:]:
    try:
        a = ET.parse(path).getroot().find("assembly")
        f = int(a.get("failed")) + int(a.get("errors", "0"))
        passed += int(a.get("total")) - f - int(a.get("skipped")); failed += f
    except Exception:
        print(f"{path}: no results (the runner did not finish)"); failed += 1
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed else 0)
PY
