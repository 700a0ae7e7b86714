#!/usr/bin/env python3
# Stand-in for the update server: a loopback HTTP listener on 127.0.0.1 that answers every GET
# with the newest version number, read from a file (default: latest-version.txt beside this one).
# Usage: update-server.py [port (8765)] [version file]
import http.server, os, sys

port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
path = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "latest-version.txt")

class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        with open(path, "rb") as f:
            body = f.read().strip()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

http.server.HTTPServer(("127.0.0.1", port), Handler).serve_forever()
