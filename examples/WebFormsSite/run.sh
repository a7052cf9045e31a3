#!/usr/bin/env bash
# Starts the CMS 11 site on http://127.0.0.1:5100/ with MariaDB and the stand-in marketing services (port 8090).
# The argument names the add-on set: MaiMarketo (default), MaiSilverpop or ConnectorAdmin; more --key=value settings may follow.
set -euo pipefail
root="$(cd "$(dirname "$0")/../.." && pwd)"
bash "$root/build/mariadb.sh"
dotnet build "$root/stubs/MarketingServices" -v q -nologo
dotnet build "$root/examples/WebFormsSite" -v q -nologo
mono "$root/stubs/MarketingServices/bin/Debug/net48/MarketingServices.exe" --port 8090 &
services=$!
trap 'kill $services' EXIT
cd "$root/examples/WebFormsSite/bin/site"
mono bin/WebFormsSite.exe --port=5100 --AddOns="${1:-MaiMarketo}" "${@:2}"
