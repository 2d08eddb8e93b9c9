#!/usr/bin/env bash
# Stops the stand-in printers and their web servers that start.sh started (by the pid files in
# $PRINTERS_RUN_DIR, default /tmp/dalvalin-printers).
set -u
run=${PRINTERS_RUN_DIR:-/tmp/dalvalin-printers}
for state in "$run"/*/; do
    [ -f "$state/pid" ] || continue
    pid=$(cat "$state/pid")
    if grep -qaE 'snmpsimd|http\.server' "/proc/$pid/cmdline" 2>/dev/null; then
        kill "$pid" 2>/dev/null
        for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
        kill -9 "$pid" 2>/dev/null
    fi
    rm -rf "$state"
done
exit 0
