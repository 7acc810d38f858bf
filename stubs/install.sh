#!/usr/bin/env bash
# Builds the stand-ins of stubs/ and installs the device tools into the program's FirmwareLocation:
# the font fix of the host library (fontfix/), and the device tool stand-in (devices/) under the
# five names the program runs, with a device file holding one plugged-in device when there is none.
set -e
here=$(cd "$(dirname "$0")" && pwd)
lib=${FIRMWARE_LOCATION:-/usr/share/syrorix/UpdateLibrary}
mkdir -p "$here/fontfix/bin" "$lib"
gcc -shared -fPIC -O2 -o "$here/fontfix/bin/libfontfix.so" "$here/fontfix/fontfix.c" -ldl -lpthread
dotnet build "$here/devices/DeviceTools.csproj" -c Release -o "$here/devices/bin/out" -nologo -v q > /dev/null
for tool in checkDeviceConnection setDeviceIntoUpdateMode performUpdate performStmUpdate performActionsUpdate; do
    cp "$here/devices/bin/out/DeviceTools.exe" "$lib/$tool.exe"
done
if [ ! -s "$lib/devices.json" ]; then
    echo '[{"Name":"Amiron wireless","Pid":8,"DfuPid":7,"Version":"1.0.56","Version1":"","Mode":"normal"}]' > "$lib/devices.json"
fi
