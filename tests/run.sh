#!/usr/bin/env bash
# The one command that installs what is missing (Debian packages), builds everything and runs the tests.
set -euo pipefail
cd "$(dirname "$0")/.."

packages="mono-complete xvfb xauth mariadb-server"
missing=""
for p in $packages; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing
fi

dotnet build zenmeVel.sln -nologo -clp:ErrorsOnly

# The MySQL module's tests talk to a MariaDB server of their own on 127.0.0.1 (tests/mariadb.sh).
bash tests/mariadb.sh start
trap 'bash tests/mariadb.sh stop >/dev/null' EXIT

# The tests run in a fresh home folder: a fresh machine, whose evaluation period starts with this run.
real_home="$HOME"
test_home="$(mktemp -d)"
trap 'rm -rf "$test_home"; bash tests/mariadb.sh stop >/dev/null' EXIT
HOME="$test_home" DOTNET_CLI_HOME="$real_home" NUGET_PACKAGES="${NUGET_PACKAGES:-$real_home/.nuget/packages}" \
  MONO_IOMAP=all xvfb-run -a dotnet test tests/zenmeVel.Tests --no-build -nologo --blame-hang-timeout 10m --blame-hang-dump-type none
