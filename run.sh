#!/usr/bin/env bash
# Starts the game against the local highscore stand-in (stubs/HighscoreServer), never the real server.
# Builds the solution if an output is missing or older than a source, starts the stand-in on a free port
# on 127.0.0.1, points YAUTLFPSG_HIGHSCORE_URL at it, runs the game from its output folder (where it reads
# settings.xml and writes error.log) and stops the stand-in when the game ends. Arguments go to the game.
# Headless: xvfb-run -a ./run.sh
set -euo pipefail
cd "$(dirname "$0")"

game_dir=src/bin/Debug/net10.0
server_dll=stubs/HighscoreServer/bin/Debug/net10.0/HighscoreServer.dll
stamp=$game_dir/.run-sh-built
if [ ! -f "$stamp" ] || [ ! -f "$game_dir/YAUTLFPSG.dll" ] || [ ! -f "$server_dll" ] || [ -n "$(find src stubs YAUTLFPSG.sln \
        -path '*/bin' -prune -o -path '*/obj' -prune -o -type f -newer "$stamp" -print -quit)" ]; then
    dotnet build YAUTLFPSG.sln
    touch "$stamp"
fi

# No sound device: OpenAL Soft's silent output, or loading sounds fails.
if [ -z "${ALSOFT_DRIVERS+set}" ] && [ ! -e /dev/snd ]; then
    export ALSOFT_DRIVERS=null
fi

# The stand-in picks a free port (argument 0) and prints its base URL as its first line.
log="$game_dir/highscore-server.log"
: > "$log"
dotnet "$server_dll" 0 > "$log" 2>&1 &
server=$!
trap 'kill "$server" 2>/dev/null || true' EXIT
trap 'exit 130' INT TERM
for _ in $(seq 100); do
    url=$(head -n 1 "$log" || true)
    case "$url" in http://*) break ;; esac
    kill -0 "$server" 2>/dev/null || { echo "highscore stand-in failed to start:" >&2; cat "$log" >&2; exit 1; }
    sleep 0.1
done
case "$url" in http://*) ;; *) echo "highscore stand-in did not answer in 10 s" >&2; exit 1 ;; esac
export YAUTLFPSG_HIGHSCORE_URL="$url"
echo "highscore stand-in: $url (log: $log)"

cd "$game_dir"
status=0
dotnet YAUTLFPSG.dll "$@" || status=$?
exit "$status"
