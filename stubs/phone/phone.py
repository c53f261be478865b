#!/usr/bin/env python3
# Stands in for an Android phone attached over USB, and for adb: starts the phone daemon on
# 127.0.0.1:10101 and the adb server's framebuffer service on 127.0.0.1:5037 (serve), answers the
# program's Wi-Fi probe on UDP 127.0.0.1:10104 (the phone on Wi-Fi, its daemon on 10101), answers the
# adb command lines the program runs (adb ...), and delivers an incoming SMS (sms-receive).
#   phone.py serve [--test] [--data DIR] [--bin DIR]
#   phone.py adb [-s SERIAL] COMMAND ...
#   phone.py sms-receive ADDRESS BODY
# Data dir: --data, else $PHONE_STUB_DIR, else ~/.phone-stub (--test: a fresh seed in /tmp/phone-stub-test);
# sms-receive uses the running stand-in's.
import os, sys, socket, socketserver, struct, threading, time, zipfile

sys.dont_write_bytecode = True
sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))
import store as st
import wire as w

HERE = os.path.dirname(os.path.abspath(__file__))


def log(*a):
    print(time.strftime("%H:%M:%S"), *a, flush=True)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def daemon_handler(phone):
    import daemon as d

    class H(socketserver.BaseRequestHandler):
        def handle(self):
            sock = self.request
            conn = {"sock": sock, "lock": threading.Lock(), "long": False, "v1": None}
            try:
                while True:
                    p = w.read_frame(sock)
                    if p is None:
                        break
                    if len(p) < 8:
                        continue
                    typ = struct.unpack_from("<i", p, 4)[0]
                    if conn["v1"] is None:
                        conn["v1"] = d.is_v1(p)
                    for reply in phone.handle(p, conn):
                        with conn["lock"]:
                            sock.sendall(w.frame(reply))
                    if not conn["long"] and not conn["v1"]:
                        with conn["lock"]:
                            sock.sendall(w.frame(w.FINISH))
            except OSError:
                pass
            finally:
                phone.long_conns[:] = [c for c in phone.long_conns if c[0] is not sock]
    return H


class Framebuffer(socketserver.BaseRequestHandler):
    """adb server protocol: host:transport:<serial>, then framebuffer: (version 1 header, RGBA 32 bpp)."""
    W, H = 320, 480

    def cmd(self):
        n = self.request.recv(4)
        if len(n) < 4:
            return None
        n = int(n, 16)
        data = b""
        while len(data) < n:
            b = self.request.recv(n - len(data))
            if not b:
                return None
            data += b
        return data.decode()

    def handle(self):
        s = self.request
        while True:
            c = self.cmd()
            if c is None:
                return
            if c.startswith("host:transport"):
                s.sendall(b"OKAY")
            elif c == "host:version":
                s.sendall(b"OKAY00040029")
            elif c.startswith("host:devices"):
                body = b"STUB0001\tdevice\n"
                s.sendall(b"OKAY" + b"%04x" % len(body) + body)
                return
            elif c == "framebuffer:":
                w_, h_ = self.W, self.H
                size = w_ * h_ * 4
                # version, bpp, size, width, height, then red/blue/green/alpha offset+length (B,G,R,A bytes)
                s.sendall(b"OKAY" + struct.pack("<iiiii", 1, 32, size, w_, h_) + struct.pack("<8i", 16, 8, 0, 8, 8, 8, 24, 8))
                s.recv(1)
                rows = []
                for y in range(h_):
                    if 40 <= y < 90:
                        line = bytes((200, 120, 30, 255)) * w_
                    else:
                        g = 60 + y * 150 // h_
                        line = bytes((g, g // 2, 40, 255)) * w_
                    rows.append(line)
                s.sendall(b"".join(rows))
                return
            else:
                msg = b"unknown command"
                s.sendall(b"FAIL" + b"%04x" % len(msg) + msg)
                return


class Probe(socketserver.BaseRequestHandler):
    """Wi-Fi discovery: a probe (pmp://conn/discover, WifiDeviceMgr) gets a Response with the phone's
    Heartbeat (client id = serial, client name, daemon port), sent back to the probing socket."""
    def handle(self):
        data, sock = self.request
        req = w.pb_parse(data)
        uri = w.pb_parse(req.get(1, [b""])[0]).get(2, [b""])[0]
        if uri != b"pmp://conn/discover":
            return
        info = self.server.phone.s.info
        beat = w.pb_msg((1, info("serial")), (2, info("brand") + " " + info("model")), (3, 10101))
        header = w.pb_msg((2, "vnd.pmp.item/heartbeat"), (3, len(beat)), (5, 200))
        sock.sendto(w.pb_msg((1, header), (2, w.pb_msg((1, beat)))), self.client_address)


class Control(socketserver.BaseRequestHandler):
    """Local control channel of the stand-in (sms-receive tells the running daemon of a new SMS)."""
    def handle(self):
        line = self.request.recv(4096).decode().split()
        if len(line) == 2 and line[0] == "sms":
            r = self.server.phone.rows("SELECT address, body FROM sms WHERE _id=?", (line[1],))
            if r:
                self.server.phone.push_long(11, [list(r[0])])
                self.request.sendall(b"pushed to %d connection(s)\n" % len(self.server.phone.long_conns))


CURRENT = "/tmp/phone-stub.current"      # data dir of the running stand-in, for sms-receive


def data_dir(args, test=False, running=False):
    if "--data" in args:
        return os.path.abspath(args[args.index("--data") + 1])
    if test:
        return os.environ.get("PHONE_STUB_DIR") or "/tmp/phone-stub-test"
    if running and not os.environ.get("PHONE_STUB_DIR") and os.path.exists(CURRENT):
        return open(CURRENT).read().strip()
    return os.environ.get("PHONE_STUB_DIR") or st.DEFAULT_DIR


def install_bin(bin_dir, ddir):
    """Puts the adb stand-in and the daemon APK placeholder beside the program (see README)."""
    os.makedirs(bin_dir, exist_ok=True)
    script = os.path.join(bin_dir, "adb.exe")
    with open(script, "w") as fh:
        fh.write("#!/bin/sh\n# Stands in for adb.exe: runs the phone stand-in's adb (stubs/phone/phone.py).\n"
                 'PHONE_STUB_DIR="%s" exec python3 "%s" adb "$@"\n' % (ddir, os.path.join(HERE, "phone.py")))
    os.chmod(script, 0o755)
    spaced = script + " "                     # the program starts "<dir>\adb.exe " (trailing space)
    if os.path.lexists(spaced):
        os.remove(spaced)
    os.symlink("adb.exe", spaced)
    apk = os.path.join(bin_dir, "AndroidDaemon.apk")
    if not os.path.exists(apk):
        with zipfile.ZipFile(apk, "w") as z:
            z.writestr("AndroidManifest.xml", "placeholder for com.wd.AndroidDaemon (phone stand-in)\n")


def serve(args):
    test = "--test" in args
    ddir = data_dir(args, test)
    if test or not os.path.exists(os.path.join(ddir, "phone.db")):
        st.seed(ddir)
        log("seeded", ddir)
    bin_dir = args[args.index("--bin") + 1] if "--bin" in args else os.environ.get("PHONE_STUB_BIN")
    if bin_dir:
        install_bin(bin_dir, ddir)
        log("adb stand-in and AndroidDaemon.apk placed in", bin_dir)
    import daemon as d
    phone = d.Phone(ddir)
    servers = [Server(("127.0.0.1", 10101), daemon_handler(phone)), Server(("127.0.0.1", 5037), Framebuffer)]
    sock_path = os.path.join(ddir, "control.sock")
    if os.path.exists(sock_path):
        os.remove(sock_path)
    ctl = socketserver.ThreadingUnixStreamServer(sock_path, Control)
    ctl.phone = phone
    servers.append(ctl)
    probe = socketserver.ThreadingUDPServer(("127.0.0.1", 10104), Probe)
    probe.phone = phone
    servers.append(probe)
    for s in servers:
        threading.Thread(target=s.serve_forever, daemon=True).start()
    with open(CURRENT, "w") as fh:
        fh.write(ddir)
    log("phone stand-in on 127.0.0.1:10101 (daemon), 127.0.0.1:5037 (adb server) and UDP 127.0.0.1:10104 (Wi-Fi probe), data in", ddir)
    try:
        while True:
            time.sleep(3600)
    except KeyboardInterrupt:
        pass


def sms_receive(args):
    ddir = data_dir(args, running=True)
    addr, body = args[0], args[1]
    s = st.Store(ddir)
    new_id = s.db.execute("INSERT INTO sms(address, body, date, type, read, seen) VALUES(?,?,?,1,0,0)",
                          (addr, body, int(time.time() * 1000))).lastrowid
    print("SMS %d stored" % new_id)
    try:
        c = socket.socket(socket.AF_UNIX)
        c.connect(os.path.join(ddir, "control.sock"))
        c.sendall(b"sms %d" % new_id)
        print(c.recv(100).decode().strip() or "no PC connected")
    except OSError:
        print("phone stand-in not running: stored only")


def main():
    a = sys.argv[1:]
    if not a:
        print(__doc__ or "usage: phone.py serve|adb|sms-receive ...")
        return 2
    if a[0] == "serve":
        return serve(a[1:])
    if a[0] == "adb":
        import adb
        return adb.main(a[1:], data_dir([]))
    if a[0] == "sms-receive" and len(a) >= 3:
        return sms_receive(a[1:])
    print("usage: phone.py serve [--test] [--data DIR] [--bin DIR] | adb ARGS | sms-receive ADDRESS BODY")
    return 2


if __name__ == "__main__":
    sys.exit(main() or 0)
