#!/bin/bash
# Builds, then starts Station Monitor in a network namespace of its own (10.77.0.1/24), on the
# caller's DISPLAY or else under xvfb-run. A second namespace holds the device stand-ins at
# 10.77.0.2-4: three Modbus gateways for the New Station scan (IDs 1410, 1210 and 1110) and two
# weighing terminals, 10.77.0.2 port 23 and 10.77.0.3 port 2323.
set -e
cd "$(dirname "$0")/.."
bash scripts/build.sh >/dev/null
for n in smmon smdev; do
  ip netns del $n 2>/dev/null || true
  ip netns add $n
done
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; ip netns del smmon; ip netns del smdev' EXIT
ip -n smmon link add s0 type veth peer name s1 netns smdev
ip -n smmon addr add 10.77.0.1/24 dev s0
for a in 2 3 4; do ip -n smdev addr add 10.77.0.$a/24 dev s1; done
ip -n smmon link set s0 up
ip -n smdev link set s1 up
ip -n smmon link set lo up
stub="mono stubs/DeviceStub/bin/Release/net48/DeviceStub.exe"
ip netns exec smdev $stub modbus 10.77.0.2 0x3000=1 0x3001=0x1014 10.77.0.3 0x3000=1 0x3001=0x1012 10.77.0.4 0x3000=1 0x3001=0x1011 &
mkfifo $run/terminal23 $run/terminal2323
ip netns exec smdev $stub terminal 10.77.0.2:23 T23 1.04 100023 3 12.5 <> $run/terminal23 &
ip netns exec smdev $stub terminal 10.77.0.3:2323 T2323 2.10 102323 1 -3.2 <> $run/terminal2323 &
echo "New weight: echo WEIGHT > $run/terminal23 (or terminal2323). Stop a terminal: pkill -f 'terminal 10.77.0.3:2323'"
app="env MONO_IOMAP=all mono src/bin/Release/net48/StationMonitor.exe"
if [ -n "$DISPLAY" ]; then
  ip netns exec smmon $app
else
  ip netns exec smmon xvfb-run -a $app
fi
