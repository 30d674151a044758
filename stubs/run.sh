#!/usr/bin/env bash
# Builds the projects, starts the stand-in services (stubs/) on 127.0.0.1:5080,
# runs the given command with http_proxy pointing at them, then stops them.
set -e
cd "$(dirname "$0")/.."
command -v mono >/dev/null || { apt-get update -q && apt-get install -y -q mono-devel; }
for p in stubs tests example; do dotnet build -v q "$p"; done
cd stubs
dotnet bin/Debug/net10.0/stubs.dll --urls http://127.0.0.1:5080 --Logging:LogLevel:Default=Warning &
trap "kill $!" EXIT
cd ..
for i in $(seq 60); do (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null && break; sleep 1; done
http_proxy=http://127.0.0.1:5080 "$@"
