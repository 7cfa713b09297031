#!/bin/bash
# Builds every project and runs the tests with what the programs need: a display (xvfb-run),
# MONO_IOMAP for the device paths, the font setting, and the GSM modem stand-in's preload (the
# VELSAVEL tests start the stand-in on a pseudo-terminal themselves).
set -e
cd "$(dirname "$0")/.."
gcc -shared -fPIC -o stubs/GsmModem/ptyioctl.so stubs/GsmModem/ptyioctl.c -ldl
export MONO_IOMAP=all FONTCONFIG_FILE="$PWD/fonts.conf"
LD_PRELOAD="$PWD/stubs/GsmModem/ptyioctl.so" xvfb-run -a dotnet test EnterpriseApplications.sln --blame-hang-timeout 5m --blame-hang-dump-type none "$@"
