#!/usr/bin/env bash
# Starts the stand-in shared dictionary server on 127.0.0.1 (port $1, 5000 by default) and the connector's window.
# The server runs on this terminal: it shows the dictionary's changes and takes `set`/`remove` commands; Ctrl-D ends both.
set -eu
cd "$(dirname "$0")"
port=${1:-5000}
[ -f src/SharedPhidgetsConnector/bin/Debug/net48/SharedPhidgetsConnector.exe ] || dotnet build SharedPhidgetsConnector.slnx -nologo -v q
mkdir -p run/app
x=""
[ -n "${DISPLAY:-}" ] || x="xvfb-run -a"
(cd run/app && exec $x mono ../../src/SharedPhidgetsConnector/bin/Debug/net48/SharedPhidgetsConnector.exe) &
app=$!
trap 'kill $app 2>/dev/null' EXIT
mono stubs/SharedDictionaryServer/bin/Debug/net48/SharedDictionaryServer.exe "$port"
