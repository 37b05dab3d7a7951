#!/usr/bin/env python3
"""Stand-in for the outside web services the program calls, one small HTTP server on 127.0.0.1:
  - WeChat's API (api.weixin.qq.com; the program's WECHAT_API_URL setting points here):
    OAuth sign-in (a code maps to the openid it was issued for), access tokens with an expiry,
    template messages (kept in $KTV_RUN/outside/wechat/<openid>.jsonl).
  - The cloud ticket printer (baProduceSite.YunPrinterServer = this server): a device that takes
    sn, key and content at /FeieServer/printOrderAction and prints each accepted ticket as text
    into $KTV_RUN/outside/printer/<sn>/<index>.txt.
  - Ele.me's open API (EleMeConfig.reqBaseUrl; the program's ELEME_API_URL setting points at
    /eleme/ here): checks the request's signature the way the program makes it, answers it.
  - A short-URL service: POST url=<long url> to /short gives a short URL; GET on it redirects back.
Apps, printers and consumer keys are registered in accounts.json beside this file (or the file
named by $OUTSIDE_ACCOUNTS). Written from the program's callers (WeChat.cs, WebServiceEx.6.asmx.cs,
PrintYunProduce.cs, Eleme.cs / EleMakeSign.cs).
Usage: outside.py [--port 8600]
"""
import hashlib, json, os, re, secrets, sys, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit, urlencode

HERE = os.path.dirname(os.path.abspath(__file__))
ACCOUNTS = json.load(open(os.environ.get("OUTSIDE_ACCOUNTS", os.path.join(HERE, "accounts.json")), encoding="utf-8"))
OUT = os.path.join(os.environ.get("KTV_RUN", "/tmp/ktv-run"), "outside")
EXPIRES_IN = int(os.environ.get("OUTSIDE_WECHAT_EXPIRES", "7200"))
STATE = os.path.join(OUT, "state.json")   # issued tokens and short URLs outlive a restart
lock = threading.Lock()
state = json.load(open(STATE)) if os.path.exists(STATE) else {"tokens": {}, "shorts": {}}
tokens, shorts = state["tokens"], state["shorts"]   # token -> [appid, expiry]; key -> long url
codes = {}   # code -> (appid, openid, expiry)
counter = [0]


def keep(table, key, value):
    with lock:
        table[key] = value
        os.makedirs(OUT, exist_ok=True)
        with open(STATE + ".new", "w") as f:
            json.dump(state, f)
        os.replace(STATE + ".new", STATE)


def next_no():
    with lock:
        counter[0] += 1
        return counter[0]


def error(code, msg):
    return {"errcode": code, "errmsg": msg}


def append(path, text):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with lock, open(path, "a", encoding="utf-8") as f:
        f.write(text)


# ---- WeChat ----
def openid_of(appid, user):
    return "o" + hashlib.sha1((appid + "/" + user).encode()).hexdigest()[:27]


def wechat_authorize(q):
    """What the user's browser does: signs a user (?user=, default 'guest') in to the app and gets a
    code for it; with redirect_uri it is sent there (?code=&state=), else the code comes back as JSON."""
    appid = q.get("appid", "")
    if appid not in ACCOUNTS["wechat"]:
        return 200, error(40013, "invalid appid"), None
    code = secrets.token_hex(16)
    with lock:
        codes[code] = (appid, openid_of(appid, q.get("user", "guest")), time.time() + 300)
    if q.get("redirect_uri"):
        sep = "&" if "?" in q["redirect_uri"] else "?"
        return 302, None, q["redirect_uri"] + sep + urlencode({"code": code, "state": q.get("state", "")})
    return 200, {"code": code}, None


def app_checked(q):
    appid = q.get("appid", "")
    return appid in ACCOUNTS["wechat"] and ACCOUNTS["wechat"][appid] == q.get("secret")


def new_token(appid):
    token = secrets.token_hex(24)
    keep(tokens, token, [appid, time.time() + EXPIRES_IN])
    return token


def wechat_oauth_token(q):
    if not app_checked(q):
        return error(40001, "invalid appid or secret")
    with lock:
        appid, openid, expiry = codes.pop(q.get("code", ""), ("", "", 0))
    if appid != q["appid"] or expiry < time.time():
        return error(40029, "invalid code")
    return {"access_token": new_token(appid), "expires_in": EXPIRES_IN, "refresh_token": secrets.token_hex(24),
            "openid": openid, "scope": "snsapi_base"}


def wechat_token(q):
    if q.get("grant_type") != "client_credential" or not app_checked(q):
        return error(40001, "invalid appid or secret")
    return {"access_token": new_token(q["appid"]), "expires_in": EXPIRES_IN}


def wechat_send(q, body):
    appid, expiry = tokens.get(q.get("access_token", ""), ("", 0))
    if expiry < time.time():
        return error(40001, "invalid or expired access_token")
    try:
        msg = json.loads(body)
    except ValueError:
        return error(47001, "data format error")
    touser, template = msg.get("touser") or "", msg.get("template_id") or ""
    if not re.fullmatch(r"[A-Za-z0-9_-]+", touser) or not template:
        return error(40003, "invalid touser or template_id")
    msgid = next_no()
    msg.update(msgid=msgid, appid=appid, time=time.strftime("%Y-%m-%d %H:%M:%S"))
    append(os.path.join(OUT, "wechat", touser + ".jsonl"), json.dumps(msg, ensure_ascii=False, separators=(",", ":")) + "\n")
    return {"errcode": 0, "errmsg": "ok", "msgid": msgid}


# ---- cloud ticket printer ----
def ticket_text(content):
    text = re.sub(r"<BR>", "\n", content, flags=re.I)
    return re.sub(r"</?[A-Za-z]+>", "", text)


def printer(form):
    sn = form.get("sn", "")
    refused = "unknown sn " if sn not in ACCOUNTS["printers"] else "wrong key for " if ACCOUNTS["printers"][sn] != form.get("key") else ""
    if refused:
        sys.stderr.write("printer refused: %s%s\n" % (refused, sn))
        return "refused: " + refused + sn
    times = max(1, int(form.get("times") or 1))
    index = "%s_%d_%d" % (sn, int(time.time()), next_no())
    append(os.path.join(OUT, "printer", sn, index + ".txt"), (ticket_text(form.get("printContent", "")) + "\n") * times)
    return "ok " + index


# ---- Ele.me ----
def eleme_sig(url, params, secret):
    """EleMakeSign.genMakSig: url?k=v&k=v (keys in ordinal order, values as sent) + secret,
    hex of its UTF-8 bytes, SHA-1 of that hex text, hex again."""
    before = url + "?" + "&".join(k + "=" + params[k] for k in sorted(params)) + secret
    return hashlib.sha1(before.encode().hex().encode()).hexdigest()


def eleme(host, path, q):
    secret = ACCOUNTS["eleme"].get(q.get("consumer_key", ""))
    params = {k: v for k, v in q.items() if k != "sig"}
    if secret is None:
        return {"code": 1, "message": "unknown consumer_key"}
    if eleme_sig("http://" + host + path, params, secret) != q.get("sig"):
        return {"code": 1, "message": "invalid signature"}
    api = path[len("/eleme/"):]
    data = ACCOUNTS.get("eleme_answers", {}).get(api)
    if data is None:
        data = {"api": api, "params": {k: v for k, v in params.items() if k not in ("consumer_key", "timestamp")}}
    return {"code": 0, "message": "ok", "data": data}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, status, body=None, location=None):
        data = b"" if body is None else (body if isinstance(body, str) else json.dumps(body, ensure_ascii=False, separators=(",", ":"))).encode()
        self.send_response(status)
        if location:
            self.send_header("Location", location)
        self.send_header("Content-Type", "application/json; charset=utf-8" if isinstance(body, dict) else "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def handle_any(self):
        url = urlsplit(self.path)
        path, q = url.path, dict(parse_qsl(url.query, keep_blank_values=True))
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
        form = dict(parse_qsl(body, keep_blank_values=True))
        if path == "/connect/oauth2/authorize":
            status, data, location = wechat_authorize(q)
            return self.answer(status, data, location)
        if path == "/sns/oauth2/access_token":
            return self.answer(200, wechat_oauth_token(q))
        if path == "/cgi-bin/token":
            return self.answer(200, wechat_token(q))
        if path == "/cgi-bin/message/template/send":
            return self.answer(200, wechat_send(q, body))
        if path == "/FeieServer/printOrderAction":
            return self.answer(200, printer(form))
        if path.startswith("/eleme/"):
            return self.answer(200, eleme(self.headers.get("Host", ""), path, q))
        if path == "/short" and form.get("url"):
            key = secrets.token_urlsafe(6)
            keep(shorts, key, form["url"])
            return self.answer(200, "http://" + self.headers.get("Host", "") + "/s/" + key)
        if path.startswith("/s/") and path[3:] in shorts:
            return self.answer(302, shorts[path[3:]], shorts[path[3:]])
        self.answer(404, "not found")

    do_GET = do_POST = handle_any

    def log_message(self, fmt, *args):
        sys.stderr.write("%s %s\n" % (time.strftime("%H:%M:%S"), fmt % args))


if __name__ == "__main__":
    port = int(sys.argv[sys.argv.index("--port") + 1]) if "--port" in sys.argv else 8600
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
