#!/usr/bin/env bash
# Stops the stand-in printers and their web servers that start.sh started (by the pid files in
# $PRINTERS_RUN_DIR, default /tmp/dalvalin-printers): all are asked to stop at once, then each one
# still running after 5 seconds is killed.
set -u
run=${PRINTERS_RUN_DIR:-/tmp/dalvalin-printers}
pids=()
for state in "$run"/*/; do
    [ -f "$state/pid" ] || continue
    pid=$(cat "$state/pid")
    if grep -qaE 'snmpsimd|http\.server' "/proc/$pid/cmdline" 2>/dev/null; then
        kill "$pid" 2>/dev/null
        pids+=("$pid")
    fi
    rm -rf "$state"
done
for i in $(seq 50); do
    alive=0
    for pid in "${pids[@]}"; do kill -0 "$pid" 2>/dev/null && alive=1; done
    [ "$alive" = 0 ] && break
    sleep 0.1
done
for pid in "${pids[@]}"; do kill -9 "$pid" 2>/dev/null; done
exit 0
