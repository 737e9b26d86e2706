#!/usr/bin/env python3
"""Stand-in for the licence server, which can't be had here. It always refuses.

Answers the form posts of de.BrileTia.Registrierung with "key=value" lines:
  aktion=pruefen   -> status=Expired (every registration check is refused)
  aktion=maschine  -> gefunden=0      (no registration is found for any machine)
  aktion=kunde     -> gefunden=0      (no customer number is found)
  aktion=passwort  -> passwort=falsch (the service password is never accepted)

  python3 stubs/licenseserver.py [--port 8090]
The application's setting RegistrierungsServerAdresse points at it: http://127.0.0.1:<port>/
"""
import argparse, urllib.parse
from http.server import HTTPServer, BaseHTTPRequestHandler

ANSWERS = {
    "pruefen": "status=Expired",
    "maschine": "gefunden=0",
    "kunde": "gefunden=0",
    "passwort": "passwort=falsch",
}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        aktion = urllib.parse.parse_qs(body).get("aktion", [""])[0]
        answer = ANSWERS.get(aktion, "fehler=unbekannte aktion").encode("utf-8")
        self.send_response(200 if aktion in ANSWERS else 400)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8090)
    args = parser.parse_args()
    HTTPServer(("127.0.0.1", args.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
