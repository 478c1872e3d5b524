#!/bin/sh
# Starts WLM Migrator under Mono: Windows paths mapped, the shell stand-ins first on PATH.
cd "$(dirname "$0")"
export MONO_IOMAP=all
export PATH="$PWD/stubs/bin:$PATH"
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a mono src/bin/Debug/net48/WLMMigrator.exe "$@"
fi
exec mono src/bin/Debug/net48/WLMMigrator.exe "$@"
