#!/usr/bin/env python3
"""Stand-in for the LSSafeGuard sync server, which can't be had here.

Serves /LSSafeGuard/index.php on 127.0.0.1 (port 80 by default, the address LSSafeGuardClient's
`localserver` argument names):
  POST multipart/form-data with filepath, accesstoken and file: stores the file under filepath in
       the storage folder when the token belongs to an account; answers "ok" or "error: <reason>".
  GET ?listaccestokens&mail=..&password=..: the account's tokens as JSON
       {"status":"ok","tokens":{"tokens":[{"beschreibung":..,"token":..}]}}, else a status text.
The accounts file is JSON: [{"mail":..,"password":..,"tokens":[{"beschreibung":..,"token":..}]}].

  python3 stubs/syncserver.py --accounts accounts.json --storage <folder> [--port 80]
"""
import argparse, email, email.policy, json, os, urllib.parse
from http.server import HTTPServer, BaseHTTPRequestHandler

PATH = "/LSSafeGuard/index.php"


class Handler(BaseHTTPRequestHandler):
    def answer(self, text, status=200):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def accounts(self):
        with open(self.server.accounts, encoding="utf-8") as f:
            return json.load(f)

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query, keep_blank_values=True)
        if url.path != PATH or "listaccestokens" not in query:
            return self.answer("error: unknown request", 404)
        mail = query.get("mail", [""])[0]
        password = query.get("password", [""])[0]
        for account in self.accounts():
            if account["mail"] == mail and account["password"] == password:
                return self.answer(json.dumps({"status": "ok", "tokens": {"tokens": account["tokens"]}}))
        self.answer(json.dumps({"status": "E-Mail oder Passwort falsch"}))

    def do_POST(self):
        if urllib.parse.urlsplit(self.path).path != PATH:
            return self.answer("error: unknown request", 404)
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        head = b"Content-Type: " + self.headers.get("Content-Type", "").encode() + b"\r\n\r\n"
        message = email.message_from_bytes(head + body, policy=email.policy.HTTP)
        if not message.is_multipart():
            return self.answer("error: multipart/form-data expected")
        fields, data = {}, None
        for part in message.iter_parts():
            name = part.get_param("name", header="content-disposition")
            if part.get_filename() is not None:
                data = part.get_payload(decode=True)
            else:
                fields[name] = part.get_payload(decode=True).decode("utf-8")
        tokens = {t["token"] for a in self.accounts() for t in a["tokens"]}
        if fields.get("accesstoken") not in tokens:
            return self.answer("error: invalid access token")
        relative = fields.get("filepath", "")
        target = os.path.normpath(os.path.join(self.server.storage, relative))
        if data is None or not relative or not target.startswith(self.server.storage + os.sep):
            return self.answer("error: filepath or file missing")
        os.makedirs(os.path.dirname(target), exist_ok=True)
        with open(target, "wb") as f:
            f.write(data)
        self.answer("ok")


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--accounts", required=True)
    parser.add_argument("--storage", required=True)
    parser.add_argument("--port", type=int, default=80)
    args = parser.parse_args()
    server = HTTPServer(("127.0.0.1", args.port), Handler)
    server.accounts = os.path.abspath(args.accounts)
    server.storage = os.path.abspath(args.storage)
    server.serve_forever()


if __name__ == "__main__":
    main()
