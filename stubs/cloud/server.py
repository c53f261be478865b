#!/usr/bin/env python3
# Stand-in for the program's cloud and web servers (update check, log upload, cloud account API,
# video address API and video sites, app market, e-book store, music search, popup notices,
# portal, Weibo and account sign-in, driver table and driver). It is an HTTP proxy target: the program's proxy setting
# points at it, it receives absolute-URI requests (GET http://host/path) and answers by host and
# path from the small seed in seed/. Nothing is ever sent to the hosts named in the code.
# Python 3 standard library only (and openssl, for the HTTPS certificate and the driver table's cipher).
import base64
import hashlib
import html
import io
import json
import os
import re
import secrets
import ssl
import subprocess
import sys
import threading
import time
import urllib.parse
import xml.etree.ElementTree as ET
import zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
SEED = os.path.join(HERE, "seed")
DATA = os.environ.get("CLOUD_STUB_DATA", "/tmp/cloud-stub-data")
PORT = int(os.environ.get("CLOUD_STUB_PORT", "18080"))
# The HTTPS certificate stays in one place across runs, so a client trusts it once.
CERTS = os.environ.get("CLOUD_STUB_CERTS", os.path.join(os.path.expanduser("~"), ".cloud-stub"))
LOCK = threading.Lock()


def seed_json(name):
    with open(os.path.join(SEED, name), encoding="utf-8") as f:
        return json.load(f)


def seed_bytes(*parts):
    with open(os.path.join(SEED, *parts), "rb") as f:
        return f.read()


class Reply:
    def __init__(self, body=b"", status=200, ctype="text/html; charset=utf-8", headers=None, ranges=False):
        self.body = body.encode("utf-8") if isinstance(body, str) else body
        self.status, self.ctype, self.headers, self.ranges = status, ctype, headers or {}, ranges


def js(obj, **kw):
    return Reply(json.dumps(obj, ensure_ascii=False), ctype="application/json; charset=utf-8", **kw)


def xml(text):
    return Reply(text, ctype="text/xml; charset=utf-8")


def page(title, body, charset="utf-8", **kw):
    text = ("<html><head><meta charset=\"%s\"><title>%s</title></head><body>%s</body></html>"
            % (charset, html.escape(title), body))
    return Reply(text.encode(charset), ctype="text/html; charset=" + charset, **kw)


def not_found(url):
    return Reply("no stand-in answer for " + url + "\n", 404, "text/plain; charset=utf-8")


# ---------------------------------------------------------------- state (users, keys, uploads)
class State:
    """Users registered here (on top of the seed users), sign-in keys and captchas, kept in DATA."""

    def __init__(self):
        os.makedirs(os.path.join(DATA, "uploads"), exist_ok=True)
        self.path = os.path.join(DATA, "state.json")
        users = seed_json("users.json")
        self.captcha_answer = users["captcha"]
        if os.path.exists(self.path):
            with open(self.path, encoding="utf-8") as f:
                self.s = json.load(f)
        else:
            self.s = {"cloud": {u["login"]: {"password": u["password"], "verified": True, "key": None}
                                for u in users["cloud"]},
                      "account": {u["email"]: u for u in users["account"]},
                      "weibo": {u["username"]: u for u in users["weibo"]},
                      "keys": {}, "captchas": {}, "cookies": {}}
            self.save()

    def save(self):
        with open(self.path, "w", encoding="utf-8") as f:
            json.dump(self.s, f, ensure_ascii=False, indent=1)

    def note(self, text):
        # What a real service would mail to the user (verification keys): written to DATA/mail.log.
        with open(os.path.join(DATA, "mail.log"), "a", encoding="utf-8") as f:
            f.write(time.strftime("%Y-%m-%d %H:%M:%S ") + text + "\n")
        print("[mail] " + text, flush=True)

    def store_upload(self, kind, body):
        name = "%s-%d-%s.bin" % (kind, int(time.time() * 1000), secrets.token_hex(3))
        with open(os.path.join(DATA, "uploads", name), "wb") as f:
            f.write(body)
        return name


STATE = None


# ---------------------------------------------------------------- cloud API (api=... form posts)
def parse_param(text):
    """The param field is JSON from Newtonsoft, or a loose literal such as {login:'u',password:'p'}."""
    text = (text or "").strip()
    try:
        v = json.loads(text)
        if isinstance(v, dict):
            return v
    except ValueError:
        pass
    out = {}
    for m in re.finditer(r"(\w+)\s*:\s*(?:'([^']*)'|\"([^\"]*)\"|([^,}]*))", text):
        val = m.group(2) if m.group(2) is not None else m.group(3) if m.group(3) is not None else m.group(4).strip()
        out[m.group(1)] = val
    return out


def envelope(code, data=None, msg=""):
    return js({"code": code, "msg": msg, "data": data})


def cloud_api(form):
    api = form.get("api", "")
    p = parse_param(form.get("param", ""))
    with LOCK:
        if api.startswith("auth."):
            return auth_api(api[5:], p, form.get("key", ""))
        if api.startswith("video."):
            return video_api(p)
        if api.startswith("market."):
            return market_api(p)
        if api.startswith("ebook."):
            return ebook_api(p)
    # sns.* and anything else: the social-network service is not stood in for.
    return envelope(9000 if api.startswith("sns.") else 1000, None, "not served by the stand-in")


def auth_api(op, p, key):
    s = STATE.s
    users = s["cloud"]
    login = p.get("login", "")
    if op == "GetCaptcha":
        h = secrets.token_hex(8)
        s["captchas"][h] = STATE.captcha_answer
        STATE.save()
        # Relative to the API folder: the client (WebImageDownload.GetPath) puts it after ".../auth".
        return envelope(1, {"hash": h, "url": "./captcha/%s.png" % h})
    if op == "Register":
        if not login or not p.get("password"):
            return envelope(3006)
        if "hash" in p and s["captchas"].pop(p.get("hash"), None) != p.get("captcha"):
            STATE.save()
            return envelope(3010)
        if login in users:
            return envelope(3000)
        vkey = "%06d" % secrets.randbelow(10 ** 6)
        users[login] = {"password": p["password"], "verified": False, "vkey": vkey, "key": None}
        STATE.save()
        STATE.note("verification key for %s: %s" % (login, vkey))
        return envelope(1)
    if op == "RequestRegistrationKey":
        u = users.get(login)
        if u is None:
            return envelope(3002)
        if u.get("verified"):
            return envelope(3004)
        u["vkey"] = "%06d" % secrets.randbelow(10 ** 6)
        STATE.save()
        STATE.note("verification key for %s: %s" % (login, u["vkey"]))
        return envelope(1)
    if op == "VerifyAccount":
        u = users.get(login)
        if u is None:
            return envelope(3002)
        if u.get("verified"):
            return envelope(3004)
        if p.get("key") != u.get("vkey"):
            return envelope(3003)
        u["verified"] = True
        STATE.save()
        return envelope(1)
    if op == "Login":
        u = users.get(login)
        if u is None:
            return envelope(3005)
        if p.get("hash") and s["captchas"].pop(p["hash"], None) != p.get("captcha"):
            STATE.save()
            return envelope(3010)
        if u["password"] != p.get("password"):
            return envelope(2100)
        if not u.get("verified"):
            return envelope(2101)
        k = secrets.token_hex(16)
        s["keys"][k] = login
        STATE.save()
        return envelope(2001, {"key": k})
    # Every other auth call needs the key a login gave.
    who = s["keys"].get(key)
    if who is None:
        return envelope(2000)
    if op == "VerifyKey":
        return envelope(1)
    if op == "Logout":
        s["keys"].pop(key, None)
        STATE.save()
        return envelope(1)
    if op == "ChangePassword":
        new = p.get("newpassword") or p.get("newPassword") or p.get("password")
        old = p.get("oldpassword") or p.get("oldPassword")
        if old is not None and old != users[who]["password"]:
            return envelope(2100)
        if new:
            users[who]["password"] = new
            STATE.save()
        return envelope(1)
    return envelope(1)


def page_title(content):
    m = re.search(r"<title>(.*)</title>", content, re.I)
    return m.group(1) if m else None


def video_api(p):
    """Next command for a page: 4000 file addresses found in it, 4001 pages it redirects to,
    4002 a play page it embeds, 4003 frames it skips to."""
    url, content = p.get("url", ""), p.get("content", "") or ""
    if url == "VideoInfoList":
        STATE.store_upload("videoinfo", json.dumps(p, ensure_ascii=False).encode("utf-8"))
        return envelope(1)
    text = content.replace("\\u003a", ":").replace("\\u002e", ".").replace("\\u002d", "-").replace("\\/", "/")
    title = page_title(content)
    files = re.findall(r"https?://[^\s\"'<>\]]+?\.(?:flv|mp4|f4v|hlv)(?:\?[^\s\"'<>\]]*)?(?=[\s\"'<>\]]|$)", text)
    seen = []
    for f in files:
        if f not in seen:
            seen.append(f)
    if seen:
        cmd = {"code": 4000, "title": title, "url": seen}
    else:
        redirect = (re.findall(r"<meta[^>]+http-equiv=\"?refresh\"?[^>]+url=([^\"'>\s]+)", text, re.I)
                    + re.findall(r"location(?:\.href)?\s*=\s*[\"']([^\"']+)[\"']", text)
                    + re.findall(r"来自：<a href=\"([^\"]+)\"", text))
        play = re.findall(r"<(?:embed|iframe)[^>]+src=\"([^\"]+)\"", text, re.I)
        skip = re.findall(r"<frame[^>]+src=\"([^\"]+)\"", text, re.I)
        if redirect:
            cmd = {"code": 4001, "title": title, "url": [urllib.parse.urljoin(url, u) for u in redirect]}
        elif play:
            cmd = {"code": 4002, "title": title, "url": [urllib.parse.urljoin(url, play[0]), url, "0"]}
        elif skip:
            cmd = {"code": 4003, "title": title, "url": [urllib.parse.urljoin(url, u) for u in skip]}
        else:
            return envelope(0, None, "no video address in the page")
    return envelope(1, {"commands": [cmd]})


def app_item(a):
    return dict(a, iconUrl="http://client.appmarket.example/market/icon/%s.png" % a["id"],
                downloadUrl="http://client.appmarket.example/market/download/%s.apk" % a["id"])


def paged(items, p):
    page_no = max(int(p.get("page") or 1), 1)
    size = max(int(p.get("pagesize") or 20), 1)
    return items[(page_no - 1) * size: page_no * size], page_no, size


def market_api(p):
    m = seed_json("market.json")
    kind = p.get("type", "categories")
    apps = [app_item(a) for a in m["apps"]]
    if kind == "categories":
        return envelope(1, {"categories": [dict(c, count=sum(a["category"] == c["id"] for a in apps))
                                           for c in m["categories"]]})
    if kind in ("list", "search"):
        if kind == "list":
            sel = [a for a in apps if a["category"] == p.get("category")]
        else:
            k = (p.get("keyword") or "").lower()
            sel = [a for a in apps if k and (k in a["name"].lower() or k in a["package"].lower())]
        part, page_no, size = paged(sel, p)
        return envelope(1, {"apps": part, "total": len(sel), "page": page_no, "pagesize": size})
    if kind == "detail":
        for a in apps:
            if a["id"] == str(p.get("id")) or a["package"] == p.get("package"):
                return envelope(1, a)
        return envelope(0, None, "no such app")
    if kind == "recommend":
        rec = [a for a in apps if a["id"] in m["recommend"]]
        cats = [{"category": c["name"], "appItems": [a for a in rec if a["category"] == c["id"]]}
                for c in m["categories"]]
        return envelope(1, {"phoneVersion": p.get("phoneVersion", ""), "status": "ok", "apps": cats})
    return envelope(110)


def ebook_api(p):
    b = seed_json("books.json")
    provider, kind = p.get("provider", "sina"), p.get("type")
    if kind == "categories":
        return envelope(1, {"categories": b["categories"], "provider": provider})

    def snda(book):
        return {"author": book["author"], "cover": "http://phone.appmarket.example/ebook/cover/%s.png" % book["id"],
                "id": book["id"], "name": book["name"], "status": book["status"]}

    if kind in ("listcategory", "search", "ranklist", "recommend"):
        books = b["books"]
        if kind == "listcategory":
            books = [x for x in books if x["cate_id"] == p.get("category")]
        elif kind == "search":
            k = (p.get("keyword") or "").lower()
            books = [x for x in books if k and (k in x["name"].lower() or k in x["author"].lower())]
        part, page_no, size = paged(books, p)
        return envelope(1, {"books": [snda(x) for x in part], "bookPerPage": size, "currPage": page_no,
                            "totalBooks": len(books), "totalPages": (len(books) + size - 1) // size})
    if kind == "book":
        for x in b["books"]:
            if x["id"] == str(p.get("bookid")):
                return envelope(1, dict(snda(x), intro=x["intro"]))
        return envelope(0, None, "no such book")
    return envelope(110)


# ---------------------------------------------------------------- e-book store (Sina XML feed)
def sina_books(q):
    b = seed_json("books.json")
    ch = q.get("ch", "")

    def bid():
        return q.get("bid", "")

    def book_xml(x, tag="book", title_tag="name"):
        return ("<%s><book_id>%s</book_id><%s>%s</%s><author>%s</author><intro>%s</intro><status>%s</status>"
                "<updatetime>%s</updatetime><book_cover_thumb>http://data.3g.sina.com.cn/cover/%s.png</book_cover_thumb></%s>"
                % (tag, x["id"], title_tag, html.escape(x["name"]), title_tag, html.escape(x["author"]),
                   html.escape(x["intro"]), x["status"], x["updatetime"], x["id"], tag))

    def listing(books, page_key="page", size_key="page_size", tag="book", list_tag="books", title_tag="name", extra=""):
        page_no = max(int(q.get(page_key) or 1), 1)
        size = max(int(q.get(size_key) or 15), 1)
        part = books[(page_no - 1) * size: page_no * size]
        return xml("<?xml version=\"1.0\" encoding=\"utf-8\"?><root>%s<book_total>%d</book_total>"
                   "<page_current>%d</page_current><page_size>%d</page_size><page_total>%d</page_total><%s>%s</%s></root>"
                   % (extra, len(books), page_no, size, (len(books) + size - 1) // size, list_tag,
                      "".join(book_xml(x, tag, title_tag) for x in part), list_tag))

    if ch == "book_intro":
        for x in b["books"]:
            if x["id"] == bid():
                return xml("<?xml version=\"1.0\" encoding=\"utf-8\"?><root><book_intro>%s</book_intro><cate_id>%s</cate_id></root>"
                           % (html.escape(x["intro"]), x["cate_id"]))
        return xml("<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>")
    if ch == "book_category":
        return listing([x for x in b["books"] if x["cate_id"] == q.get("cid")], extra="<title>category</title>")
    if ch == "book_search":
        k = (q.get("q") or "").lower()
        found = [x for x in b["books"] if k and (k in x["name"].lower() or k in x["author"].lower())]
        return listing(found, size_key="num", tag="result", list_tag="results", title_tag="title")
    if ch == "book_top":
        return listing(b["books"])
    if ch == "book_recommend":
        return xml("<?xml version=\"1.0\" encoding=\"utf-8\"?><root><title>recommend</title><books>%s</books></root>"
                   % "".join(book_xml(x) for x in b["books"]))
    if ch == "book_download":
        if any(x["id"] == bid() for x in b["books"]):
            return Reply(seed_bytes("files", "book.txt"), ctype="text/plain; charset=utf-8",
                         headers={"Content-Disposition": "attachment; filename=%s.txt" % bid()}, ranges=True)
    return None


# ---------------------------------------------------------------- music (soso and google pages)
def songs():
    return seed_json("music.json")


def find_songs(word):
    w = word.lower()
    return [s for s in songs()["songs"] if w and (w in s["title"].lower() or w in s["artist"].lower()
                                                  or w in s["album"].lower())]


def chart(name):
    m = songs()
    by_id = {s["id"]: s for s in m["songs"]}
    return [by_id[i] for i in m["charts"].get(name, []) if i in by_id]


def soso_search(q):
    word = q.get("w", "")
    rows = "".join(
        "<tr class=\"row\"><td class=\"data\">%s|SIhttp://stream10.music.soso.com/seed/%s.mp3;http://stream11.music.soso.com/seed/%s.mp3;</td>"
        "<td class=\"song\"><a href=\"#\" class=\"s_name\">%s</a></td><td class=\"singer\"><a href=\"#\" title=\"%s\">%s</a></td>"
        "<td class=\"album\"><a href=\"#\" title=\"%s\">%s</a></td><td class=\"format\">mp3</td><td class=\"size\">%s</td></tr>\n"
        % (s["id"], s["id"], s["id"], html.escape(s["title"]), html.escape(s["artist"]), html.escape(s["artist"]),
           html.escape(s["album"]), html.escape(s["album"]), s["size"]) for s in find_songs(word))
    body = "<table class=\"song_box\"><thead><tr><th>song</th></tr></thead>\n%s</table>" % rows
    return page("soso music", body, charset="gbk")


def soso_rank(name):
    items = "".join(
        "<li class=\"item\"><span class=\"data\">@@http://stream.music.soso.com/12/seed/%s.wma</span>"
        "<span class=\"song\" title=\"%s\">%s</span><span class=\"singer\" title=\"%s\">%s</span></li>\n"
        % (s["id"], html.escape(s["title"]), html.escape(s["title"]), html.escape(s["artist"]), html.escape(s["artist"]))
        for s in chart(name))
    if not items:
        return None
    return page("soso chart", "<ol class=\"song_box\">\n%s</ol>" % items, charset="gbk")


def google_rows(found):
    rows = "".join(
        "<tr id=\"row%d\"><td><input type=\"checkbox\" value=\"%s\" onclick=\"select()\"></td><td>%s</td><td>%s</td>"
        "<td>《%s》</td></tr>\n" % (i, s["id"], html.escape(s["title"]), html.escape(s["artist"]), html.escape(s["album"]))
        for i, s in enumerate(found))
    return page("google music", "<div class=\"results\"><table>\n%s</table></div>" % rows)


def google_download_page(sid):
    for s in songs()["songs"]:
        if s["id"] == sid:
            return page(s["title"],
                        "<div class=\"thumbnail-div\"><img src=\"http://music.googleusercontent.cn/base_media?q=seed%s.jpg\"></div>"
                        "<table><tr class=\"meta-data-tr\"><td class=\"td-song-name\">%s</td><td class=\"td-singer\">%s</td>"
                        "<td class=\"td-size\">%s</td><td class=\"td-format\">mp3</td></tr></table>"
                        "<div class=\"download\"><a href=\"/music/top100/url?q=http://file.music.google.cn/seed/%s.mp3&amp;id=%s\">下载</a>"
                        "<span class=\"download-hint\"></span></div>"
                        % (sid, html.escape(s["title"]), html.escape(s["artist"]), s["size"], sid, sid))
    return None


# ---------------------------------------------------------------- small pages
def popup_notice(method):
    pop = seed_json("popup.json")
    if method != "POST":
        return Reply("POST type=json\n", 405, "text/plain")
    return js(pop["notice"], headers={"Last-Modified": str(pop["lastModified"])})


def account_app(cmd, form, headers):
    s = STATE.s
    users = s["account"]

    def member(u):
        return {"uid": u["uid"], "username": u["username"], "email": u["email"], "avatar":
                "http://account.example/avatar/%s.png" % u["uid"], "activesina": "0"}

    def login_reply(u):
        token = secrets.token_hex(12)
        s["cookies"][token] = u["email"]
        STATE.save()
        return js({"error": 0, "msg": "ok", "member": member(u)},
                  headers={"Set-Cookie": "fenvilia_auth=%s; path=/; domain=account.example" % token})

    cookie = (headers.get("Cookie") or "").split(";")[0].strip()
    token = cookie.split("=", 1)[1] if "=" in cookie else cookie
    with LOCK:
        if cmd == "login":
            u = users.get(form.get("email", ""))
            if u is None or pw_md5(u) != (form.get("password") or "").lower():
                return js({"error": 1, "msg": "wrong email or password"})
            return login_reply(u)
        if cmd == "register":
            email = form.get("email", "")
            if not email or email in users:
                return js({"error": 2, "msg": "email taken or empty"})
            # Only the password's MD5 arrives; it is kept as given and checked as given.
            u = {"email": email, "password_md5": (form.get("password") or "").lower(), "uid": str(2000 + len(users)),
                 "username": email.split("@")[0]}
            users[email] = u
            return login_reply(u)
        if cmd == "logout":
            s["cookies"].pop(token, None)
            STATE.save()
            return js({"error": 0, "msg": "ok"})
        if cmd == "online":
            email = s["cookies"].get(token)
            if email is None:
                return js({"error": 3, "msg": "not signed in"})
            return js({"error": 0, "msg": "ok", "member": member(users[email])})
    return None


def pw_md5(u):
    return u.get("password_md5") or hashlib.md5(u["password"].encode("utf-8")).hexdigest()


def account_check(email, password):
    u = STATE.s["account"].get(email)
    return u if u is not None and pw_md5(u) == hashlib.md5(password.encode("utf-8")).hexdigest() else None


def account_page(q, form, method):
    do = q.get("do", "")
    form_html = ("<form method=\"post\" action=\"?do=%s&indialog=1\"><input name=\"email\"><input name=\"password\" "
                 "type=\"password\"><button type=\"submit\">%s</button></form>")
    if do == "login":
        if method == "POST":
            u = account_check(form.get("email", ""), form.get("password", ""))
            if u is None:
                return page("login", "<p class=\"error\">wrong email or password</p>" + form_html % ("login", "login"), status=403)
            token = secrets.token_hex(12)
            with LOCK:
                STATE.s["cookies"][token] = u["email"]
                STATE.save()
            return page("login", "<p class=\"ok\">signed in as %s</p>" % html.escape(u["email"]),
                        headers={"Set-Cookie": "fenvilia_auth=%s; path=/" % token})
        return page("login", form_html % ("login", "login"))
    if do == "register":
        if method == "POST":
            email, pw = form.get("email", ""), form.get("password", "")
            with LOCK:
                if not email or not pw or email in STATE.s["account"]:
                    return page("register", "<p class=\"error\">email taken or empty</p>", status=409)
                STATE.s["account"][email] = {"email": email, "password": pw, "uid": str(2000 + len(STATE.s["account"])),
                                             "username": email.split("@")[0]}
                STATE.save()
            return page("register", "<p class=\"ok\">registered %s</p>" % html.escape(email))
        return page("register", form_html % ("register", "register"))
    if do == "soft_logout":
        return page("logout", "<p class=\"ok\">signed out</p>", headers={"Set-Cookie": "fenvilia_auth=; path=/"})
    return None


def weibo(path, headers, body, method):
    auth = headers.get("Authorization") or ""
    user = None
    if auth.startswith("Basic "):
        try:
            name, _, pw = base64.b64decode(auth[6:]).decode("utf-8").partition(":")
            u = STATE.s["weibo"].get(name)
            user = u if u and u["password"] == pw else None
        except ValueError:
            user = None
    if user is None:
        return js({"request": path, "error_code": 403, "error": "40302:Error: auth faild!"}, status=403)
    info = {"id": user["id"], "screen_name": user["screen_name"], "name": user["screen_name"]}
    if path.startswith("/account/verify_credentials.json"):
        return js(info)
    if path in ("/statuses/update.json", "/statuses/upload.json") and method == "POST":
        STATE.store_upload("weibo", body)
        return js({"id": int(time.time()), "text": "posted", "user": info})
    return None


# ---------------------------------------------------------------- dispatch
SITES = None


def site_page(url):
    entry = SITES.get(url)
    if entry is None:
        best = ""
        for k in SITES:
            if k.endswith("*") and url.startswith(k[:-1]) and len(k) > len(best):
                best = k
        entry = SITES.get(best) if best else None
    if entry is None:
        return None
    name = entry["file"]
    ctype = entry.get("type") or ("text/html; charset=utf-8" if name.endswith(".html") else "text/plain; charset=utf-8")
    return Reply(seed_bytes("sites", name), ctype=ctype)


def zipped(name, data):
    buf = io.BytesIO()
    with zipfile.ZipFile(buf, "w", zipfile.ZIP_DEFLATED) as z:
        z.writestr(name, data)
    return buf.getvalue()


def driver_files():
    """The driver table as XMLHelper.Decryptdecompress reads it (a zip whose first entry is seed/cpt.xml encrypted
    as XMLHelper.Encrypt does it: the element's XML in AES-128-CBC under GetKey's key, the IV first) and the driver
    package its rule names (a zip of the INF)."""
    iv = secrets.token_bytes(16)
    plain = ET.tostring(ET.parse(os.path.join(SEED, "cpt.xml")).getroot(), encoding="utf-8", xml_declaration=False)
    cipher = subprocess.run(["openssl", "enc", "-aes-128-cbc", "-K", "00" * 16, "-iv", iv.hex()],
                            input=plain, check=True, capture_output=True).stdout
    table = ("<EncryptedData Type=\"http://www.w3.org/2001/04/xmlenc#Element\" xmlns=\"http://www.w3.org/2001/04/xmlenc#\">"
             "<EncryptionMethod Algorithm=\"http://www.w3.org/2001/04/xmlenc#aes128-cbc\" /><CipherData><CipherValue>%s"
             "</CipherValue></CipherData></EncryptedData>" % base64.b64encode(iv + cipher).decode("ascii"))
    return {"http://static.driverdata.example/files/cpt/v4/cpt.fenvilia": zipped("cpt.xml", table),
            "http://static.example/files/drivers_v3/android_winusb.zip":
                zipped("android_winusb.inf", seed_bytes("driver", "android_winusb.inf"))}


def media_file(host, path):
    """Video and song files: the seed clip for video addresses, the seed song for song addresses."""
    low = path.lower()
    if "/player/getflvpath/" in low:
        return "clip.mp4" if "/st/mp4/" in low else "clip.flv"
    if low.startswith("/videoplayback"):
        return "clip.mp4"
    if low.endswith((".flv", ".f4v", ".hlv")):
        return "clip.flv"
    if low.endswith(".mp4"):
        return "clip.mp4"
    if low.endswith(".mp3") or host in ("partner.top100.cn", "down.5sing.com") or low.startswith("/music/top100/url"):
        return "song.mp3"
    return None


def dispatch(method, host, path, query, form, headers, body):
    url = "http://%s%s" % (host, path) + ("?" + query if query else "")
    q = {k: v[0] for k, v in urllib.parse.parse_qs(query, keep_blank_values=True).items()}
    bare = host.split(":")[0]

    if method == "POST" and "api" in form:
        return cloud_api(form)
    if host == "203.0.113.10":
        if path == "/video/GetVideoDllDownloadPath":
            # Offers no newer parser: the version it is given comes back.
            return Reply("%s,http://203.0.113.10/video/VideoParser.zip" % q.get("version", ""), ctype="text/plain")
        if path.startswith("/auth/captcha/"):
            return Reply(seed_bytes("files", "pixel.png"), ctype="image/png")
    if bare == "update.suite-host.example":
        if path == "/autoupgrade/check":
            return js(seed_json("update.json"))
        if path == "/autoupgrade/changelog":
            return page("change log", "<h1>%s</h1><p>from %s: seed release notes.</p>"
                        % (html.escape(q.get("new", "")), html.escape(q.get("old", ""))))
        if path.endswith(".exe"):
            return Reply(seed_bytes("files", "Setup.exe"), ctype="application/octet-stream", ranges=True)
    if bare in ("log.suite-host.example", "l.driverhub.example") and method == "POST":
        STATE.store_upload(path.strip("/").replace("/", "_") or "upload", body)
        return Reply("OK", ctype="text/plain")
    if bare == "feedback.suite-host.example":
        if method == "POST":
            STATE.store_upload("feedback", body)
        return page("feedback", "<form method=\"post\"><textarea name=\"content\"></textarea><button>submit</button></form>")
    if bare == "static.suite-host.example" and path.startswith("/files/event/weibo/"):
        return Reply({"headerword.txt": "#Seed#", "footerword.txt": "(seed)"}.get(path.rsplit("/", 1)[1], ""),
                     ctype="text/plain; charset=utf-8")
    if bare == "portal.example" and path == "/config/portal.php":
        return xml(seed_bytes("portal.xml").decode("utf-8"))
    if bare == "portal.popservice.example":
        if path == "/popservice.php":
            return popup_notice(method)
        m = re.match(r"/notice/(\d+)\.html$", path)
        if m:
            return page("notice", "<h2>Seed notice %s</h2><p>A notice from the popup stand-in.</p>" % m.group(1))
    if host == "203.0.113.36:8080" and path.startswith("/cloud/client/"):
        return page(path.rsplit("/", 1)[1], "<p>cloud client page stand-in: %s</p>" % html.escape(path))
    if bare == "client.appmarket.example":
        m = re.match(r"/market/(download|icon)/(\w+)\.(apk|png)$", path)
        if m and any(a["id"] == m.group(2) for a in seed_json("market.json")["apps"]):
            if m.group(1) == "download":
                return Reply(seed_bytes("files", "seedapp.apk"), ctype="application/vnd.android.package-archive",
                             ranges=True)
            return Reply(seed_bytes("files", "pixel.png"), ctype="image/png")
    if bare in ("phone.appmarket.example", "data.3g.sina.com.cn", "music.googleusercontent.cn") and \
            (path.startswith(("/ebook/cover/", "/cover/")) or path == "/base_media"):
        return Reply(seed_bytes("files", "pixel.png"), ctype="image/png")
    if bare == "data.3g.sina.com.cn" and path == "/oem/index.php":
        return sina_books(q)
    if bare == "cgi.music.soso.com" and path == "/fcgi-bin/m.q":
        # The keyword arrives URL-encoded in GBK, as the site expects.
        return soso_search({k: v[0] for k, v in urllib.parse.parse_qs(query, encoding="gbk").items()})
    if bare == "music.soso.com" and path.startswith("/portal/hit/"):
        return soso_rank(urllib.parse.unquote(path[len("/portal/hit/"):]))
    if bare == "www.google.cn":
        if path == "/music/search":
            return google_rows(find_songs(q.get("q", "")))
        if path == "/music/chartlisting":
            return google_rows(chart("q=" + q.get("q", "")))
        if path == "/music/top100/musicdownload":
            return google_download_page(q.get("id", ""))
    if bare == "www.soku.com" and path.startswith("/search_video/"):
        # The result markup VideoView.DoOutSearch reads (vCollImg/videos/video/vLink); the Youku seed clip first.
        links = "".join("<div class=\"vCollImg\"><div class=\"videos\"><ul class=\"video\"><li class=\"vLink\">"
                        "<a href=\"%s\">%s</a></li></ul></div></div>\n" % (k, k) for k in SITES
                        if not k.endswith("*") and not k.startswith("_") and "/player/" not in k)
        return page("soku", links)
    if bare == "www.youku.com" and path == "/index/rss_cool_v":
        return xml("<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>youku</title>"
                   "<item><title>Seed clip (Youku)</title><link>http://v.youku.com/v_show/id_XMTIzNDU2.html</link>"
                   "<description>seed</description></item></channel></rss>")
    if bare.endswith("suite-host.example") and method == "GET":
        # Help, home, forum and crash-report pages the program opens in a browser.
        return page(bare, "<p>%s stand-in page: %s</p>" % (html.escape(bare), html.escape(path)))
    if url in DRIVERS:
        return Reply(DRIVERS[url], ctype="application/zip", ranges=True)
    page_reply = site_page(url)
    if page_reply is not None:
        return page_reply
    media = media_file(bare, path)
    if media:
        return Reply(seed_bytes("files", media), ctype="audio/mpeg" if media.endswith(".mp3") else
                     "video/mp4" if media.endswith(".mp4") else "video/x-flv", ranges=True)
    return None


def dispatch_https(method, host, path, query, form, headers, body):
    q = {k: v[0] for k, v in urllib.parse.parse_qs(query, keep_blank_values=True).items()}
    if host == "api.t.sina.com.cn":
        return weibo(path, headers, body, method)
    if host == "account.example":
        m = re.match(r"/v1/app/(\w+)\.json$", path)
        if m:
            return account_app(m.group(1), form, headers)
        if path.startswith("/v1/user/"):
            return account_page(q, form, method)
    return None


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    server_version = "CloudStub/1.0"
    tls_host = None

    def log_message(self, fmt, *args):
        sys.stderr.write("[cloud] " + (fmt % args) + "\n")

    def handle_any(self):
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length) if length else b""
        target = self.path
        if self.tls_host:
            scheme, host = "https", self.tls_host
        elif target.startswith(("http://", "https://")):
            u = urllib.parse.urlsplit(target)
            scheme, host, target = u.scheme, u.netloc, (u.path or "/") + ("?" + u.query if u.query else "")
        else:
            scheme, host = "http", self.headers.get("Host", "")
            # Plain requests may name the host as the first path segment: /v.youku.com/v_show/...
            first = target.lstrip("/").split("/", 1)
            if host.split(":")[0] in ("127.0.0.1", "localhost", "") and "." in first[0]:
                host, target = first[0], "/" + (first[1] if len(first) > 1 else "")
        if host.endswith(":80") and scheme == "http":
            host = host[:-3]
        path, _, query = target.partition("?")
        form = {}
        if "application/x-www-form-urlencoded" in (self.headers.get("Content-Type") or ""):
            form = {k: v[0] for k, v in urllib.parse.parse_qs(body.decode("utf-8", "replace"),
                                                                 keep_blank_values=True).items()}
        try:
            fn = dispatch_https if scheme == "https" else dispatch
            reply = fn(self.command, host, path, query, form, self.headers, body)
        except Exception as e:  # a bad request gets a 500, the server goes on
            reply = Reply("stand-in error: %r\n" % e, 500, "text/plain")
        url = "%s://%s%s" % (scheme, host, target)
        if reply is None:
            reply = not_found(url)
        with LOCK:
            with open(os.path.join(DATA, "requests.log"), "a", encoding="utf-8") as f:
                f.write("%s %s %s -> %d\n" % (time.strftime("%H:%M:%S"), self.command, url, reply.status))
        self.send(reply)

    def send(self, reply):
        body, status = reply.body, reply.status
        extra = {}
        rng = self.headers.get("Range")
        if reply.ranges and rng and status == 200:
            m = re.match(r"bytes=(\d*)-(\d*)$", rng.strip())
            if m and (m.group(1) or m.group(2)):
                n = len(body)
                if m.group(1):
                    start, end = int(m.group(1)), int(m.group(2)) if m.group(2) else n - 1
                else:
                    start, end = max(n - int(m.group(2)), 0), n - 1
                end = min(end, n - 1)
                if start >= n or start > end:
                    status, body = 416, b""
                    extra["Content-Range"] = "bytes */%d" % n
                else:
                    status, body = 206, body[start:end + 1]
                    extra["Content-Range"] = "bytes %d-%d/%d" % (start, end, n)
        self.send_response(status)
        self.send_header("Content-Type", reply.ctype)
        self.send_header("Content-Length", str(len(body)))
        if reply.ranges:
            self.send_header("Accept-Ranges", "bytes")
        for k, v in list(reply.headers.items()) + list(extra.items()):
            self.send_header(k, v)
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    do_GET = do_POST = do_HEAD = do_PUT = handle_any

    def do_CONNECT(self):
        host, _, port = self.path.partition(":")
        ctx = tls_context()
        if ctx is None:
            self.send_error(501, "CONNECT needs openssl for the stand-in certificate")
            return
        self.send_response(200, "Connection Established")
        self.end_headers()
        try:
            conn = ctx.wrap_socket(self.connection, server_side=True)
        except (ssl.SSLError, OSError) as e:
            self.log_message("TLS handshake for %s failed: %s", host, e)
            self.close_connection = True
            return
        inner = type("TlsHandler", (Handler,), {"tls_host": host})
        inner(conn, self.client_address, self.server)
        self.close_connection = True


_TLS = []


def tls_context():
    """A self-signed certificate for the HTTPS hosts, made once with openssl in CERTS."""
    with LOCK:
        if _TLS:
            return _TLS[0]
        cert, key = os.path.join(CERTS, "stub-cert.pem"), os.path.join(CERTS, "stub-key.pem")
        if not os.path.exists(cert):
            try:
                os.makedirs(CERTS, exist_ok=True)
                subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650",
                                "-keyout", key, "-out", cert, "-subj", "/CN=cloud-stub",
                                "-addext", "subjectAltName=DNS:api.t.sina.com.cn,DNS:account.example"],
                               check=True, capture_output=True)
            except (OSError, subprocess.CalledProcessError):
                return None
        ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        ctx.load_cert_chain(cert, key)
        _TLS.append(ctx)
        return ctx


def main():
    global STATE, SITES, DRIVERS
    os.makedirs(DATA, exist_ok=True)
    STATE = State()
    SITES = {k: v for k, v in seed_json(os.path.join("sites", "sites.json")).items() if not k.startswith("_")}
    DRIVERS = driver_files()
    srv = ThreadingHTTPServer(("127.0.0.1", PORT), Handler)
    srv.daemon_threads = True
    print("cloud stand-in on 127.0.0.1:%d, data in %s" % (PORT, DATA), flush=True)
    cert = os.path.join(CERTS, "stub-cert.pem")
    print("HTTPS (CONNECT) certificate: " + ("%s; a Mono client trusts it after: cert-sync --user %s" % (cert, cert)
                                              if tls_context() else "none (openssl missing)"), flush=True)
    try:
        srv.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
