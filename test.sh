#!/usr/bin/env bash
# Builds the solution and runs the tests under mono (needs a display: run under xvfb-run -a).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build OutgoingEmailChecker.sln -nologo -v q
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net48*' | head -1)"
export MONO_IOMAP=all
# The tests write the add-in's options (registry) and rules file (application data) under a home
# of their own, so a person's settings are left alone.
HOME="$(mktemp -d)" mono "$runner" tests/bin/Debug/net48/Tests.dll -parallel none -noshadow "$@"
