#!/usr/bin/env bash
# Starts one of the programs with the stand-ins it needs (as root):
#   bash stubs/start.sh network|usb|dca|gateway|proxy [program arguments]
# Builds the program, starts the cloud API stand-in (and, for the network agent, the stand-in
# printers), then runs the program in a private mount namespace where /etc/orbix is a tmpfs that
# holds the agent's shipped appsettings.json (and, for the DCA agent, where /usr/bin/systemctl is
# the stand-in from stubs/systemctl). The machine's own /etc and /usr/bin stay as they are.
set -u
cd "$(dirname "$0")/.."
which="${1:-}"; shift
case "$which" in
    network) project=src/dalvaLin.PrinterDataCollector.Agent; dll=dalvaLin.PrinterDataCollector.Agent
             settings=src/dalvaLin.PrinterDataCollector.Agent/appsettings.json; folder=printer-network-agent ;;
    usb)     project=src/dalvaLin.Workstation.Agent.USB; dll=dalvaLin.Workstation.Agent.USB
             settings=src/dalvaLin.Workstation.Agent.USB/appsettings.json; folder=printer-usb-agent ;;
    dca)     project=src/dalvaLin.DCA.Agent; dll=dalvaLin.DCA.Agent
             settings=src/dalvaLin.DCA.Agent/appsettings.json; folder=agent ;;
    gateway) project=src/dalvaLin.DCA.GatewayConfig; dll=dalvaLin.DCA.GatewayConfig
             settings=src/dalvaLin.DCA.Agent/appsettings.json; folder=agent ;;
    proxy)   project=src/dalvaLin.DCA.ProxyConfig; dll=dalvaLin.DCA.ProxyConfig
             settings=src/dalvaLin.DCA.Agent/appsettings.json; folder=agent ;;
    *) echo "usage: $0 network|usb|dca|gateway|proxy [arguments]"; exit 2 ;;
esac
log=$(mktemp); dotnet build "$project" -nologo >"$log" 2>&1 || { cat "$log"; exit 1; }
case "$which" in
    network|usb|dca) bash stubs/cloud/start.sh || exit 1 ;;
esac
[ "$which" = network ] && { bash stubs/printers/start.sh || exit 1; }
unshare --mount --propagation private bash -c '
    set -e
    which=$1 settings=$2 folder=$3 dll=$4 project=$5; shift 5
    mkdir -p /etc/orbix /run/systemctl-standin
    mount -t tmpfs orbix /etc/orbix
    mkdir -p /etc/orbix/$folder
    cp "$settings" /etc/orbix/$folder/appsettings.json
    # The key the network agent encrypts SNMP v3 passwords with (the proxy tool writes it).
    [ "$which" = network ] && head -c 32 /dev/urandom | base64 > /etc/orbix/data
    if [ "$which" = dca ]; then
        mount -t tmpfs systemctl /run/systemctl-standin
        mount --bind stubs/systemctl/systemctl /usr/bin/systemctl
        # The agents that the DCA manages, as their packages would install them.
        mkdir -p /etc/orbix/printer-network-agent /etc/orbix/printer-usb-agent
        cp src/dalvaLin.PrinterDataCollector.Agent/appsettings.json /etc/orbix/printer-network-agent/
        cp src/dalvaLin.Workstation.Agent.USB/appsettings.json /etc/orbix/printer-usb-agent/
        systemctl add-unit TormeTroerMonitor inactive enabled
        systemctl add-unit TormeTroerUsbMonitor active enabled
    fi
    echo "settings: /etc/orbix/$folder/appsettings.json (private to this run)"
    dotnet "$project/bin/Debug/net10.0/$dll.dll" "$@"
    [ "$which" = gateway ] || [ "$which" = proxy ] && cat /etc/orbix/$folder/appsettings.json
    true
' start "$which" "$settings" "$folder" "$dll" "$project" "$@"
