#!/bin/sh
# Starts the cloud and web servers' stand-in (server.py) on 127.0.0.1:$CLOUD_STUB_PORT (default 18080).
# --test: start with a fresh, empty data folder (seed users only), as the tests expect.
# Data (registered users, uploads, requests.log, mail.log) goes to $CLOUD_STUB_DATA (default /tmp/cloud-stub-data).
cd "$(dirname "$0")" || exit 1
if [ "$1" = "--test" ]; then
    CLOUD_STUB_DATA=$(mktemp -d /tmp/cloud-stub-test.XXXXXX)
    export CLOUD_STUB_DATA
fi
exec python3 server.py "$@"
