# Заглушка новостного сайта: отдает RSS-файл по пути адреса RSSURL (src/RSSInfo.cs).
# Программа приходит сюда через прокси http_proxy=http://127.0.0.1:ПОРТ.
# Запуск: python3 rss_server.py [порт] [rss-файл]
import os
import sys
from http.server import HTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlsplit

ПОРТ = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
ФАЙЛ = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "feed.xml")


class Обработчик(BaseHTTPRequestHandler):
    def do_GET(self):
        if urlsplit(self.path).path != "/public/rss":
            self.send_error(404)
            return
        with open(ФАЙЛ, "rb") as f:
            данные = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/rss+xml; charset=utf-8")
        self.send_header("Content-Length", str(len(данные)))
        self.end_headers()
        self.wfile.write(данные)


HTTPServer(("127.0.0.1", ПОРТ), Обработчик).serve_forever()
