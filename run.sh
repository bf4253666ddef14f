#!/bin/bash
# The start: runs the game server stand-in (stubs/server) on the port of
# Assets/Resources/config/server_config.txt, then the game, which reads its commands from stdin.
# A folder given as argument (stubs/server/new-player: a player who has not made a role yet) holds
# replies that take the place of the stand-in's own.
set -e
cd "$(dirname "$0")"
port=$(sed -n 's/^login_port *= *\([0-9]*\).*/\1/p' Assets/Resources/config/server_config.txt)
dotnet build -nologo -v q -clp:NoSummary\;ErrorsOnly stubs/server/Server.csproj >&2
dotnet build -nologo -v q -clp:NoSummary\;ErrorsOnly example/Example.csproj >&2
dotnet stubs/server/bin/Debug/net10.0/GameServerStandIn.dll "$port" "$@" stubs/server/replies &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet example/bin/Debug/net10.0/GameStart.dll
