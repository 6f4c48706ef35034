#!/usr/bin/env bash
# The start with the score service: runs the score service stand-in (stubs/ScoreServer) on
# 127.0.0.1 and the player with http_proxy pointed at it, so the game's own score URLs reach it.
# Commands for the player come from standard input, as with the player alone.
cd "$(dirname "$0")/.."
port=${SCORE_PORT:-8642}
dotnet build stubs/ScoreServer -v q -nologo > /dev/null && dotnet build stubs/Player -v q -nologo > /dev/null || exit 1
dotnet run --project stubs/ScoreServer --no-build -- "$port" &
server=$!
trap 'kill $server' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$port") 2> /dev/null; do sleep 0.2; done
http_proxy=http://127.0.0.1:$port dotnet run --project stubs/Player --no-build
