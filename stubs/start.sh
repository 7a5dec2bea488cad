#!/bin/bash
# Starts 짤 수집 셔틀! as built by `dotnet build`, with its stand-ins: the stand-in server
# (analytics collector and booru site, port ZCS_PORT or 18080, hits logged to stubs/collector.log)
# is reached through http_proxy, the shutdown stand-in comes first on PATH, and the program runs
# under xvfb-run where there is no display. The server stops when the program ends.
here=$(cd "$(dirname "$0")" && pwd)
port=${ZCS_PORT:-18080}

mono "$here/Server/bin/Debug/net48/StubServer.exe" "$port" "$here/collector.log" &
server=$!
trap 'kill $server' EXIT

export PATH="$here:$PATH" MONO_IOMAP=all http_proxy=http://127.0.0.1:$port
cd "$here/../src/bin/Debug/net48" || exit 1
if [ -n "$DISPLAY" ]; then
    mono ZzalCollectShuttle.exe
else
    xvfb-run -a mono ZzalCollectShuttle.exe
fi
