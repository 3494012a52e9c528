#!/usr/bin/env bash
# Starts the stand-in server on a free loopback port, points the game's web requests at it,
# and runs the player on standard input.  Usage: ./play.sh [SCENE]
set -euo pipefail
cd "$(dirname "$0")"
export UNITY_DATA_PATH="$(realpath -m "${UNITY_DATA_PATH:-./save}")"
mkdir -p "$UNITY_DATA_PATH"
BUILD="$(realpath -m "${BUILD_DIR:-build}")"
dotnet build player/Player.csproj -nologo -v q --artifacts-path "$BUILD" >"$UNITY_DATA_PATH/build.log" 2>&1 || { cat "$UNITY_DATA_PATH/build.log" >&2; exit 1; }
dotnet build stubs/Server/Server.csproj -nologo -v q --artifacts-path "$BUILD" >>"$UNITY_DATA_PATH/build.log" 2>&1 || { cat "$UNITY_DATA_PATH/build.log" >&2; exit 1; }
PORT="$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')"
dotnet "$BUILD/bin/Server/debug/Server.dll" "$PORT" </dev/null >"$UNITY_DATA_PATH/server.log" 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null || true' EXIT
for _ in $(seq 100); do
	grep -q "listening on http://127.0.0.1:$PORT" "$UNITY_DATA_PATH/server.log" 2>/dev/null && break
	sleep 0.1
done
grep -q "listening on http://127.0.0.1:$PORT" "$UNITY_DATA_PATH/server.log" || { echo "play.sh: the stand-in server did not start on port $PORT (see $UNITY_DATA_PATH/server.log)" >&2; exit 1; }
export UNITY_WWW_BASE="http://127.0.0.1:$PORT"
dotnet "$BUILD/bin/Player/debug/Player.dll" "$@"
