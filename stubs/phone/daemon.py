# Stands in for the phone-side daemon (com.wd.AndroidDaemon) that listens on 127.0.0.1:10101: answers
# every request type from the stand-in's SQLite tables and storage folder (store.py).
import os, struct, time, json, gzip, zipfile, base64, sqlite3, re
import store as st
import wire as w

EBOOK_EXT = {".txt", ".chm", ".umd", ".ndz", ".jar", ".epub", ".fb2", ".lit", ".lrf", ".pdf", ".ebk"}
V1_TYPES = {34, 35, 100, 101, 102}       # sent on the PC's V1 sockets, which take no FINISH frame
# The photo page's adapter (ImageListHandleAdapter, via DataProviderParse) also talks on a V1 socket.
V1_IMAGE_TYPES = {601, 602}
LONG_TYPES = {0, 10000, 400, 801, 802, 803, 100000, 100001}   # sent on the long connection (no FINISH there)
PULL_CHUNK = 512 * 1024


def is_v1(payload):
    """Whether a connection opened with this request is one of the PC's V1 sockets (judged by its first request)."""
    typ = struct.unpack_from("<i", payload, 4)[0]
    if typ in V1_TYPES or typ in V1_IMAGE_TYPES:
        return True
    if typ in (2, 9):
        cells = w.parse_request(payload)[4]
        return bool(cells) and (w.text(cells[0]) or "").startswith("content://media/external/images")
    return False


def log(*a):
    print(time.strftime("%H:%M:%S"), *a, flush=True)


class Phone:
    def __init__(self, data_dir):
        self.s = st.Store(data_dir)
        self.long_conns = []            # [(sock, send lock, subscribe msgId)]
        self.sub_id = 0                 # msgId of the last subscribe (type 0); notices reuse it
        self.br = {"progress": None, "paused": False, "stop": False}

    # ---------- helpers ----------
    def rows(self, sql, args=()):
        with self.s.lock:
            return self.s.db.execute(sql, args).fetchall()

    def count(self, sql, args=()):
        with self.s.lock:
            return self.s.count(sql, args)

    def push_long(self, typ, rows):
        for sock, lock, mid in list(self.long_conns):
            try:
                with lock:
                    sock.sendall(w.frame(w.table(mid, typ, rows)))
            except OSError:
                self.long_conns.remove((sock, lock, mid))

    def storage_stats(self, exts=None):
        n = size = 0
        for d, _, fs in os.walk(os.path.join(self.s.dir, "storage")):
            for f in fs:
                if exts is None or os.path.splitext(f)[1].lower() in exts:
                    n += 1
                    size += os.path.getsize(os.path.join(d, f))
        return n, size

    # ---------- dispatch ----------
    def handle(self, payload, conn):
        """Yields reply payloads for one request."""
        msg_id, typ = struct.unpack_from("<ii", payload)
        if typ == 100:
            yield self.json_cmd(payload)
            return
        if typ in (101, 102):
            yield self.file_cmd(payload)
            return
        if typ == 8888:
            yield from self.br_cmd(msg_id, payload[8:])
            return
        _, _, row, col, cells = w.parse_request(payload)
        if typ in LONG_TYPES and (typ == 0 or not conn["long"]):
            conn["long"] = True
            if typ == 0:
                self.sub_id = msg_id
            self.long_conns[:] = [c for c in self.long_conns if c[0] is not conn["sock"]]
            self.long_conns.append((conn["sock"], conn["lock"], self.sub_id))
        try:
            if typ == 0:
                return
            fn = getattr(self, "op_%d" % typ, None)
            if fn is None:
                if typ in (100000, 100001):
                    return
                yield w.error(msg_id, "java.lang.UnsupportedOperationException", "type %d" % typ)
                return
            for _ in range(8):
                try:
                    r = fn(msg_id, typ, row, col, cells)
                    break
                except sqlite3.OperationalError as e:
                    # a column the provider lacks reads as null, as on a phone whose provider has more columns
                    m = re.match(r"no such column: ([A-Za-z_][A-Za-z0-9_]*)$", str(e))
                    if not m or typ not in (2, 3, 5, 9):
                        raise
                    with self.s.lock:
                        self.s.ensure(st.uri_table(w.text(cells[0]))[0], [m.group(1)])
            if r is not None:
                yield r
        except sqlite3.Error as e:
            yield w.error(msg_id, "android.database.sqlite.SQLiteException", str(e))
        except Exception as e:
            log("error in type", typ, repr(e))
            yield w.error(msg_id, "java.lang." + type(e).__name__, str(e))

    # ---------- system ----------
    def op_10000(self, mid, typ, row, col, c):
        s = self.s
        used = self.storage_stats()[1]
        sd_size = int(s.info("sd_size"))
        n_music = self.count("SELECT COUNT(*) FROM audio WHERE is_music=1")
        b_music = self.count("SELECT SUM(_size) FROM audio WHERE is_music=1")
        n_ebook, b_ebook = self.storage_stats(EBOOK_EXT)
        vals = [s.info("model"), s.info("os_version"), s.info("brand"), sd_size, sd_size - used, s.info("rom_size"), s.info("rom_free"),
                self.count("SELECT COUNT(*) FROM raw_contacts WHERE deleted=0"), self.count("SELECT COUNT(*) FROM sms"),
                self.count("SELECT COUNT(*) FROM sms WHERE type=1 AND read=0"), self.count("SELECT COUNT(*) FROM sms WHERE type=3"),
                n_music, b_music, self.count("SELECT COUNT(*) FROM apps"),
                self.count("SELECT COUNT(*) FROM video"), self.count("SELECT SUM(_size) FROM video"),
                "True", "True", "True", s.info("battery"), "100", "False", self.count("SELECT MAX(date) FROM sms"), s.info("sdk"),
                5, n_ebook, b_ebook, self.count("SELECT COUNT(*) FROM images"), self.count("SELECT SUM(_size) FROM images"),
                s.info("apk_ver_code"), s.info("imei"), s.info("screen_w"), s.info("screen_h"), "", "False", ""]
        return w.table(mid, 10000, [vals])

    # ---------- content providers ----------
    def _where(self, sel, rid, args):
        parts, a = [], list(args or [])
        if sel:
            parts.append("(%s)" % sel)
        if rid is not None:
            parts.append("_id = ?")
            a.append(rid)
        return (" WHERE " + " AND ".join(parts)) if parts else "", a

    def op_2(self, mid, typ, row, col, c):
        uri, proj, sel, args, order = w.text(c[0]), w.sub_list(c[1]), w.text(c[2]), w.sub_list(c[3]), w.text(c[4])
        table, rid = st.uri_table(uri)
        with self.s.lock:
            self.s.ensure(table, proj)
            cols = ", ".join('"%s"' % p if re.match(r"^[A-Za-z_][A-Za-z0-9_]*$", p) else p for p in proj) if proj else "*"
            where, a = self._where(sel, rid, args)
            sql = 'SELECT %s FROM "%s"%s' % (cols, table, where)
            if order:
                sql += " ORDER BY " + order
            if typ == 9 and len(c) >= 8:
                start, length = int(w.text(c[6]) or 0), int(w.text(c[7]) or -1)
                sql += " LIMIT %d OFFSET %d" % (length, max(start, 0))
            cur = self.s.db.execute(sql, a)
            result = cur.fetchall()
            n = len(cur.description)
        return w.table(mid, 1, result, n)

    op_9 = op_2

    def op_3(self, mid, typ, row, col, c):
        uri, sel, args = w.text(c[0]), w.text(c[1]), w.sub_list(c[2])
        table, rid = st.uri_table(uri)
        with self.s.lock:
            self.s.ensure(table, [])
            where, a = self._where(sel, rid, args)
            # A media row names its file (_data): the media store deletes the file with the row.
            files = self.s.db.execute('SELECT _data FROM "%s"%s' % (table, where), a).fetchall() if "_data" in self.s.columns(table) else []
            n = self.s.db.execute('DELETE FROM "%s"%s' % (table, where), a).rowcount
        for (f,) in files:
            if f and os.path.isfile(self.s.path(f)):
                os.remove(self.s.path(f))
        return w.table(mid, 3, [[n]])

    def _values(self, kv, types):
        keys, vals = [], []
        types = types or []
        for i, (k, v) in enumerate(kv or []):
            keys.append(w.text(k))
            is_bytes = i < len(types) and types[i] == "bytes"
            vals.append(v if is_bytes or v is None else v.decode("utf-8", "replace"))
        return keys, vals

    def op_4(self, mid, typ, row, col, c):
        uri = w.text(c[0])
        keys, vals = self._values(w.sub_table(c[1]), w.sub_list(c[2]))
        table, rid = st.uri_table(uri)
        with self.s.lock:
            self.s.ensure(table, keys)
            sql = 'INSERT INTO "%s"(%s) VALUES(%s)' % (table, ", ".join('"%s"' % k for k in keys), ", ".join("?" * len(keys)))
            new_id = self.s.db.execute(sql, vals).lastrowid
        return w.table(mid, 4, [[new_id]])

    def op_5(self, mid, typ, row, col, c):
        uri, sel = w.text(c[0]), w.text(c[2])
        keys, vals = self._values(w.sub_table(c[1]), w.sub_list(c[4]) if len(c) > 4 else None)
        args = w.sub_list(c[3])
        table, rid = st.uri_table(uri)
        with self.s.lock:
            self.s.ensure(table, keys)
            where, a = self._where(sel, rid, args)
            sql = 'UPDATE "%s" SET %s%s' % (table, ", ".join('"%s" = ?' % k for k in keys), where)
            n = self.s.db.execute(sql, vals + a).rowcount
        return w.table(mid, 5, [[n]])

    # ---------- SMS / MMS ----------
    def op_10(self, mid, typ, row, col, c):
        address, body, thread = w.text(c[0]), w.text(c[1]), w.text(c[2])
        now = int(time.time() * 1000)
        thread = thread if thread and thread.lstrip("-").isdigit() and int(thread) > 0 else None
        with self.s.lock:
            new_id = self.s.db.execute("INSERT INTO sms(address, body, thread_id, date, type, read, seen) VALUES(?,?,?,?,2,1,1)",
                                       (address, body, thread, now)).lastrowid
            thread = self.s.db.execute("SELECT thread_id FROM sms WHERE _id=?", (new_id,)).fetchone()[0]
        log("SMS sent to", address, ":", body)
        return w.table(mid, 10, [[new_id, 2, now, thread]])

    def op_12(self, mid, typ, row, col, c):
        sid = w.text(c[0])
        now = int(time.time() * 1000)
        with self.s.lock:
            self.s.db.execute("UPDATE sms SET type=2, date=? WHERE _id=?", (now, sid))
            r = self.s.db.execute("SELECT thread_id FROM sms WHERE _id=?", (sid,)).fetchone()
        return w.table(mid, 12, [[2, now, r[0] if r else w.text(c[3])]])

    def op_16(self, mid, typ, row, col, c):
        rows = self.rows("SELECT _id, thread_id, date, read, sub, address, msg_box, person, body, part_count FROM mms ORDER BY date")
        return w.table(mid, 16, rows, 10)

    # ---------- apps ----------
    def apps(self, mid, typ):
        n_sys = self.count("SELECT COUNT(*) FROM apps WHERE is_sys=1")
        n_usr = self.count("SELECT COUNT(*) FROM apps WHERE is_sys=0")
        rows = [[n_sys, n_usr]] + [list(r) for r in self.rows(
            "SELECT icon, name, data_dir, package, version_name, version_code, CAST(is_sys AS TEXT), permissions, size, source_path"
            " FROM apps WHERE is_sys=? ORDER BY name", (1 if typ == 34 else 0,))]
        return w.table(mid, typ + 2, rows, 10)

    def op_34(self, mid, typ, row, col, c):
        return self.apps(mid, typ)

    op_35 = op_34

    def op_801(self, mid, typ, row, col, c):
        pkg = st.add_app(self.s, self.s.path(w.text(c[0])))
        log("installed", pkg)
        return w.table(mid, 801, [["True"]])

    def op_802(self, mid, typ, row, col, c):
        return w.table(mid, 802, [[str(st.remove_app(self.s, w.text(c[0])))]])

    def op_803(self, mid, typ, row, col, c):
        rows = [["True", None]]
        for i in range(0, len(c) - 1, 2):
            pkg = w.text(c[i])
            rows.append([pkg, str(st.remove_app(self.s, pkg))])
        return w.table(mid, 803, rows, 2)

    # ---------- media ----------
    def op_80(self, mid, typ, row, col, c):
        rid, photo = w.text(c[0]), c[1]
        with self.s.lock:
            self.s.db.execute("DELETE FROM data WHERE raw_contact_id=? AND mimetype='vnd.android.cursor.item/photo'", (rid,))
            self.s.db.execute("INSERT INTO data(raw_contact_id, mimetype, data15) VALUES(?, 'vnd.android.cursor.item/photo', ?)", (rid, photo))
        return w.table(mid, 80, [["1"]])

    def op_400(self, mid, typ, row, col, c):
        return w.table(mid, 400, [[st.scan_media(self.s, w.text(c[0]) or "/sdcard")]])

    def thumb(self, phone_path, key):
        f = self.s.path(phone_path) if phone_path else None
        if f and os.path.isfile(f) and os.path.splitext(f)[1].lower() in (".png", ".jpg", ".jpeg") and os.path.getsize(f) < 256 * 1024:
            with open(f, "rb") as fh:
                return fh.read()
        h = sum(map(ord, str(key)))
        return st.png(96, 72, (h * 37 % 256, h * 91 % 256, h * 53 % 256))

    def op_401(self, mid, typ, row, col, c):
        rows = []
        for key in map(w.text, c):
            r = self.rows("SELECT _data FROM video WHERE _id=? OR _data=?", (key, key))
            rows.append([key, self.thumb(None, r[0][0] if r else key)])
        return w.table(mid, 401, rows, 2)

    def op_601(self, mid, typ, row, col, c):
        rows = [[w.text(c[i]), self.thumb(w.text(c[i + 1]), w.text(c[i]))] for i in range(0, len(c) - 1, 2)]
        return w.table(mid, 601, rows, 2)

    def op_602(self, mid, typ, row, col, c):
        with self.s.lock:
            self.s.set_info("wallpaper", w.text(c[0]))
        return w.table(mid, 602, [["True"]])

    # ---------- e-books ----------
    def op_701(self, mid, typ, row, col, c):
        dirs, exts = w.sub_list(c[0]) or [], {e.lower() if e.startswith(".") else "." + e.lower() for e in (w.sub_list(c[1]) or [])}
        rows, seen = [], set()
        for d in dirs:
            root = self.s.path(d)
            for base, _, fs in os.walk(root):
                for f in sorted(fs):
                    full = os.path.join(base, f)
                    if os.path.splitext(f)[1].lower() in exts and full not in seen:
                        seen.add(full)
                        ppath = "/" + os.path.relpath(full, os.path.join(self.s.dir, "storage")).replace(os.sep, "/")
                        rows.append([f, ppath, os.path.getsize(full), int(os.path.getmtime(full) * 1000)])
        return w.table(mid, 701, rows, 4)

    def op_702(self, mid, typ, row, col, c):
        src, dst = w.text(c[0]), w.text(c[1])
        try:
            os.makedirs(os.path.dirname(self.s.path(dst)), exist_ok=True)
            os.rename(self.s.path(src), self.s.path(dst))
            return w.table(mid, 702, [[dst]])
        except OSError:
            return w.table(mid, 702, [[None]])

    def op_703(self, mid, typ, row, col, c):
        out = []
        for p in map(w.text, c):
            try:
                os.remove(self.s.path(p))
                out.append(p)
            except OSError:
                out.append(None)
        return w.table(mid, 703, [out], len(out))

    # ---------- FTP ----------
    def op_901(self, mid, typ, row, col, c):
        with self.s.lock:
            self.s.set_info("ftp", "on" if typ == 901 else "off")
        return w.table(mid, typ, [["True"]])

    op_902 = op_901

    # ---------- file push/pull (101/102) ----------
    def file_cmd(self, p):
        r = w.Reader(p)
        mid, typ, total, current = r.int(), r.int(), r.int(), r.int()
        name = r.str()
        data = r.raw() or b""
        f = self.s.path(name)

        def reply(total, current, chunk):
            nb = name.encode("utf-8")
            return struct.pack("<iiiii", mid, typ, total, current, len(nb)) + nb + struct.pack("<i", len(chunk)) + chunk
        if typ == 101:
            try:
                os.makedirs(os.path.dirname(f), exist_ok=True)
                with open(f, "r+b" if current > 0 and os.path.exists(f) else "wb") as fh:
                    fh.seek(current)
                    part = data[:max(0, total - current)]
                    fh.write(part)
                return reply(total, current + len(part), b"")
            except OSError:
                return reply(total, 0, b"")
        try:
            size = os.path.getsize(f)
            with open(f, "rb") as fh:
                fh.seek(current)
                return reply(size, current, fh.read(PULL_CHUNK))
        except OSError:
            return reply(-1, 0, b"")

    # ---------- JSON (type 100): music ----------
    def json_cmd(self, p):
        mid, typ, cmd, err = struct.unpack_from("<iiii", p)
        try:
            req = json.loads(p[16:].decode("utf-8") or "{}")
        except ValueError:
            req = {}
        try:
            obj, err = self.music(cmd, req), 0
        except Exception as e:
            obj, err = {"error": str(e)}, 1
        return struct.pack("<iiii", mid, 100, cmd, err) + gzip.compress(json.dumps(obj).encode("utf-8"))

    def songs(self, where="is_music=1", args=()):
        return [{"id": str(r[0]), "star": "4", "title": r[1], "duration": str(r[2] or 0), "artist": r[3], "album": r[4],
                 "filename": r[5], "lyric": None, "arpic": None, "alpic": None}
                for r in self.rows("SELECT _id, title, duration, artist, album, _data FROM audio WHERE " + where, args)]

    def lists(self):
        out = []
        for r in self.rows("SELECT _id, type, name, songids FROM music_lists ORDER BY _id"):
            ids = [i for i in (r[3] or "").split(",") if i]
            out.append({"type": r[1], "id": str(r[0]), "name": r[2], "songcnt": len(ids), "songids": ids})
        return out

    def sdcard(self):
        size = int(self.s.info("sd_size"))
        avail = size - self.storage_stats()[1]
        return {"havesdcard": 1, "total": size, "available": avail, "availablesize": "%.1fGB" % (avail / float(1 << 30))}

    def music(self, cmd, req):
        db = self.s.db
        lid = str(req.get("id") or req.get("listid") or "")
        with self.s.lock:
            if cmd in (111, 113) and req.get("name"):
                if cmd == 111 or not lid:
                    lid = str(db.execute("INSERT INTO music_lists(type, name, songids) VALUES(1, ?, '')", (req["name"],)).lastrowid)
                else:
                    db.execute("UPDATE music_lists SET name=? WHERE _id=?", (req["name"], lid))
            elif cmd == 112 and lid:
                db.execute("DELETE FROM music_lists WHERE _id=? AND type<>0", (lid,))
            elif cmd in (122, 123, 131, 132, 133):
                ids = [str(i) for i in (req.get("songids") or ([req["songid"]] if req.get("songid") else []))]
                target = lid or ("1" if cmd in (132, 133) else "")
                if cmd == 122:
                    for i in ids:
                        r = db.execute("SELECT _data FROM audio WHERE _id=?", (i,)).fetchone()
                        db.execute("DELETE FROM audio WHERE _id=?", (i,))
                        if r and r[0] and os.path.isfile(self.s.path(r[0])):
                            os.remove(self.s.path(r[0]))
                if target:
                    r = db.execute("SELECT songids FROM music_lists WHERE _id=?", (target,)).fetchone()
                    cur = [i for i in ((r[0] if r else "") or "").split(",") if i]
                    cur = [i for i in cur if i not in ids] if cmd in (122, 123, 133) else cur + [i for i in ids if i not in cur]
                    db.execute("UPDATE music_lists SET songids=? WHERE _id=?", (",".join(cur), target))
            elif cmd in (121, 124):
                song = req.get("song") or req
                path = song.get("filename")
                if cmd == 121 and path:
                    st.scan_media(self.s, path)
                if path:
                    db.execute("UPDATE audio SET title=COALESCE(?, title), artist=COALESCE(?, artist), album=COALESCE(?, album) WHERE _data=? OR _id=?",
                               (song.get("title"), song.get("artist"), song.get("album"), path, song.get("id")))
            elif cmd == 150:
                sid = req.get("id") or req.get("songid")
                db.execute("UPDATE audio SET is_ringtone=1 WHERE _id=?", (sid,))
        if cmd == 142:
            return self.sdcard()
        if cmd in (141, 143, 144):
            return req
        if cmd == 153:
            return {"ringtones": self.songs("is_ringtone=1")}
        cur = next((l for l in self.lists() if l["id"] == lid), None)
        return {"curlist": cur, "lists": self.lists(), "songs": self.songs(), "ringtones": self.songs("is_ringtone=1"),
                "sdcard": self.sdcard(), "complete": True}

    # ---------- backup / restore service and Wi-Fi pairing (type 8888, protobuf) ----------
    MODULES = {1: ("contact", ["raw_contacts", "data"]), 2: ("contactgroup", ["groups"]), 3: ("sms", ["sms"]), 4: ("mms", ["mms"]),
               5: ("calllog", ["calls"]), 6: ("bookmark", ["p_mBrowser_bookmarks"]), 7: ("setting", []), 8: ("app", [])}
    BACKUP_DIR = "/sdcard/backup/"

    def module_count(self, t):
        if t == 1:
            return self.count("SELECT COUNT(*) FROM raw_contacts WHERE deleted=0")
        if t == 8:
            return self.count("SELECT COUNT(*) FROM apps WHERE is_sys=0")
        tables = self.MODULES[t][1]
        if not tables or not self.s.columns(tables[0]):
            return 0
        return self.count('SELECT COUNT(*) FROM "%s"' % tables[0])

    def response(self, mid, token, ctype, content, status=200):
        header = w.pb_msg((1, token or ""), (2, ctype), (3, len(content)), (5, status))
        return struct.pack("<i", mid) + w.pb_msg((1, header), (2, w.pb_msg((1, content))))

    def progress_msg(self, status, kind, items, cur):
        return w.pb_msg((1, status), (2, kind), (3, [w.pb_msg((1, t), (2, s), (3, a), (4, f), (5, 0)) for t, s, a, f in items]), (4, cur))

    def br_cmd(self, mid, req):
        r = w.pb_parse(req)
        header = w.pb_parse(r.get(1, [b""])[0])
        token = (header.get(1) or [b""])[0].decode("utf-8")
        uri = (header.get(2) or [b""])[0].decode("utf-8")
        params = {}
        for kv in w.pb_parse(r.get(2, [b""])[0]).get(1, []):
            f = w.pb_parse(kv)
            params[f[1][0].decode("utf-8")] = f.get(2, [b""])[0]
        action = uri.rsplit("/", 1)[-1]
        log("br", action)
        if action == "getAvailableSpec":
            spec = w.pb_msg((1, 1), (2, [w.pb_msg((1, t), (2, self.module_count(t))) for t in sorted(self.MODULES)]))
            yield self.response(mid, token, "vnd.pmp.item/brspec", spec)
        elif action == "getBackupFilePath":
            name = params.get("file_name", b"backup.zip").decode("utf-8")
            os.makedirs(self.s.path(self.BACKUP_DIR), exist_ok=True)
            yield self.response(mid, token, "vnd.pmp.item/string", (self.BACKUP_DIR + name).encode("utf-8"))
        elif action in ("getDiagnosisFilePath", "logDiagnosisInfo"):
            path = self.BACKUP_DIR + "diagnosis.log"
            os.makedirs(self.s.path(self.BACKUP_DIR), exist_ok=True)
            with open(self.s.path(path), "a") as fh:
                fh.write(time.ctime() + " br service ok\n")
            yield self.response(mid, token, "vnd.pmp.item/string", path.encode("utf-8"))
        elif action == "getAppInfos":
            infos = [w.pb_msg((1, r[0]), (2, r[1] or 0), (3, 1)) for r in self.rows("SELECT source_path, size FROM apps WHERE is_sys=0")]
            yield self.response(mid, token, "vnd.pmp.dir/appinfo", w.pb_msg((1, infos)))
        elif action == "getAppsSourceDirs":
            dirs = [r[0] for r in self.rows("SELECT source_path FROM apps WHERE is_sys=0")]
            yield self.response(mid, token, "vnd.pmp.dir/string", w.pb_msg((1, dirs)))
        elif action in ("getProgress", "pause", "resume", "stop"):
            if action != "getProgress":
                self.br["paused"] = action == "pause"
                self.br["stop"] = action == "stop"
            if self.br["progress"] is None:
                yield self.response(mid, token, "vnd.pmp.item/exception", b"10007")
            else:
                yield self.response(mid, token, "vnd.pmp.item/brprogress", self.br["progress"])
        elif action == "getkey":
            # Wi-Fi pairing (WifiAutoConnectAdapter): the verify code the phone shows (wifi_code) gets a new key
            # for the client; a wrong code an empty one
            key = b""
            if params.get("extra_data", b"").decode("utf-8") == self.s.info("wifi_code"):
                key = os.urandom(16)
                with self.s.lock:
                    self.s.set_info("wifi_key:" + params.get("client_id", b"").decode("utf-8"), base64.b64encode(key).decode())
            yield self.response(mid, token, "vnd.pmp.dir/byte", key)
        elif action == "authorize":
            kept = self.s.info("wifi_key:" + params.get("client_id", b"").decode("utf-8"))
            ok = kept is not None and base64.b64decode(kept) == params.get("secret_key", b"")
            yield self.response(mid, token, "vnd.pmp.item/boolean", b"\x01" if ok else b"\x00")
        elif action == "startSpec":
            yield from self.run_spec(mid, token, params.get("file_name", b"backup.zip").decode("utf-8"), w.pb_parse(params.get("brspec", b"")))
        else:
            yield self.response(mid, token, "vnd.pmp.item/exception", b"3", 404)

    def run_spec(self, mid, token, name, spec):
        kind = (spec.get(1) or [1])[0]
        types = [w.pb_parse(i)[1][0] for i in spec.get(2, [])]
        path = self.s.path(self.BACKUP_DIR + name)
        self.br.update(paused=False, stop=False)
        data = {}
        if kind == 2:
            try:
                with zipfile.ZipFile(path) as z:
                    data = {n: json.loads(z.read(n)) for n in z.namelist() if n.endswith(".json")}
            except (OSError, zipfile.BadZipFile, KeyError):
                yield self.response(mid, token, "vnd.pmp.item/exception", b"10001")
                return
        counts = {t: (len(data.get(self.MODULES[t][0] + ".json", {}).get(self.MODULES[t][1][0], [])) if kind == 2 and self.MODULES[t][1]
                      else self.module_count(t)) for t in types}
        items = [[t, 1, counts[t], 0] for t in types]

        def progress(status, cur):
            self.br["progress"] = self.progress_msg(status, kind, items, cur)
            return self.response(mid, token, "vnd.pmp.item/brprogress", self.br["progress"])
        yield progress(2, 0)
        for i, t in enumerate(types):
            while self.br["paused"] and not self.br["stop"]:
                time.sleep(0.5)
            if self.br["stop"]:
                yield progress(4, i)
                return
            items[i][1] = 2
            items[i][3] = counts[t] // 2
            yield progress(2, i)
            time.sleep(0.3)
            if kind == 2:
                self.restore_module(t, data.get(self.MODULES[t][0] + ".json", {}))
            items[i][1], items[i][3] = 3, counts[t]
            yield progress(2, i)
        if kind == 1:
            self.write_backup(path, types, counts)
        yield progress(5, max(len(types) - 1, 0))

    def dump(self, table):
        if not self.s.columns(table):
            return []
        out = []
        for r in self.s.db.execute('SELECT * FROM "%s"' % table):
            row = {}
            for k, v in zip(self.s.columns(table), r):
                row[k] = {"b64": base64.b64encode(v).decode()} if isinstance(v, bytes) else v
            out.append(row)
        return out

    def write_backup(self, path, types, counts):
        os.makedirs(os.path.dirname(path), exist_ok=True)
        props = w.pb_msg((1, int(time.time() * 1000)), (2, self.s.info("sdk")), *[(t + 2, counts[t]) for t in types])
        with self.s.lock, zipfile.ZipFile(path, "w") as z:
            z.writestr(".properties", w.delimited(props))
            for t in types:
                name, tables = self.MODULES[t]
                z.writestr(name + ".json", json.dumps({tb: self.dump(tb) for tb in tables}))
        log("backup written", path)

    def restore_module(self, t, content):
        def val(v):
            return base64.b64decode(v["b64"]) if isinstance(v, dict) else v
        with self.s.lock:
            ids = {}
            for tb in self.MODULES[t][1]:
                rows = content.get(tb, [])
                if rows:
                    self.s.ensure(tb, list(rows[0].keys()))
                for orig in rows:
                    row = {k: val(v) for k, v in orig.items() if k not in ("_id", "contact_id", "thread_id")}
                    if tb == "data":
                        row["raw_contact_id"] = ids.get(("raw_contacts", row.get("raw_contact_id")))
                    sql = 'INSERT INTO "%s"(%s) VALUES(%s)' % (tb, ", ".join('"%s"' % k for k in row), ", ".join("?" * len(row)))
                    ids[tb, orig.get("_id")] = self.s.db.execute(sql, list(row.values())).lastrowid
