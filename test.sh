#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests with the xunit console runner under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/Editor.Tests/Editor.Tests.csproj -nologo -v q
export MONO_IOMAP=all
log=$(mktemp)
status=0
xvfb-run -a -s "-screen 0 1600x1000x24" mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/Editor.Tests/bin/Debug/net48/Editor.Tests.dll -noshadow -noappdomain -parallel none "$@" 2>&1 | tee "$log" || status=$?
summary=$(grep -o "Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*" "$log" | tail -1 | tr -dc '0-9,' | tr ',' ' ')
if [ -n "$summary" ]; then
    set -- $summary
    echo "$(( $1 - $2 - $3 - $4 )) passed, $(( $2 + $3 )) failed, $4 skipped"
else
    status=${status/#0/1}
fi
rm -f "$log"
exit $status
