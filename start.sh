#!/usr/bin/env bash
# Builds GPSLog and the stand-ins in stubs/ when needed, starts the tracker stand-in on COM1 with the
# log stubs/tracker/sample.log, then GPSLog with Mono under X (set DISPLAY, or run it through
# xvfb-run) with the serial-line stand-in preloaded. Other tracker arguments can be given:
#   ./start.sh [-i IMEI] [-s SN] [-g GPRSID] [-r RATE] [COMn LOGFILE]
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
bin="$root/src/GPSLog/bin/Debug/net48"
make -s -C "$root/stubs"
dotnet build "$root/src/GPSLog/GPSLog.csproj" -nologo -v q >/dev/null
args=("$@")
if [ $# -lt 2 ] || [[ "${args[$#-2]}" != COM* ]]; then args+=(COM1 "$root/stubs/tracker/sample.log"); fi
n=${#args[@]}
args[$n-2]="$bin/${args[$n-2]}"
"$root/stubs/tracker/tracker" "${args[@]}" &
tracker=$!
trap 'kill $tracker 2>/dev/null' EXIT
cd "$bin"
sleep 0.5
MONO_IOMAP=all LD_PRELOAD="$root/stubs/serial/libptymodem.so" mono GPSLog.exe
