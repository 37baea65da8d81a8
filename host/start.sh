#!/usr/bin/env bash
# Starts the game as a player's device would: builds, starts the stand-in game server (and CDN) on a free loopback port
# with bundles/, and runs the host with standard input passed through (typed commands: see host/Program.cs).
# Settings: PLAYERPREFS_PATH (default run/PlayerPrefs.txt), HOST_FRAMES (frame budget), GAMESERVER_DATA (server state,
# default run/gameserver), UNITY_CACHE_PATH (downloaded bundles, default run/cache), UNITY_RESOURCES_PATH (the game's
# Resources text assets, default resources/). Remove run/ for a first run.
set -uo pipefail
cd "$(dirname "$0")/.."
root=$(pwd)

dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >&2 || exit 1
dotnet build host/Host.csproj -nologo -v q >&2 || exit 1

mkdir -p run
export PLAYERPREFS_PATH="${PLAYERPREFS_PATH:-$root/run/PlayerPrefs.txt}"
export UNITY_CACHE_PATH="${UNITY_CACHE_PATH:-$root/run/cache}"
export UNITY_RESOURCES_PATH="${UNITY_RESOURCES_PATH:-$root/resources}"
data="${GAMESERVER_DATA:-$root/run/gameserver}"

# A free loopback port: the one used last time if it is free (the bundle cache is keyed by address), else a new one.
port=$(python3 - "$root/run/port" <<'EOF'
import socket, sys
def free(p):
    s = socket.socket()
    try:
        s.bind(("127.0.0.1", p)); return True
    except OSError:
        return False
    finally:
        s.close()
try:
    last = int(open(sys.argv[1]).read().strip())
except Exception:
    last = 0
if last and free(last):
    print(last)
else:
    s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1]); s.close()
EOF
)
echo "$port" > run/port

dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" "$root/bundles" "$data" &
server=$!
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null' EXIT

# Wait until the server answers.
for i in $(seq 1 100); do
	if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then break; fi
	sleep 0.1
done

export GAME_SERVER_URL="http://127.0.0.1:$port/game"
export ASSETBUNDLE_URL="http://127.0.0.1:$port/cdn/"
dotnet host/bin/Debug/net10.0/Host.dll
