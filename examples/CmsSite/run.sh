#!/usr/bin/env bash
# Starts the CMS 12 site on http://127.0.0.1:5000/ with MariaDB and the stand-in marketing services (port 8090).
set -euo pipefail
root="$(cd "$(dirname "$0")/../.." && pwd)"
bash "$root/build/mariadb.sh"
dotnet build "$root/stubs/MarketingServices" -v q -nologo
dotnet build "$root/examples/CmsSite" -v q -nologo
# Razor compiles the add-ons' views at run time against the .NET Framework reference assemblies, from one folder
refs="${TMPDIR:-/tmp}/cmssite-refasm"
mkdir -p "$refs" && ln -sf /usr/lib/mono/4.8-api/*.dll /usr/lib/mono/4.8-api/Facades/*.dll "$refs/"
export DOTNET_REFERENCE_ASSEMBLIES_PATH="$refs"
mono "$root/stubs/MarketingServices/bin/Debug/net48/MarketingServices.exe" --port 8090 &
services=$!
trap 'kill $services' EXIT
cd "$root/examples/CmsSite"
mono bin/Debug/net48/CmsSite.exe --port=5000 "$@"
