#!/bin/sh
# Starts the game: the web stand-in on 127.0.0.1 and the host program pointed at it through http_proxy.
# Usage: example/start.sh [PLATFORM]   LinuxPlayer by default; OSXPlayer, OSXDashboardPlayer, WindowsPlayer ...
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$top/KenoPool.slnx" -nologo -v q >&2
port=${WEB_PORT:-5380}
dotnet "$top/stubs/WebSite/bin/Debug/net10.0/WebSite.dll" --urls "http://127.0.0.1:$port" ${WEB_ROOT:+--root "$WEB_ROOT"} >/dev/null 2>&1 &
web=$!
trap 'kill $web' EXIT
until curl -s "http://127.0.0.1:$port/" >/dev/null 2>&1; do sleep 0.2; done
export http_proxy="http://127.0.0.1:$port" no_proxy= NO_PROXY=
export UNITY_PLATFORM="${1:-LinuxPlayer}"
[ "$UNITY_PLATFORM" = LinuxPlayer ] || export PATH="$top/stubs/bin:$PATH"
dotnet "$top/example/bin/Debug/net10.0/Example.dll"
