#!/usr/bin/env bash
# Builds CTUtility, installs it where Program copies its database template from
# (ProgramFilesX86\GalsaRix\CTUtility: Mono gives ProgramFilesX86 as "", so /GalsaRix/CTUtility)
# and starts it with MONO_IOMAP=all. Arguments (rdm, anno) are handed on to the program.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build 001_CTUtility/CTUtility.csproj
sudo=""
[ "$(id -u)" -ne 0 ] && sudo=sudo
$sudo mkdir -p /GalsaRix/CTUtility
$sudo cp -r 001_CTUtility/bin/Debug/net48/. /GalsaRix/CTUtility/
# Mono names every other Mono process mono-sgen: a runtime named after the program lets
# Program.Main see a first copy running and refuse a second.
$sudo cp "$(readlink -f "$(command -v mono-sgen)")" /GalsaRix/CTUtility/CTUtility
MONO_IOMAP=all exec /GalsaRix/CTUtility/CTUtility /GalsaRix/CTUtility/CTUtility.exe "$@"
