#!/usr/bin/env bash
# Builds everything and runs the tests (starts the services they need, stops them after).
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build ktv.slnx
dotnet test ktv.slnx --no-build
