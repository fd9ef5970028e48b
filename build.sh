#!/usr/bin/env bash
# Builds the site (src/, web root src/MVC/NET, output in its bin/), its stand-ins (stubs/) and the
# tests, and copies the browser scripts from npm into Content/lib.
#   ./build.sh        build
#   ./build.sh test   build, then run the tests (they start the site on a free port themselves)
set -eu
here=$(cd "$(dirname "$0")" && pwd)
cd "$here"

[ -d node_modules/jquery ] || npm install --no-audit --no-fund --silent
lib=src/MVC/NET/Content/lib
mkdir -p $lib/jquery $lib/bootstrap $lib/fancybox
cp node_modules/jquery/dist/jquery.min.js $lib/jquery/
cp -r node_modules/bootstrap/dist/css node_modules/bootstrap/dist/js node_modules/bootstrap/dist/fonts $lib/bootstrap/
cp node_modules/jquery.fancybox/source/jquery.fancybox.css node_modules/jquery.fancybox/source/jquery.fancybox.pack.js \
   node_modules/jquery.fancybox/source/*.png node_modules/jquery.fancybox/source/*.gif $lib/fancybox/

dotnet build src/NORLENIA.csproj -nologo -v q
dotnet build tests/Tests.csproj -nologo -v q

if [ "${1:-}" = test ]; then
  runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472)/xunit.console.exe
  mono "$runner" tests/bin/Debug/net48/Tests.dll -parallel none -noshadow
fi
