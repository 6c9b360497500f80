#!/usr/bin/env python3
"""Stand-in for the SMS gateway (an outside service): a small HTTP server on loopback.

Each POST is a message (form fields username, password, to, text); it is recorded and answered
"OK". GET /messages returns the recorded messages as JSON.

    python3 stubs/sms_gateway.py [port]        (default 8025)
"""
import json
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

messages = []
lock = threading.Lock()


class Gateway(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        fields = {k: v[0] for k, v in parse_qs(body, keep_blank_values=True).items()}
        if "to" not in fields or "text" not in fields:
            self.answer(400, "missing to or text")
            return
        with lock:
            messages.append(fields)
        self.answer(200, "OK")

    def do_GET(self):
        if self.path != "/messages":
            self.answer(404, "not found")
            return
        with lock:
            self.answer(200, json.dumps(messages), "application/json")

    def answer(self, status, text, content_type="text/plain"):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8025
    ThreadingHTTPServer(("127.0.0.1", port), Gateway).serve_forever()
