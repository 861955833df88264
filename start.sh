#!/usr/bin/env bash
# Builds GPSLog when needed and starts it with Mono under X (set DISPLAY, or run it through xvfb-run).
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
bin="$root/src/GPSLog/bin/Debug/net48"
dotnet build "$root/src/GPSLog/GPSLog.csproj" -nologo -v q >/dev/null
cd "$bin"
MONO_IOMAP=all exec mono GPSLog.exe
