#!/usr/bin/env bash
# Starts the MongoDB-compatible in-memory server on 127.0.0.1:27017, runs the given command
# and stops the server. Installs the server from package-lock.json when it is missing.
set -eu
cd "$(dirname "$0")"
server=node_modules/@jongodb/memory-server-bin-linux-x64-gnu/bin/jongodb
[ -x "$server" ] || npm ci --no-audit --no-fund
"$server" --host=127.0.0.1 --port=27017 &
pid=$!
trap 'kill $pid' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/27017) 2>/dev/null; do kill -0 $pid; sleep 0.2; done
"$@"
