#!/usr/bin/env python3
# Stands in for the download server behind the help viewer's <link> downloads and its fixed installer url
# (www.downloads.example), which can't be reached here. It listens on 127.0.0.1 only, as an HTTP proxy:
# start it, then set http_proxy=http://127.0.0.1:PORT so WebClient sends those urls here.
# Every GET is answered with a made-up file of SIZE bytes (default 1 MB), sent in slices so that progress
# and Cancel can be seen; each url asked for is appended to $DOWNLOAD_LOG (default ~/.download.log).
# Usage: download-server.py [PORT] [SIZE]
import http.server, os, sys, time

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8766
SIZE = int(sys.argv[2]) if len(sys.argv) > 2 else 1024 * 1024
LOG = os.environ.get("DOWNLOAD_LOG", os.path.expanduser("~/.download.log"))


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        with open(LOG, "a") as f:
            f.write(self.path + "\n")
        self.send_response(200)
        self.send_header("Content-Type", "application/octet-stream")
        self.send_header("Content-Length", str(SIZE))
        self.end_headers()
        sent = 0
        try:
            while sent < SIZE:
                n = min(65536, SIZE - sent)
                self.wfile.write(b"\0" * n)
                sent += n
                time.sleep(0.05)
        except (BrokenPipeError, ConnectionResetError):
            pass

    def log_message(self, *args):
        pass


http.server.ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
