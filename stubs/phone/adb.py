# Stands in for adb (adb.exe beside the program): answers the command lines the program runs, with
# the output text it parses, against the phone stand-in's data (store.py).
import os, time, shutil, zipfile
import store as st

SERIAL = "STUB0001"


def local(p):
    """A PC path as the program passes it (under Mono it may hold backslashes)."""
    p = p.strip().strip('"')
    if not os.path.exists(p) and "\\" in p:
        q = p.replace("\\", "/")
        if os.path.exists(q) or os.path.isdir(os.path.dirname(q)):
            return q
    return p


def rate(n, t0):
    t = max(time.time() - t0, 0.001)
    return "%d KB/s (%d bytes in %.3fs)" % (n / 1024 / t, n, t)


def shell(s, args):
    cmd = " ".join(args)
    if args[:1] == ["getprop"]:
        key = args[1] if len(args) > 1 else ""
        return {"ro.product.model": s.info("model"), "ro.product.brand": s.info("brand"), "ro.build.version.release": s.info("os_version"),
                "ro.build.version.sdk": s.info("sdk"), "ro.serialno": SERIAL}.get(key, "")
    if args[:2] == ["am", "start"]:
        comp = args[args.index("-n") + 1] if "-n" in args else ""
        return "Starting: Intent { cmp=%s (has extras) }" % comp
    if args[:2] == ["pm", "getInstallLocation"]:
        loc = s.info("install_location") or "0"
        return "%s[%s]" % (loc, {"1": "internal", "2": "external"}.get(loc, "auto"))
    if args[:2] == ["pm", "setInstallLocation"] and len(args) > 2:
        s.set_info("install_location", args[2])
        return ""
    if args[:1] == ["ls"]:
        rest = [a for a in args[1:] if not a.startswith("-")]
        target = rest[0] if rest else "/"
        if target.rstrip("/") in ("/root", "/data"):
            return "opendir failed, Permission denied"
        f = s.path(target)
        long_fmt = "-l" in args[1:]
        if os.path.isdir(f):
            names = sorted(os.listdir(f))
        elif os.path.exists(f):
            names = [os.path.basename(f)]
            f = os.path.dirname(f)
        else:
            return "%s: No such file or directory" % target
        if not long_fmt:
            return "\n".join(names)
        out = []
        for n in names:
            p = os.path.join(f, n)
            out.append("%s system   system   %8d %s %s" % ("drwxrwxr-x" if os.path.isdir(p) else "-rw-r--r--",
                                                          0 if os.path.isdir(p) else os.path.getsize(p),
                                                          time.strftime("%Y-%m-%d %H:%M", time.localtime(os.path.getmtime(p))), n))
        return "\n".join(out)
    if args[:1] == ["rm"]:
        for a in args[1:]:
            if not a.startswith("-") and os.path.isfile(s.path(a)):
                os.remove(s.path(a))
        return ""
    return ""


def main(argv, data_dir):
    args = list(argv)
    if args[:1] == ["-s"]:
        if args[1:2] != [SERIAL]:
            print("error: device not found")
            return 1
        args = args[2:]
    if not args:
        return 1
    cmd = args[0]
    if cmd == "devices":
        print("List of devices attached\n%s\tdevice\n" % SERIAL)
        return 0
    if cmd in ("start-server", "kill-server", "forward"):
        return 0
    if cmd == "get-state":
        print("device")
        return 0
    if cmd == "version":
        print("Android Debug Bridge version 1.0.29")
        return 0
    s = st.Store(data_dir)
    if cmd == "shell":
        out = shell(s, args[1:])
        if out:
            print(out)
        return 0
    if cmd == "install":
        opts = [a for a in args[1:] if a.startswith("-")]
        files = [a for a in args[1:] if not a.startswith("-")]
        apk = local(files[-1]) if files else ""
        if not os.path.isfile(apk):
            print("can't find '%s' to install" % apk)
            return 1
        if not zipfile.is_zipfile(apk):
            # the phone's package parser refuses a file that is no APK (no zip archive)
            print("\tpkg: /data/local/tmp/%s\nFailure [INSTALL_PARSE_FAILED_NOT_APK]" % os.path.basename(apk))
            return 0
        b = st.apk_badging(apk)
        if b and "-r" not in opts and s.count("SELECT COUNT(*) FROM apps WHERE package=?", (b[0],)):
            print("\tpkg: /data/local/tmp/%s\nFailure [INSTALL_FAILED_ALREADY_EXISTS]" % os.path.basename(apk))
            return 0
        t0 = time.time()
        st.add_app(s, apk, to_sd="-s" in opts)
        print("%s\n\tpkg: /data/local/tmp/%s\nSuccess" % (rate(os.path.getsize(apk), t0), os.path.basename(apk)))
        return 0
    if cmd == "uninstall":
        pkg = [a for a in args[1:] if not a.startswith("-")]
        print("Success" if pkg and st.remove_app(s, pkg[0]) else "Failure")
        return 0
    if cmd == "push" and len(args) >= 3:
        src, dst = local(args[1]), args[2].strip('"')
        if not os.path.exists(src):
            print("cannot stat '%s': No such file or directory" % src)
            return 1
        t0 = time.time()
        target = s.path(dst)
        if dst.endswith("/") or os.path.isdir(target):
            target = os.path.join(target, os.path.basename(src))
        os.makedirs(os.path.dirname(target), exist_ok=True)
        shutil.copyfile(src, target)
        print(rate(os.path.getsize(target), t0))
        return 0
    if cmd == "pull" and len(args) >= 3:
        src, dst = args[1].strip('"'), local(args[2])
        f = s.path(src)
        if not os.path.isfile(f):
            print("remote object '%s' does not exist" % src)
            return 1
        t0 = time.time()
        if os.path.isdir(dst):
            dst = os.path.join(dst, os.path.basename(f))
        shutil.copyfile(f, dst)
        print(rate(os.path.getsize(f), t0))
        return 0
    print("error: unknown command %s" % cmd)
    return 1
