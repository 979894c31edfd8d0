#!/usr/bin/env bash
# Builds the connector, the stand-ins (the tests reference them) and the tests, then runs all tests under Mono and Xvfb.
# Needs MariaDB up with the BackEnd DSN (bash .ci/setup).
set -e
cd "$(dirname "$0")/.."
# a second account whose password holds ';' and '=' (OdbcConnectorTests)
mysql -e "CREATE USER IF NOT EXISTS 'backend2'@'localhost' IDENTIFIED BY 'back;end=2'; GRANT ALL ON backend.* TO 'backend2'@'localhost';"
dotnet build tests/Database.Tests/Database.Tests.csproj -nologo -v q -clp:ErrorsOnly
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
xvfb-run -a mono "$runner" tests/Database.Tests/bin/Debug/net48/Database.Tests.dll -noappdomain -parallel none "$@" > >(tee /tmp/xunit.out) || status=$?
sleep 1
awk '/Total:/ { gsub(",", ""); print $3 - $7 - $9 " passed, " $7 " failed, " $9 " skipped" }' /tmp/xunit.out
exit ${status:-0}
