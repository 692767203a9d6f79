#!/usr/bin/env bash
# Builds every project of the solution and runs all tests under Mono; ends with "N passed, N failed".
# Needs mono-complete; tests of the database parts need the MariaDB of .ci/run, screens need a DISPLAY (Xvfb).
set -uo pipefail
cd "$(dirname "$0")"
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
