#!/bin/bash
# Builds, then runs all tests under Xvfb with a fresh HOME, inside a network namespace of their own:
# a veth pair with 10.77.0.1/24 on one end and the device addresses 10.77.0.2-4 on the other, and a
# second pair (10.78.0.1/24) to a further namespace whose end, 10.78.0.2, has a set MAC.
set -e
cd "$(dirname "$0")/.."
bash scripts/build.sh
for n in smtest smfar; do
  ip netns del $n 2>/dev/null || true
  ip netns add $n
done
trap 'ip netns del smtest; ip netns del smfar' EXIT
ip -n smtest link add v0 type veth peer name v1
ip -n smtest addr add 10.77.0.1/24 dev v0
for a in 2 3 4; do ip -n smtest addr add 10.77.0.$a/24 dev v1; done
ip -n smtest link add m0 type veth peer name m1 netns smfar
ip -n smtest addr add 10.78.0.1/24 dev m0
ip -n smfar addr add 10.78.0.2/24 dev m1
ip -n smfar link set m1 address 02:00:00:00:78:02 up
for l in lo v0 v1 m0; do ip -n smtest link set $l up; done
ip netns exec smtest env HOME="$(mktemp -d)" MONO_IOMAP=all xvfb-run -a dotnet test tests -c Release --no-build
