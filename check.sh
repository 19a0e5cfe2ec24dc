#!/bin/sh
# Builds the solution and runs every test, with the stand-ins from stubs/ started for the run and stopped after.
set -e
cd "$(dirname "$0")"
dotnet build Solution.slnx
dotnet test Solution.slnx --no-build
