#!/usr/bin/env bash
# Builds GFXEditor, its stand-ins, the example and the tests, then runs the tests under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/GFXEditor.Tests/GFXEditor.Tests.csproj
dotnet build examples/OpenEditors/OpenEditors.csproj
runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net452/xunit.console.exe
# -noshadow keeps the tests beside libkernel32.so, which GFXEditor.exe.config maps KERNEL32.DLL to.
timeout 1200 xvfb-run -a mono "$runner" tests/GFXEditor.Tests/bin/Debug/net48/GFXEditor.Tests.dll -noshadow
