#!/usr/bin/env python3
"""Stand-in for the launcher's game server, for tests and tries on this machine.

Usage: python3 server.py PORT   (binds 127.0.0.1)
  GET  /profiles           the profile list, data/profiles (Id|Name|Folder|IsEnabled|IsRequired)
  POST /login              user and password non-empty: a fresh random token (also printed); else 403
  GET  /<folder>/manifest  path|sha1|Sha1|size for each file under data/<folder>
  GET  /<folder>/<path>    that file
"""
import hashlib, os, secrets, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")


def manifest(folder):
    lines = []
    for root, _, files in os.walk(os.path.join(DATA, folder)):
        for name in sorted(files):
            path = os.path.join(root, name)
            with open(path, "rb") as f:
                content = f.read()
            rel = os.path.relpath(path, os.path.join(DATA, folder)).replace(os.sep, "/")
            lines.append(f"{rel}|{hashlib.sha1(content).hexdigest()}|Sha1|{len(content)}")
    return "\n".join(lines).encode()


class Handler(BaseHTTPRequestHandler):
    def send(self, code, body=b""):
        self.send_response(code)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        path = urllib.parse.unquote(self.path.lstrip("/"))
        if path.endswith("/manifest"):
            return self.send(200, manifest(path[: -len("/manifest")]))
        file = os.path.join(DATA, *path.split("/"))
        if not os.path.isfile(file):
            return self.send(404)
        with open(file, "rb") as f:
            self.send(200, f.read())

    def do_POST(self):
        length = int(self.headers.get("Content-Length", 0))
        form = urllib.parse.parse_qs(self.rfile.read(length).decode())
        if self.path != "/login" or not form.get("user") or not form.get("password"):
            return self.send(403)
        token = secrets.token_hex(16)
        print(token, flush=True)
        self.send(200, token.encode())


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
