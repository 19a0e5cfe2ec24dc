#!/bin/sh
# Builds the solution and runs every test, with the stand-ins from stubs/ started for the run and stopped after.
set -e
cd "$(dirname "$0")"
dotnet build Solution.slnx
stubs/with-stand-ins.sh dotnet test Solution.slnx --no-build
(cd tests/scripts && npm ci --no-audit --no-fund && node --test)
