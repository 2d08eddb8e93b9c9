#!/usr/bin/env bash
# Starts the stand-in printers in the background and returns when each one answers (run as root).
# - Every stubs/printers/<address>.snmprec is served by Debian's snmpsim responder (snmpsimd) on UDP
#   port 161 of that loopback address, SNMP v1/v2c, community "public". Extra snmpsimd options (SNMPv3
#   users, see 127.0.0.11.options) come from <address>.options, one per line; a printer without that
#   file answers v1/v2c only.
# - Every stubs/printers/<address>-www/ folder is served by python3's static HTTP server on that
#   address, port 80.
# Safe to run again: a printer or web server that runs with unchanged data is left alone, one whose
# data changed is restarted. State, logs and pid files: $PRINTERS_RUN_DIR (default /tmp/dalvalin-printers).
set -u
here=$(cd "$(dirname "$0")" && pwd)
run=${PRINTERS_RUN_DIR:-/tmp/dalvalin-printers}
mkdir -p "$run"
chmod 755 "$run"

loopback() { [[ "$1" =~ ^127\.[0-9]+\.[0-9]+\.[0-9]+$ ]]; }

# running <state dir> <signature>: true when the process recorded there is alive with the same data.
running() {
    local pid
    [ -f "$1/pid" ] && [ -f "$1/signature" ] || return 1
    pid=$(cat "$1/pid")
    kill -0 "$pid" 2>/dev/null && [ "$(cat "$1/signature")" = "$2" ]
}

# stop_state <state dir>: stops the process recorded there (only if it is one of ours).
stop_state() {
    local pid i
    [ -f "$1/pid" ] || return 0
    pid=$(cat "$1/pid")
    if grep -qaE 'snmpsimd|http\.server' "/proc/$pid/cmdline" 2>/dev/null; then
        kill "$pid" 2>/dev/null
        for i in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
        kill -9 "$pid" 2>/dev/null
    fi
    rm -f "$1/pid"
}

printers=()
webs=()

for file in "$here"/*.snmprec; do
    [ -e "$file" ] || continue
    address=$(basename "$file" .snmprec)
    loopback "$address" || { echo "printers: skipping $file (not a 127.x.x.x address)"; continue; }
    options_file="$here/$address.options"
    signature=$(cat "$file" "$options_file" 2>/dev/null | sha256sum | cut -d' ' -f1)
    state="$run/$address"
    printers+=("$address")
    running "$state" "$signature" && continue

    stop_state "$state"
    rm -rf "$state"
    mkdir -p "$state/data" "$state/cache"
    cp "$file" "$state/data/public.snmprec"
    options=()
    if [ -f "$options_file" ]; then
        mapfile -t options < <(grep -vE '^\s*(#|$)' "$options_file")
        # An SNMPv3 request with an empty context name selects the data file named after the
        # responder's transport ID.
        cp "$file" "$state/data/1.3.6.1.6.1.1.0.snmprec"
    else
        options=(--v2c-arch)
    fi
    chown -R nobody:nogroup "$state/cache"
    chmod -R a+rX "$state"
    setsid snmpsimd --data-dir="$state/data" --cache-dir="$state/cache" \
        --agent-udpv4-endpoint="$address:161" \
        --process-user=nobody --process-group=nogroup \
        "${options[@]}" </dev/null >"$state/log" 2>&1 &
    echo $! >"$state/pid"
    echo "$signature" >"$state/signature"
done

for folder in "$here"/*-www; do
    [ -d "$folder" ] || continue
    address=$(basename "$folder" -www)
    loopback "$address" || { echo "printers: skipping $folder (not a 127.x.x.x address)"; continue; }
    state="$run/$address-www"
    webs+=("$address")
    running "$state" "$folder" && continue

    stop_state "$state"
    mkdir -p "$state"
    setsid python3 -m http.server 80 --bind "$address" --directory "$folder" </dev/null >"$state/log" 2>&1 &
    echo $! >"$state/pid"
    echo "$folder" >"$state/signature"
done

# Wait until every printer answers a GetNext and every web server accepts a connection.
failed=0
for address in "${printers[@]}"; do
    ok=0
    for i in $(seq 60); do
        if snmpgetnext -v2c -c public -t 1 -r 0 "$address" 1.3.6.1.2.1 >/dev/null 2>&1; then ok=1; break; fi
        kill -0 "$(cat "$run/$address/pid")" 2>/dev/null || break
        sleep 0.5
    done
    [ $ok = 1 ] || { echo "printers: $address does not answer; see $run/$address/log"; failed=1; }
done
for address in "${webs[@]}"; do
    ok=0
    for i in $(seq 40); do
        if (exec 3<>"/dev/tcp/$address/80") 2>/dev/null; then ok=1; break; fi
        sleep 0.25
    done
    [ $ok = 1 ] || { echo "printers: web server on $address:80 does not answer; see $run/$address-www/log"; failed=1; }
done

[ $failed = 0 ] && echo "printers: ${#printers[@]} printer(s) and ${#webs[@]} web server(s) running"
exit $failed
