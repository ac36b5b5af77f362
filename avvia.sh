#!/usr/bin/env bash
# Builds CTUtility, installs it where Program copies its database template from
# (ProgramFilesX86\GalsaRix\CTUtility: Mono gives ProgramFilesX86 as "", so /GalsaRix/CTUtility),
# points its server addresses at the stand-in servers, starts those on this machine and starts
# the program with MONO_IOMAP=all. Arguments (rdm, anno) are handed on to the program.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build CTUtility/CTUtility.csproj
dotnet build stubs/Server/Server.csproj
sudo=""
[ "$(id -u)" -ne 0 ] && sudo=sudo
$sudo mkdir -p /GalsaRix/CTUtility
$sudo cp -r CTUtility/bin/Debug/net48/. /GalsaRix/CTUtility/
# Mono names every other Mono process mono-sgen: a runtime named after the program lets
# Program.Main see a first copy running and refuse a second.
$sudo cp "$(readlink -f "$(command -v mono-sgen)")" /GalsaRix/CTUtility/CTUtility
$sudo tee /GalsaRix/CTUtility/Servizi.config >/dev/null <<'FINE'
<appSettings>
  <add key="UrlLicenze" value="http://127.0.0.1:8765/ssreleaser.aspx?data=" />
  <add key="UrlAggiornamento" value="http://127.0.0.1:8765/ssaggiornamento.aspx?data=" />
  <add key="UrlCatalogoServizi" value="http://127.0.0.1:8765/servizi/CatalogoServizi" />
  <add key="UrlServizi" value="http://127.0.0.1:8765/pda/pycons/####/@@@@" />
</appSettings>
FINE
server="$PWD/stubs/Server/bin/Debug/net48/Server.exe"
pgrep -f "$server" >/dev/null || { mono "$server" 8765 >/tmp/ctutility-server.log 2>&1 & }
MONO_IOMAP=all exec /GalsaRix/CTUtility/CTUtility /GalsaRix/CTUtility/CTUtility.exe "$@"
