#!/usr/bin/env bash
# Builds the platform stand-in, the module and its tests, and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete
fi
dotnet build tests/Welririx.Billing.Tests -nologo -v q
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')"
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
	tests/Welririx.Billing.Tests/bin/Debug/net48/Welririx.Billing.Tests.dll -appdomains required
