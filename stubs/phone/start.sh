#!/bin/sh
# Starts the phone stand-in (stands in for an Android phone on USB plus adb): the daemon on
# 127.0.0.1:10101, the adb server's framebuffer on 127.0.0.1:5037, and puts adb.exe ("adb.exe "
# too) and AndroidDaemon.apk into the program's folder build/bin.
#   stubs/phone/start.sh          keeps its data in $PHONE_STUB_DIR or ~/.phone-stub (seeded once)
#   stubs/phone/start.sh --test   starts on a fresh copy of the seed in /tmp/phone-stub-test
# Set PHONE_STUB_BIN to place adb.exe elsewhere.
HERE="$(cd "$(dirname "$0")" && pwd)"
BIN="${PHONE_STUB_BIN:-$(cd "$HERE/../.." && pwd)/build/bin}"
exec python3 -u "$HERE/phone.py" serve --bin "$BIN" "$@"
