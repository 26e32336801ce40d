#!/usr/bin/env bash
# Builds everything, starts the Dovecot stand-in and runs the tests under Mono on a virtual display.
set -e
cd "$(dirname "$0")"
dotnet build MigrateToGmail.slnx
bash stubs/dovecot/start.sh
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/MigrateToGmail.Tests.dll -noappdomain
