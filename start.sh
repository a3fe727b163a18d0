#!/usr/bin/env bash
# Starts the stand-in Outlook host with the add-in loaded: builds it if needed, then runs it under
# mono on the display (or under xvfb-run -a when there is no display).
set -euo pipefail
cd "$(dirname "$0")"
exe=stubs/OutlookHost/bin/Debug/net48/OutlookHost.exe
if [ ! -f "$exe" ] || [ -n "$(find olOutgoingEmailChecker ObroVikAddIns stubs \( -path '*/bin' -o -path '*/obj' \) -prune -o -type f -newer "$exe" -print -quit)" ]; then
    dotnet build stubs/OutlookHost/OutlookHost.csproj -nologo -v q
fi
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
    exec mono "$exe"
else
    exec xvfb-run -a mono "$exe"
fi
