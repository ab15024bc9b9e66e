#!/usr/bin/env bash
# Starts the add-in as a user meets it, after the build: the document storage stand-in (stubs/Saci, on 127.0.0.1:8731,
# unless one already answers there) and Excel (stubs/ExcelHost) with the add-in (003) and its worksheet functions (004),
# from the repository root with the Mono registry folder that points the core at the stand-in, on a virtual display
# (Xvfb) when there is none. Commands come from stdin.
cd "$(dirname "$0")/../.."
started=""
trap 'kill $started 2>/dev/null' EXIT
# The ribbon's dialogs are windows: without a display, a virtual one (Xvfb, on a free display number).
if [ -z "${DISPLAY:-}" ] && command -v Xvfb >/dev/null; then
  number=$(mktemp)
  Xvfb -displayfd 3 -screen 0 1400x900x24 3>"$number" 2>/dev/null &
  started="$started $!"
  until [ -s "$number" ]; do sleep 0.1; done
  export DISPLAY=":$(cat "$number")"
  rm -f "$number"
  echo "dialogs on display $DISPLAY (Xvfb)" >&2
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/8731) 2>/dev/null; then
  mono stubs/Saci/Server/bin/Debug/net48/Saci.Server.exe 8731 stubs/Saci/data >/dev/null &
  started="$started $!"
  until (exec 3<>/dev/tcp/127.0.0.1/8731) 2>/dev/null; do sleep 0.2; done
fi
LANG=es_MX.UTF-8 MONO_REGISTRY_PATH=stubs/Saci/settings/registry mono stubs/ExcelHost/bin/Debug/net48/ExcelHost.exe \
  src/MiraRio.Addin/bin/Debug/net48/MiraRio.Addin.dll src/MiraRio.Functions/bin/Debug/net48/MiraRio.Functions.dll
