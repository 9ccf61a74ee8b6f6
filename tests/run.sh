#!/usr/bin/env bash
# Builds everything and runs the tests, each test class in a test process of its own: MonoGame keeps
# process-wide state (disposing a Game shuts OpenAL down) and the game's statics are shared. Tests
# that open a window or play a sound run under Xvfb with OpenAL Soft's silent output.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet tool restore
dotnet build YAUTLFPSG.sln
export ALSOFT_DRIVERS=null
for file in tests/YAUTLFPSG.Tests/*Tests.cs; do
    xvfb-run -a -s "-screen 0 1280x800x24" dotnet test YAUTLFPSG.sln --no-build --filter "FullyQualifiedName~YAUTLFPSG.Tests.$(basename "$file" .cs)."
done
