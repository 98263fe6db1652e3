#!/usr/bin/env bash
# Builds every project and runs all tests under Mono and Xvfb.
set -eu
cd "$(dirname "$0")"
dotnet build SharedPhidgetsConnector.slnx -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
xvfb-run -a mono "$runner" tests/*/bin/Debug/net48/*.Tests.dll -parallel none
