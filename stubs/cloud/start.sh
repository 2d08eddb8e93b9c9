#!/usr/bin/env bash
# Builds and starts the cloud API stand-in in the background on 127.0.0.1:${CLOUD_PORT:-5080},
# serving GETs from stubs/cloud/data/ and recording other requests as JSON lines in
# ${CLOUD_RECORDS:-/tmp/cloud-stand-in-<port>/requests.jsonl}; returns once it answers.
set -u
here="$(cd "$(dirname "$0")" && pwd)"
port="${CLOUD_PORT:-5080}"
run="/tmp/cloud-stand-in-$port"
records="${CLOUD_RECORDS:-$run/requests.jsonl}"
mkdir -p "$run"
if [ -f "$run/pid" ] && kill -0 "$(cat "$run/pid")" 2>/dev/null; then
    echo "cloud stand-in already running (pid $(cat "$run/pid")) on port $port; records: $records"
    exit 0
fi
dotnet build "$here/cloud.csproj" -c Release -o "$run/bin" -nologo -v q >"$run/build.log" 2>&1 \
    || { cat "$run/build.log"; exit 1; }
nohup dotnet "$run/bin/cloud-stand-in.dll" "$port" "$here/data" "$records" >"$run/console.log" 2>&1 &
echo $! >"$run/pid"
for _ in $(seq 1 50); do
    if curl -s -o /dev/null "http://127.0.0.1:$port/"; then
        echo "cloud stand-in on http://127.0.0.1:$port (pid $(cat "$run/pid")); records: $records; console: $run/console.log"
        exit 0
    fi
    kill -0 "$(cat "$run/pid")" 2>/dev/null || break
    sleep 0.2
done
echo "cloud stand-in did not start:"; cat "$run/console.log"; exit 1
