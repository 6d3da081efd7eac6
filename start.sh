#!/bin/sh
# Запуск программы без Windows: сборка, заглушка новостного сайта (stubs/rss_server.py),
# ключ автозапуска в реестре Mono (в Windows он есть всегда) и сама программа под Mono.
set -e
cd "$(dirname "$0")"
xbuild /nologo /verbosity:quiet src/SelveDex.csproj
PORT=${PORT:-8089}
if ! python3 -c "import socket; socket.create_connection(('127.0.0.1', $PORT), 1)" 2>/dev/null; then
    python3 stubs/rss_server.py "$PORT" 2>/dev/null &
    sleep 1
fi
mkdir -p ~/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run
http_proxy=http://127.0.0.1:$PORT MONO_IOMAP=all exec mono src/bin/SelveDex.exe
