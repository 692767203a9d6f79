#!/usr/bin/env bash
# Builds every project of the solution and runs all tests under Mono; ends with "N passed, N failed".
# Needs mono-complete and xvfb; tests of the database parts need the MariaDB of .ci/run.
set -uo pipefail
cd "$(dirname "$0")"
# A display for the WinForms windows.
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :99 -screen 0 1280x1024x24 > /dev/null 2>&1 &
    export DISPLAY=:99
    sleep 1
fi
dotnet build VideoSurveillance.slnx -nologo -v q || exit 1
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
MONO_IOMAP=all mono "$runner" tests/bin/Debug/Tests.dll -noshadow "$@" | tee /tmp/xunit-summary.txt
status=${PIPESTATUS[0]}
summary=$(grep -E 'Total: [0-9]+' /tmp/xunit-summary.txt | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit $status
