#!/usr/bin/env bash
# The start: builds the game, starts the TimeSite stand-in beside the Player, plays the commands
# read from standard input, and stops the TimeSite after. Arguments go to the Player.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.slnx --nologo -v q >&2
export TIME_SITE_URL="${TIME_SITE_URL:-http://127.0.0.1:8765/}"
dotnet stubs/TimeSite/bin/Debug/net10.0/TimeSite.dll "$TIME_SITE_URL" >&2 &
site=$!
trap 'kill $site 2>/dev/null || true' EXIT
hostport="${TIME_SITE_URL#http://}"; hostport="${hostport%%/*}"
for _ in $(seq 50); do (exec 3<>"/dev/tcp/${hostport%%:*}/${hostport##*:}") 2>/dev/null && break; sleep 0.1; done
dotnet Player/bin/Debug/net10.0/Player.dll "$@"
