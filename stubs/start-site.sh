#!/usr/bin/env bash
# Starts the site (007): builds it (the site folder src/HttpDefault/bin/site) and serves it on 127.0.0.1 through
# stubs/SiteHost (xsp4's stand-in), with the document storage back end's stand-ins in process (Saci.Services) on the
# data folder stubs/Saci/data, or SACI_DATA when set. Usage: bash stubs/start-site.sh [port (8080)]
set -euo pipefail
cd "$(dirname "$0")/.."
if [ -n "${SACI_DATA:-}" ]; then export SACI_DATA="$(realpath "$SACI_DATA")"; fi
dotnet build src/HttpDefault/HttpDefault.csproj -nologo -v q
dotnet build stubs/SiteHost/SiteHost.csproj -nologo -v q
exec mono stubs/SiteHost/bin/Debug/net48/SiteHost.exe --port "${1:-8080}" --root src/HttpDefault/bin/site
