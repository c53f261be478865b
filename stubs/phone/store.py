# Stands in for the Android phone's data: its content providers (one SQLite table per content URI,
# so the program's selections, arguments and sort orders run as they are) and its storage (a folder;
# the phone path /sdcard/x is <data dir>/storage/sdcard/x). Also writes the small seed.
import os, sqlite3, struct, zlib, time, shutil, subprocess, re, threading

DEFAULT_DIR = os.environ.get("PHONE_STUB_DIR") or os.path.join(os.path.expanduser("~"), ".phone-stub")
SDCARD = "/sdcard"

# content URI (without "content://" and trailing "/") -> table. Other URIs get a table on first use.
URI_TABLES = {
    "com.android.contacts/raw_contacts": "raw_contacts",
    "com.android.contacts/data": "data",
    "com.android.contacts/groups": "groups",
    "com.android.contacts/settings": "settings",
    "com.android.contacts/contacts": "contacts",
    "sms": "sms",
    "mms": "mms",
    "call_log/calls": "calls",
    "media/external/images/media": "images",
    "media/external/images/thumbnails": "image_thumbnails",
    "media/external/video/media": "video",
    "media/external/video/thumbnails": "video_thumbnails",
    "media/external/audio/media": "audio",
    "media/internal/audio/media": "audio_internal",
}

SCHEMA = """
CREATE TABLE raw_contacts(_id INTEGER PRIMARY KEY, contact_id INTEGER, display_name TEXT, times_contacted INTEGER DEFAULT 0,
  starred INTEGER DEFAULT 0, account_name TEXT, account_type TEXT, custom_ringtone TEXT, deleted INTEGER DEFAULT 0, version INTEGER DEFAULT 1);
CREATE TABLE contacts(_id INTEGER PRIMARY KEY, display_name TEXT, custom_ringtone TEXT, starred INTEGER DEFAULT 0, photo_id INTEGER);
CREATE TABLE data(_id INTEGER PRIMARY KEY, raw_contact_id INTEGER, contact_id INTEGER, mimetype TEXT, is_primary INTEGER DEFAULT 0,
  is_super_primary INTEGER DEFAULT 0, data1 TEXT, data2 TEXT, data3 TEXT, data4 TEXT, data5 TEXT, data6 TEXT, data7 TEXT,
  data8 TEXT, data9 TEXT, data10 TEXT, data11 TEXT, data12 TEXT, data13 TEXT, data14 TEXT, data15 BLOB);
CREATE TABLE groups(_id INTEGER PRIMARY KEY, title TEXT, system_id TEXT, deleted INTEGER DEFAULT 0, should_sync INTEGER DEFAULT 1,
  account_name TEXT, account_type TEXT, group_visible INTEGER DEFAULT 1, notes TEXT);
CREATE TABLE settings(_id INTEGER PRIMARY KEY, account_name TEXT, account_type TEXT, should_sync INTEGER DEFAULT 1);
CREATE TABLE sms(_id INTEGER PRIMARY KEY, thread_id INTEGER, address TEXT, person TEXT, date INTEGER, read INTEGER DEFAULT 0,
  status INTEGER DEFAULT -1, type INTEGER DEFAULT 1, subject TEXT, body TEXT, seen INTEGER DEFAULT 0, protocol INTEGER DEFAULT 0);
CREATE TABLE mms(_id INTEGER PRIMARY KEY, thread_id INTEGER, date INTEGER, read INTEGER DEFAULT 0, sub TEXT, address TEXT,
  msg_box INTEGER DEFAULT 1, person TEXT, body TEXT, part_count INTEGER DEFAULT 1);
CREATE TABLE calls(_id INTEGER PRIMARY KEY, name TEXT, numberlabel TEXT, numbertype INTEGER, date INTEGER, duration INTEGER,
  new INTEGER DEFAULT 0, number TEXT, type INTEGER);
CREATE TABLE images(_id INTEGER PRIMARY KEY, _display_name TEXT, mime_type TEXT, _size INTEGER, title TEXT, datetaken INTEGER,
  description TEXT, _data TEXT, latitude TEXT, longitude TEXT, orientation INTEGER DEFAULT 0, date_added INTEGER, date_modified INTEGER,
  bucket_display_name TEXT);
CREATE TABLE image_thumbnails(_id INTEGER PRIMARY KEY, _data TEXT, image_id INTEGER, kind INTEGER, height INTEGER, width INTEGER);
CREATE TABLE video(_id INTEGER PRIMARY KEY, _display_name TEXT, mime_type TEXT, _size INTEGER, title TEXT, datetaken INTEGER,
  description TEXT, duration INTEGER, _data TEXT, date_added INTEGER, date_modified INTEGER, resolution TEXT, tags TEXT, category TEXT);
CREATE TABLE video_thumbnails(_id INTEGER PRIMARY KEY, _data TEXT, video_id INTEGER, kind INTEGER);
CREATE TABLE audio(_id INTEGER PRIMARY KEY, title TEXT, _display_name TEXT, _data TEXT, _size INTEGER, mime_type TEXT, artist TEXT,
  album TEXT, duration INTEGER, is_ringtone INTEGER DEFAULT 0, is_music INTEGER DEFAULT 1, date_added INTEGER);
CREATE TABLE audio_internal(_id INTEGER PRIMARY KEY, title TEXT, _display_name TEXT, _data TEXT, _size INTEGER, mime_type TEXT,
  is_ringtone INTEGER DEFAULT 1, is_music INTEGER DEFAULT 0);
CREATE TABLE apps(_id INTEGER PRIMARY KEY, package TEXT UNIQUE, name TEXT, version_name TEXT, version_code TEXT, is_sys INTEGER,
  data_dir TEXT, permissions TEXT, size INTEGER, source_path TEXT, icon BLOB);
CREATE TABLE music_lists(_id INTEGER PRIMARY KEY, type INTEGER, name TEXT, songids TEXT);
CREATE TABLE phone(key TEXT PRIMARY KEY, value TEXT);
CREATE TRIGGER raw_contact_ins AFTER INSERT ON raw_contacts WHEN new.contact_id IS NULL BEGIN
  INSERT INTO contacts(_id, display_name) VALUES(new._id, new.display_name);
  UPDATE raw_contacts SET contact_id = new._id WHERE _id = new._id; END;
CREATE TRIGGER raw_contact_del AFTER DELETE ON raw_contacts BEGIN
  DELETE FROM data WHERE raw_contact_id = old._id; DELETE FROM contacts WHERE _id = old.contact_id; END;
CREATE TRIGGER data_ins AFTER INSERT ON data WHEN new.contact_id IS NULL BEGIN
  UPDATE data SET contact_id = (SELECT contact_id FROM raw_contacts WHERE _id = new.raw_contact_id) WHERE _id = new._id; END;
CREATE TRIGGER sms_ins AFTER INSERT ON sms WHEN new.thread_id IS NULL BEGIN
  UPDATE sms SET thread_id = COALESCE((SELECT thread_id FROM sms WHERE address = new.address AND thread_id IS NOT NULL LIMIT 1),
    (SELECT IFNULL(MAX(thread_id), 0) + 1 FROM sms)) WHERE _id = new._id;
  UPDATE sms SET date = CAST(strftime('%s','now') AS INTEGER) * 1000 WHERE _id = new._id AND date IS NULL; END;
"""

PHONE_INFO = {"model": "StubPhone S1", "brand": "StubBrand", "os_version": "2.2", "sdk": "8", "imei": "356938035643809",
              "serial": "STUB0001", "sd_size": str(8 << 30), "rom_size": str(2 << 30), "rom_free": str(1 << 30),
              "battery": "80", "screen_w": "320.0", "screen_h": "480.0", "apk_ver_code": "100", "wallpaper": "",
              "ftp": "off", "install_location": "0", "wifi_code": "1234"}


def png(w, h, rgb):
    """A plain one-colour PNG (what the phone's icons and thumbnails look like here)."""
    raw = b"".join(b"\x00" + bytes(rgb) * w for _ in range(h))
    def chunk(t, d):
        return struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d) & 0xffffffff)
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))


def host_path(data_dir, phone_path):
    """Phone path -> file in the storage folder."""
    p = phone_path.replace("\\", "/").strip().strip('"')
    if p.startswith("/mnt/sdcard"):
        p = p[4:]
    return os.path.join(data_dir, "storage", p.lstrip("/"))


def uri_table(uri):
    """content URI -> (table, id or None)."""
    u = (uri or "").strip()
    if u.startswith("content://"):
        u = u[len("content://"):]
    u = u.rstrip("/")
    rid = None
    if u not in URI_TABLES:
        head, _, last = u.rpartition("/")
        if last.isdigit() and head:
            u, rid = head, last
    t = URI_TABLES.get(u) or "p_" + re.sub(r"[^A-Za-z0-9]", "_", u)
    return t, rid


class Store:
    def __init__(self, data_dir):
        self.dir = data_dir
        self.lock = threading.RLock()
        self.db = sqlite3.connect(os.path.join(data_dir, "phone.db"), check_same_thread=False, timeout=10)
        self.db.isolation_level = None

    def info(self, key):
        r = self.db.execute("SELECT value FROM phone WHERE key=?", (key,)).fetchone()
        return r[0] if r else PHONE_INFO.get(key)

    def set_info(self, key, value):
        self.db.execute("INSERT OR REPLACE INTO phone(key, value) VALUES(?,?)", (key, value))

    def columns(self, table):
        return [r[1] for r in self.db.execute('PRAGMA table_info("%s")' % table)]

    def ensure(self, table, cols):
        """Creates a table for an unknown URI and adds columns the phone's provider lacks (they read as null)."""
        have = self.columns(table)
        if not have:
            self.db.execute('CREATE TABLE "%s"(_id INTEGER PRIMARY KEY)' % table)
            have = ["_id"]
        for c in cols or []:
            if c and c not in have and re.match(r"^[A-Za-z_][A-Za-z0-9_]*$", c):
                self.db.execute('ALTER TABLE "%s" ADD COLUMN "%s" TEXT' % (table, c))
                have.append(c)

    def count(self, sql, args=()):
        r = self.db.execute(sql, args).fetchone()
        return r[0] or 0

    def path(self, phone_path):
        return host_path(self.dir, phone_path)


def apk_badging(path):
    """package, versionCode, versionName read with this machine's aapt (Debian), or None."""
    try:
        out = subprocess.run(["/usr/bin/aapt", "dump", "badging", path], capture_output=True, text=True, timeout=20).stdout
        m = re.search(r"package: name='([^']*)' versionCode='([^']*)' versionName='([^']*)'", out)
        if m:
            label = re.search(r"application-label:'([^']*)'", out)
            return m.group(1), m.group(2), m.group(3), label.group(1) if label else m.group(1)
    except Exception:
        pass
    return None


def add_app(store, apk_file, phone_source=None, to_sd=False):
    """Installs an APK: a row in the apps table, the file kept under /data/app."""
    b = apk_badging(apk_file)
    base = os.path.splitext(os.path.basename(apk_file))[0]
    if b:
        pkg, code, name, label = b
    elif base == "AndroidDaemon":
        pkg, code, name, label = "com.wd.AndroidDaemon", PHONE_INFO["apk_ver_code"], "1.0", "AndroidDaemon"
    else:
        pkg, code, name, label = "com.stub." + re.sub(r"[^A-Za-z0-9]", "", base).lower(), "1", "1.0", base
    src = phone_source or ("/sdcard/.android_secure/%s-1.apk" % pkg if to_sd else "/data/app/%s-1.apk" % pkg)
    dest = store.path(src)
    os.makedirs(os.path.dirname(dest), exist_ok=True)
    if os.path.abspath(dest) != os.path.abspath(apk_file):
        shutil.copyfile(apk_file, dest)
    size = os.path.getsize(dest)
    with store.lock:
        store.db.execute("INSERT OR REPLACE INTO apps(package, name, version_name, version_code, is_sys, data_dir, permissions, size,"
                         " source_path, icon) VALUES(?,?,?,?,0,?,?,?,?,?)",
                         (pkg, label, name, code, "/data/data/" + pkg, "android.permission.INTERNET", size, src, png(16, 16, (60, 140, 220))))
    return pkg


def remove_app(store, pkg):
    with store.lock:
        r = store.db.execute("SELECT source_path FROM apps WHERE package=?", (pkg,)).fetchone()
        if not r:
            return False
        store.db.execute("DELETE FROM apps WHERE package=?", (pkg,))
    try:
        os.remove(store.path(r[0]))
    except OSError:
        pass
    return True


MEDIA = {".png": ("images", "image/png"), ".jpg": ("images", "image/jpeg"), ".jpeg": ("images", "image/jpeg"),
         ".mp3": ("audio", "audio/mpeg"), ".wav": ("audio", "audio/x-wav"), ".mp4": ("video", "video/mp4"), ".3gp": ("video", "video/3gpp")}


def scan_media(store, phone_path):
    """Media scanner: files under the path that the media tables lack are added to them."""
    root = store.path(phone_path)
    files = [root] if os.path.isfile(root) else [os.path.join(d, f) for d, _, fs in os.walk(root) for f in fs]
    added = 0
    storage = os.path.join(store.dir, "storage")
    for f in files:
        kind = MEDIA.get(os.path.splitext(f)[1].lower())
        if not kind:
            continue
        table, mime = kind
        ppath = "/" + os.path.relpath(f, storage).replace(os.sep, "/")
        with store.lock:
            if store.count('SELECT COUNT(*) FROM "%s" WHERE _data=?' % table, (ppath,)):
                continue
            name = os.path.basename(f)
            now = int(time.time())
            store.db.execute('INSERT INTO "%s"(_display_name, title, _data, _size, mime_type, date_added) VALUES(?,?,?,?,?,?)' % table,
                             (name, os.path.splitext(name)[0], ppath, os.path.getsize(f), mime, now))
        added += 1
    return added


def seed(data_dir):
    """Writes a fresh phone: a few contacts, SMS, MMS, calls, apps, photos, videos, music, e-books and files."""
    if os.path.exists(data_dir):
        shutil.rmtree(data_dir)
    os.makedirs(data_dir)
    st = Store(data_dir)
    db = st.db
    db.executescript(SCHEMA)
    for k, v in PHONE_INFO.items():
        st.set_info(k, v)
    now = int(time.time())
    ms = now * 1000
    db.execute("INSERT INTO settings(account_name, account_type, should_sync) VALUES('Phone', 'com.android.localphone', 1)")
    db.execute("INSERT INTO groups(title, system_id, account_name, account_type) VALUES('Friends', NULL, 'Phone', 'com.android.localphone')")
    db.execute("INSERT INTO groups(title, system_id, account_name, account_type) VALUES('Family', NULL, 'Phone', 'com.android.localphone')")
    people = [("Alice Chen", "13800138001", "alice@example.com", 1), ("Bob Li", "13800138002", None, 2), ("Carol Wang", "13800138003", "carol@example.com", None)]
    for i, (name, phone, mail, group) in enumerate(people, 1):
        db.execute("INSERT INTO raw_contacts(display_name, account_name, account_type, starred) VALUES(?, 'Phone', 'com.android.localphone', ?)", (name, 1 if i == 1 else 0))
        first, last = name.split()
        db.execute("INSERT INTO data(raw_contact_id, mimetype, data1, data2, data3) VALUES(?, 'vnd.android.cursor.item/name', ?, ?, ?)", (i, name, first, last))
        db.execute("INSERT INTO data(raw_contact_id, mimetype, is_primary, data1, data2) VALUES(?, 'vnd.android.cursor.item/phone_v2', 1, ?, '2')", (i, phone))
        if mail:
            db.execute("INSERT INTO data(raw_contact_id, mimetype, data1, data2) VALUES(?, 'vnd.android.cursor.item/email_v2', ?, '1')", (i, mail))
        if group:
            db.execute("INSERT INTO data(raw_contact_id, mimetype, data1) VALUES(?, 'vnd.android.cursor.item/group_membership', ?)", (i, str(group)))
    db.execute("INSERT INTO data(raw_contact_id, mimetype, data15) VALUES(1, 'vnd.android.cursor.item/photo', ?)", (png(48, 48, (230, 120, 80)),))
    sms = [("13800138001", "Hi, are we still on for lunch?", ms - 86400000, 1, 1), ("13800138001", "Yes, 12:30.", ms - 86000000, 1, 2),
           ("13800138002", "Call me when you land.", ms - 3600000, 0, 1), ("10086", "Your balance is 42.00.", ms - 600000, 0, 1)]
    for addr, body, date, read, typ in sms:
        db.execute("INSERT INTO sms(address, body, date, read, type, seen) VALUES(?,?,?,?,?,1)", (addr, body, date, read, typ))
    db.execute("INSERT INTO sms(address, body, date, read, type) VALUES('13800138003', 'Draft: see you', ?, 1, 3)", (ms - 1000,))
    db.execute("INSERT INTO mms(thread_id, date, read, sub, address, msg_box, body) VALUES(1, ?, 1, 'Photo', '13800138001', 1, 'Look at this')", (now - 7200,))
    for name, num, date, dur, typ in [("Alice Chen", "13800138001", ms - 7200000, 65, 1), ("Bob Li", "13800138002", ms - 5400000, 0, 3),
                                      (None, "10086", ms - 1800000, 120, 2)]:
        db.execute("INSERT INTO calls(name, number, date, duration, type, numbertype, new) VALUES(?,?,?,?,?,2,?)", (name, num, date, dur, typ, 1 if typ == 3 else 0))
    apps = [("com.android.settings", "Settings", "2.2", "8", 1, "/system/app/Settings.apk", (120, 120, 120)),
            ("com.android.browser", "Browser", "2.2", "8", 1, "/system/app/Browser.apk", (40, 90, 200)),
            ("com.example.notes", "Notes", "1.4.2", "17", 0, "/data/app/com.example.notes-1.apk", (250, 200, 40)),
            ("com.wd.AndroidDaemon", "AndroidDaemon", "1.0", PHONE_INFO["apk_ver_code"], 0, "/data/app/com.wd.AndroidDaemon-1.apk", (20, 160, 90))]
    for pkg, name, vn, vc, sys_, src, col in apps:
        f = st.path(src)
        os.makedirs(os.path.dirname(f), exist_ok=True)
        with open(f, "wb") as fh:
            fh.write(b"PK\x05\x06" + b"\x00" * 18)
        db.execute("INSERT INTO apps(package, name, version_name, version_code, is_sys, data_dir, permissions, size, source_path, icon)"
                   " VALUES(?,?,?,?,?,?,?,?,?,?)", (pkg, name, vn, vc, sys_, "/data/data/" + pkg, "android.permission.INTERNET",
                                                   os.path.getsize(f), src, png(16, 16, col)))
    files = {"/sdcard/DCIM/Camera/IMG_0001.png": png(64, 48, (200, 60, 60)), "/sdcard/DCIM/Camera/IMG_0002.png": png(64, 48, (60, 200, 60)),
             "/sdcard/Pictures/sunset.png": png(48, 64, (240, 150, 40)),
             "/sdcard/Movies/clip1.mp4": b"\x00\x00\x00\x18ftypmp42" + b"\x00" * 2000, "/sdcard/Movies/clip2.3gp": b"\x00\x00\x00\x14ftyp3gp4" + b"\x00" * 1500,
             "/sdcard/Music/Song One.mp3": b"ID3\x03\x00\x00\x00\x00\x00\x00" + b"\xff\xfb\x90\x00" * 1000,
             "/sdcard/Music/Song Two.mp3": b"ID3\x03\x00\x00\x00\x00\x00\x00" + b"\xff\xfb\x90\x00" * 800,
             "/sdcard/Ringtones/Ring.mp3": b"ID3\x03\x00\x00\x00\x00\x00\x00" + b"\xff\xfb\x90\x00" * 200,
             "/sdcard/book/Journey.txt": "Chapter 1\nIt was a quiet morning.\n".encode() * 20, "/sdcard/book/Poems.epub": b"PK\x03\x04epub" + b"\x00" * 300,
             "/sdcard/Download/readme.txt": b"Files on the stand-in phone.\n", "/sdcard/Documents/notes.txt": b"shopping: milk, bread\n"}
    for p, data in files.items():
        f = st.path(p)
        os.makedirs(os.path.dirname(f), exist_ok=True)
        with open(f, "wb") as fh:
            fh.write(data)
    scan_media(st, "/sdcard")
    meta = {"Song One": ("Stub Band", "First Album", 215000), "Song Two": ("Stub Band", "First Album", 187000), "Ring": ("Phone", "Tones", 12000)}
    for title, (artist, album, dur) in meta.items():
        db.execute("UPDATE audio SET artist=?, album=?, duration=?, is_ringtone=?, is_music=? WHERE title=?",
                   (artist, album, dur, 1 if title == "Ring" else 0, 0 if title == "Ring" else 1, title))
    db.execute("UPDATE images SET datetaken = date_added * 1000, date_modified = date_added, description = ''")
    db.execute("UPDATE video SET duration = 12000, resolution = '320x240', datetaken = date_added * 1000, date_modified = date_added")
    db.execute("INSERT INTO audio_internal(title, _display_name, _data, _size, mime_type) VALUES('Beep', 'Beep.ogg', '/system/media/audio/ringtones/Beep.ogg', 4000, 'application/ogg')")
    db.execute("INSERT INTO music_lists(type, name, songids) VALUES(0, 'Favorites', '1'), (1, 'Playlist 1', '1,2')")
    db.close()
