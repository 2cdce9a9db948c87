#!/usr/bin/env python3
"""Stand-in HTTPS server for the services the back end calls, on this machine only.

It serves the identity API (users, PIN login, shared access), the ticket site (a plain generated
PNG for each ticket or QR code; the real renderer is not rebuilt), the gallery web API
(credentials, quotas, image records and files) and the two SOAP services (ImageHelper,
FaceMatching). Users, credentials and quotas come from data.json beside this file; what is
uploaded is kept in memory and under the folder given by --store.
"""
import argparse, base64, email.parser, hashlib, json, os, re, ssl, struct, threading, zlib
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

MAX_PIN_FAILURES = 5
TEMPURI = "http://tempuri.org/"

lock = threading.Lock()
data = {}
pin_failures = {}
records = []
store = "."


def png(width, height, pixel):
    """A PNG of RGB pixels, pixel(x, y) giving (r, g, b)."""
    rows = b"".join(b"\0" + bytes(c for x in range(width) for c in pixel(x, y)) for y in range(height))
    def chunk(kind, body):
        return struct.pack(">I", len(body)) + kind + body + struct.pack(">I", zlib.crc32(kind + body))
    header = struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0)
    return b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", header) + chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b"")


def ticket_png(path):
    seed = hashlib.sha256(path.encode()).digest()
    if path.startswith("/QRCode/"):
        return png(168, 168, lambda x, y: (0, 0, 0) if seed[(x // 8 * 21 + y // 8) % 32] >> (x // 8 % 8) & 1 else (255, 255, 255))
    return png(400, 240, lambda x, y: (seed[0], seed[1], seed[2]) if y < 60 else (250, 245, 235))


def user_by_phone(phone):
    return next((u for u in data["users"] if u["phone"] == phone), None)


def gallery_by_credentials(username, token):
    return next((g for g in data["gallery"] if g["username"] == username and g["token"] == token), None)


def gallery_by_task(task_id):
    return next((g for g in data["gallery"] if g["taskId"] == task_id), None)


def safe_name(name):
    return re.sub(r"[^\w.\- ]", "_", os.path.basename(name or ""))


def save(folder, name, content):
    path = os.path.join(store, *[safe_name(p) for p in folder.split("/") if p not in ("", ".", "..")])
    os.makedirs(path, exist_ok=True)
    with open(os.path.join(path, safe_name(name)), "wb") as f:
        f.write(content)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, *args):
        pass

    def answer(self, status, body, content_type="application/json"):
        if not isinstance(body, bytes):
            body = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def body(self):
        return self.rfile.read(int(self.headers.get("Content-Length") or 0))

    def do_GET(self):
        url = urlparse(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        with lock:
            self.route_get(url.path, q)

    def do_POST(self):
        url = urlparse(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        body = self.body()
        with lock:
            self.route_post(url.path, q, body)

    def route_get(self, path, q):
        access = re.fullmatch(r"/api/v1/users/([^/]+)/access", path)
        if path == "/api/v1/users":
            query = q.get("Query", "")
            items = [{"phone": u["phone"], "membershipId": u["membershipId"], "hasPin": u["hasPin"]}
                     for u in data["users"] if query and query in u["phone"]]
            self.answer(200, {"items": items, "totalCount": len(items)})
        elif access:
            user = next((u for u in data["users"] if u["membershipId"] == access.group(1)), None)
            if user is None:
                return self.answer(404, {"code": "USER_NOT_FOUND"})
            self.answer(200, {"sharedResources": [{"service": "face-matching", "resourceId": t} for t in user["sharedTaskIds"]]})
        elif path.startswith("/Ticket/") or path.startswith("/QRCode/"):
            self.answer(200, ticket_png(path), "image/png")
        elif path == "/APICredential/GetApicredential":
            g = gallery_by_credentials(q.get("username"), q.get("token"))
            if g is None:
                return self.answer(401, {"result": None})
            self.answer(200, {"result": {"taskId": g["taskId"], "roles": g["roles"]}})
        elif path == "/FMGalleryConfig/GetQuantityGallery":
            g = gallery_by_task(q.get("taskID"))
            if g is None:
                return self.answer(404, {"result": None})
            self.answer(200, {"result": {"limitGallery": g["limitGallery"], "usedGallery": g["usedGallery"]}})
        elif path == "/FMGallery/DeleteAllImages":
            g = gallery_by_credentials(q.get("user"), q.get("token"))
            if g is None:
                return self.answer(401, {"result": False})
            records[:] = [r for r in records if r["TaskId"] != g["taskId"]]
            folder = os.path.join(store, "gallery", safe_name(g["taskId"]))
            for name in os.listdir(folder) if os.path.isdir(folder) else []:
                os.remove(os.path.join(folder, name))
            self.answer(200, {"result": True})
        else:
            self.answer(404, {"title": "Not Found"})

    def route_post(self, path, q, body):
        if path == "/api/v1/auth/pin/login":
            request = json.loads(body or b"{}")
            user = user_by_phone(request.get("phone"))
            if user is None or not user["hasPin"]:
                return self.answer(404, {"code": "USER_NOT_FOUND", "title": "No account with a PIN for this phone"})
            phone = user["phone"]
            if pin_failures.get(phone, 0) < MAX_PIN_FAILURES and request.get("pin") == user["pin"]:
                pin_failures[phone] = 0
                return self.answer(200, {"membershipId": user["membershipId"]})
            pin_failures[phone] = pin_failures.get(phone, 0) + 1
            if pin_failures[phone] > MAX_PIN_FAILURES:
                return self.answer(423, {"code": "PIN_LOCKED", "title": "Too many wrong PINs"})
            self.answer(401, {"code": "PIN_INVALID", "title": "Wrong PIN"})
        elif path == "/FMGalleryConfig/UpdateUsedGallery":
            g = gallery_by_task(q.get("taskID"))
            used = q.get("usedGallery", "")
            if g is None or not used.isdigit():
                return self.answer(400, {"result": False})
            g["usedGallery"] = int(used)
            self.answer(200, {"result": True})
        elif path == "/FMGallery/UploadImage":
            request = json.loads(body or b"{}")
            if gallery_by_task(request.get("TaskId")) is None or not request.get("ImageFullPath"):
                return self.answer(400, {"result": False})
            records.append({k: request.get(k) for k in ("TaskId", "Thumb", "ImageFullPath")})
            self.answer(200, {"result": len(records)})
        elif path == "/FMGallery/UploadImageFile":
            header = b"Content-Type: " + self.headers.get("Content-Type", "").encode() + b"\r\n\r\n"
            parts = email.parser.BytesParser().parsebytes(header + body)
            images = [p for p in parts.get_payload() if p.get_param("name", header="content-disposition") == "image"] if parts.is_multipart() else []
            if gallery_by_task(q.get("taskID")) is None or not images:
                return self.answer(400, {"result": False})
            save("gallery/" + q["taskID"], images[0].get_filename(), images[0].get_payload(decode=True))
            self.answer(200, {"result": True})
        elif path in ("/ImageHelper.asmx", "/FaceMatching.asmx"):
            self.soap(path, body)
        else:
            self.answer(404, {"title": "Not Found"})

    def soap(self, path, body):
        operation = ET.fromstring(body).find("{http://schemas.xmlsoap.org/soap/envelope/}Body")[0]
        name = operation.tag.split("}")[-1]
        arg = lambda key: (operation.findtext("{%s}%s" % (TEMPURI, key)) or "").strip()
        if name == "HelloWorld":
            result = "Hello World"
        elif name == "UploadImage" and path == "/ImageHelper.asmx":
            content = base64.b64decode(arg("img"))
            result = bool(arg("fileName") and content)
            if result:
                save("images/" + arg("savePath"), arg("fileName"), content)
        elif name == "UploadFileToGallery" and path == "/FaceMatching.asmx":
            content = base64.b64decode(arg("image"))
            result = bool(gallery_by_task(arg("gallerykey")) and arg("fileName") and content)
            if result:
                save("gallery/" + arg("gallerykey"), arg("fileName"), content)
        else:
            return self.answer(500, b"Unknown operation " + name.encode(), "text/plain")
        text = str(result).lower() if isinstance(result, bool) else result
        envelope = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
                    '<soap:Body><{0}Response xmlns="{1}"><{0}Result>{2}</{0}Result></{0}Response></soap:Body></soap:Envelope>')
        self.answer(200, envelope.format(name, TEMPURI, text).encode(), "text/xml; charset=utf-8")


def main():
    global data, store
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8443)
    parser.add_argument("--cert", required=True)
    parser.add_argument("--key", required=True)
    parser.add_argument("--store", required=True)
    args = parser.parse_args()
    with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json")) as f:
        data = json.load(f)
    store = args.store
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(args.cert, args.key)
    server.socket = context.wrap_socket(server.socket, server_side=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
