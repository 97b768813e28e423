#!/usr/bin/env bash
# Builds everything, starts the shop with the tests' own data (scripts/start.sh --test-data), runs all
# tests under Mono with the xUnit console runner, and stops what it started.
set -euo pipefail
cd "$(dirname "$0")/.."
trap 'scripts/stop.sh' EXIT
scripts/start.sh --test-data
dotnet build -nologo -v q tests/Lanvatro.B2B.Tests/Lanvatro.B2B.Tests.csproj >/dev/null
PACKAGES=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
mono "$PACKAGES/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/Lanvatro.B2B.Tests/bin/Debug/net48/Lanvatro.B2B.Tests.dll "$@"
