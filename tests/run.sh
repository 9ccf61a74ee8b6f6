#!/usr/bin/env bash
# Builds everything and runs the tests, each test class in a test process of its own: MonoGame keeps
# process-wide state (disposing a Game shuts OpenAL down) and the game's statics are shared. Tests
# that open a window or play a sound run under Xvfb with OpenAL Soft's silent output.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet tool restore
dotnet build YAUTLFPSG.sln
export ALSOFT_DRIVERS=null
log=$(mktemp)
status=0
for file in tests/YAUTLFPSG.Tests/*Tests.cs; do
    xvfb-run -a -s "-screen 0 1280x800x24" dotnet test YAUTLFPSG.sln --no-build \
        --filter "FullyQualifiedName~YAUTLFPSG.Tests.$(basename "$file" .cs)." | tee -a "$log" || status=1
done
count() { grep -o "$1: *[0-9]*" "$log" | awk '{ n += $2 } END { print n + 0 }'; }
echo "$(count Passed) passed, $(count Failed) failed"
rm -f "$log"
exit "$status"
