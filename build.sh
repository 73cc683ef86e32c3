#!/usr/bin/env bash
# ./build.sh        builds the whole solution
# ./build.sh test   builds it and runs every test under Mono inside Xvfb
set -euo pipefail
cd "$(dirname "$0")"
dotnet build DXLog.slnx -nologo -v q -clp:ErrorsOnly
[ "${1:-}" = test ] || exit 0
pkgs=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
out=$(mktemp)
set +e
MONO_IOMAP=all timeout 1800 xvfb-run -a -s "-screen 0 1600x1000x24" \
  mono "$pkgs/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/tests.dll -noshadow 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
set -e
# the runner's summary, as one plain closing line
awk '/Total: [0-9]+, Errors/ { gsub(",", ""); t=$3; e=$5; f=$7; s=$9 } END { if (t != "") printf "%d passed, %d failed, %d skipped\n", t-e-f-s, e+f, s }' "$out"
rm -f "$out"
exit $rc
