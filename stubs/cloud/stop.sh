#!/usr/bin/env bash
# Stops the cloud API stand-in that start.sh started on ${CLOUD_PORT:-5080}.
port="${CLOUD_PORT:-5080}"
pidfile="/tmp/cloud-stand-in-$port/pid"
[ -f "$pidfile" ] || exit 0
kill "$(cat "$pidfile")" 2>/dev/null
rm -f "$pidfile"
