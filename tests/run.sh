#!/usr/bin/env bash
# Builds the game with its stand-ins and runs the xunit tests; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q || exit 1
out=$(mktemp)
dotnet test tests/Assembly-CSharp.Tests.csproj -nologo 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
line=$(grep -E '(Passed|Failed)!' "$out" | tail -1)
passed=$(echo "$line" | sed -nE 's/.*Passed: *([0-9]+).*/\1/p')
failed=$(echo "$line" | sed -nE 's/.*Failed: *([0-9]+).*/\1/p')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $rc
