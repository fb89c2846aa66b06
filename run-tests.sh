#!/bin/bash
# Builds the solution and runs the xunit tests with the net48 console runner under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ContainerManager.sln
packages="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')"
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/ContainerManager.Tests/bin/Debug/net48/ContainerManager.Tests.dll -parallel none "$@"
