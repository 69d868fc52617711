#!/bin/bash
# Installs what the build and the program need (Mono, Xvfb) where it is missing, then builds the
# program, the tests and the stand-ins under stubs/.
set -e
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel xvfb
fi
dotnet build tests -c Release
# Mono finds DllImport("iphlpapi.dll") as libiphlpapi.so beside the executable.
for d in src/bin/Release/net48 tests/bin/Release/net48; do
  gcc -shared -fPIC -o $d/libiphlpapi.so stubs/iphlpapi.c
done
