#!/bin/sh
# Restores, builds and runs every test; fails when a build step or a test fails.
set -e
cd "$(dirname "$0")"
dotnet build WLMMigrator.sln
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
export PATH="$PWD/stubs/bin:$PATH"
xvfb-run -a mono "$runner" tests/WLMMigrator.Tests/bin/Debug/net48/WLMMigrator.Tests.dll -noshadow -xml TestResults.xml
python3 -c "import xml.etree.ElementTree as E; a=E.parse('TestResults.xml').getroot().find('assembly'); print(int(a.get('passed')), 'passed,', int(a.get('failed')), 'failed')"
