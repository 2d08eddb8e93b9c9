#!/usr/bin/env bash
# Builds the solution and runs all its tests against the stand-ins: starts each stand-in that the
# tests need (stubs/*/start.sh), runs the tests in a private mount namespace where /etc/orbix is an
# empty tmpfs (the agents' fixed settings folder) and /usr/bin/systemctl is the stand-in from
# stubs/systemctl, with its unit states on an empty tmpfs, then stops the stand-ins. Must run as root.
set -u
cd "$(dirname "$0")/.."
dotnet build dalvaLin.sln || exit 1
stop_all() { for s in stubs/*/stop.sh; do [ -e "$s" ] && bash "$s"; done; }
trap stop_all EXIT
for s in stubs/*/start.sh; do
    [ -e "$s" ] || continue
    bash "$s" || { echo "stand-in failed to start: $s"; exit 1; }
done
unshare --mount --propagation private bash -c '
    set -e
    mkdir -p /etc/orbix
    mount -t tmpfs orbix /etc/orbix
    if [ -x stubs/systemctl/systemctl ]; then
        mkdir -p /run/systemctl-standin
        mount -t tmpfs systemctl /run/systemctl-standin
        mount --bind stubs/systemctl/systemctl /usr/bin/systemctl
    fi
    dotnet test dalvaLin.sln --no-build -m:1 "$@"
' run-tests "$@"
