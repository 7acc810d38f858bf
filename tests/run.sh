#!/usr/bin/env bash
# Builds the program and its tests, installs the stand-ins, serves the stand-in firmware server
# on 127.0.0.1:8766 and runs the tests under Mono and Xvfb. Arguments go to the xunit runner
# (e.g. -method "*Offline*").
set -e
here=$(cd "$(dirname "$0")" && pwd)
bash "$here/../stubs/install.sh"
dotnet build "$here/UpdateHub.Tests.csproj" -nologo -v q
python3 -m http.server --bind 127.0.0.1 --directory "$here/../stubs/server" 8766 > /dev/null 2>&1 &
server=$!
trap 'kill $server' EXIT
export MONO_IOMAP=all LD_PRELOAD="$here/../stubs/fontfix/bin/libfontfix.so"
status=0
cd "$here/bin"
xvfb-run -a -s "-screen 0 1024x900x24" mono "$here/bin/Debug/net48/xunit.console.exe" \
    "$here/bin/Debug/net48/UpdateHub.Tests.dll" -noappdomain -xml "$here/bin/results.xml" "$@" || status=$?
python3 - "$here/bin/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
runs = ET.parse(sys.argv[1]).getroot().findall('assembly')
print('%d passed, %d failed' % (sum(int(a.get('passed')) for a in runs), sum(int(a.get('failed')) + int(a.get('errors', 0)) for a in runs)))
PY
exit $status
