#!/bin/sh
# Points the program's own proxy setting at the cloud stand-in, through the program's classes
# (use-proxy.csx: CoreUtils ProxyMgr.SetProxy/SetProxyType + UserSettings.Commit, and the older
# registry-backed ProxyMgr where CoreUtils.dll holds it). Same as Settings -> proxy -> custom 127.0.0.1:18080.
#   stubs/cloud/use-proxy.sh [port]      turn the proxy on (default $CLOUD_STUB_PORT or 18080)
#   stubs/cloud/use-proxy.sh off         turn it off
# CLOUD_STUB_BIN: folder holding CoreUtils.dll and Newtonsoft.Json.dll (default build/bin).
HERE=$(cd "$(dirname "$0")" && pwd)
BIN=${CLOUD_STUB_BIN:-$HERE/../../build/bin}
CLOUD_STUB_PROXY_PORT=${1:-${CLOUD_STUB_PORT:-18080}}
export CLOUD_STUB_PROXY_PORT
cd "$BIN" || exit 1
# The setting is stored in the program's app data folder (CommonApplicationData: /usr/share under Mono).
DATA=/usr/share/ObveVanNorviTec
if ! [ -w "$DATA" ] && ! { [ ! -e "$DATA" ] && [ -w /usr/share ]; }; then
    echo "use-proxy.sh: $DATA is not writable; once, as root: mkdir -p $DATA && chown -R $(id -un) $DATA" >&2
    exit 1
fi
exec csharp -r:"$BIN/CoreUtils.dll" -r:"$BIN/Newtonsoft.Json.dll" "$HERE/use-proxy.csx"
