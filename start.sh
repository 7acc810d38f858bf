#!/usr/bin/env bash
# Builds and starts the Update Hub with the stand-ins of stubs/: the device tools, the firmware
# file server on 127.0.0.1 and the font fix. Arguments go to the program (e.g. an offline archive).
# APP_SETTINGS="Language=de DownloadTestMode=1" sets further app settings for this start.
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${SERVER_PORT:-8765}
bash "$here/stubs/install.sh"
dotnet build "$here/src/UpdateHub.csproj" -c Release -o "$here/build" -nologo -v q > /dev/null
python3 - "$here/build/UpdateHub.exe.config" "ServerRoot=http://127.0.0.1:$port" \
    "ServerRootTestServer=http://127.0.0.1:$port/testserver" ${APP_SETTINGS:-} <<'PY'
import re, sys
from xml.sax.saxutils import quoteattr
text = open(sys.argv[1]).read()
pairs = [pair.split('=', 1) for pair in sys.argv[2:]]
added = ''.join('<add key=%s value=%s />' % (quoteattr(k), quoteattr(v)) for k, v in pairs)
text = re.sub(r'<appSettings>.*?</appSettings>', '<appSettings>' + added + '</appSettings>', text, flags=re.S)
open(sys.argv[1], 'w').write(text)
PY
if ! (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
    python3 -m http.server --bind 127.0.0.1 --directory "$here/stubs/server" "$port" > /dev/null 2>&1 &
    server=$!
    trap 'kill $server' EXIT
fi
export MONO_IOMAP=all LD_PRELOAD="$here/stubs/fontfix/bin/libfontfix.so"
if [ -n "$DISPLAY" ]; then
    mono "$here/build/UpdateHub.exe" "$@"
else
    xvfb-run -a -s "-screen 0 1024x900x24" mono "$here/build/UpdateHub.exe" "$@"
fi
