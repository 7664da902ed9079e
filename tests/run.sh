#!/bin/bash
# Builds the program and its tests, then runs the tests under Mono in a virtual X display
# (the tests create the program's forms), with a fresh per-user folder.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/Process_PP_Print_log_file.Tests -c Release -nologo -v q
export XDG_CONFIG_HOME="$(mktemp -d)"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out="$(mktemp)"
set +e
xvfb-run -a mono "$runner" tests/Process_PP_Print_log_file.Tests/bin/Release/net48/Process_PP_Print_log_file.Tests.dll -noshadow -parallel none > "$out" 2>&1
rc=$?
cat "$out"
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/echo "$((\1-\2-\3-\4)) passed, $((\2+\3)) failed"/p' "$out" | bash
exit $rc
