#!/bin/bash
# Builds the program and its tests, runs them under mono in Xvfb and prints "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")/.."
dotnet build tests/EASEGLLViewer.Tests.csproj -nologo -v q -nodeReuse:false -p:UseSharedCompilation=false || exit 1
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
# Mono itself has been seen to crash now and then before the runner's summary, and its crash
# report can hang; a run that ends without a summary, or outlasts its time, is repeated. The log
# names each test as it starts, so a run that stops tells where.
for try in 1 2 3; do
  MONO_IOMAP=all MONO_DEBUG=no-gdb-backtrace xvfb-run -a timeout -k 10 300 mono "$runner" \
    tests/bin/Debug/net48/EASEGLLViewer.Tests.dll -parallel none -noautoreporters -verbose -xml tests/bin/results.xml 2>&1 \
    | tee tests/bin/runner.log | grep --line-buffered -v '\[STARTING\]\|\[FINISHED\]'
  rc=${PIPESTATUS[0]}
  line=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' tests/bin/runner.log | tail -1)
  [ -n "$line" ] && break
  echo "run $try ended ($rc) without a summary; last test started: $(grep '\[STARTING\]' tests/bin/runner.log | tail -1)"
done
[ -n "$line" ] || { echo "0 passed, 1 failed"; exit 1; }
read total errors failed skipped <<<"$(echo "$line" | tr -dc '0-9 ' | tr -s ' ')"
echo "$((total - errors - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$rc" -eq 0 ] && [ "$((failed + errors))" -eq 0 ] && [ "$total" -gt 0 ]
