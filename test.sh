#!/bin/sh
# Readies MariaDB, then builds everything and runs the tests (the server listens on port 21: run as root).
set -e
cd "$(dirname "$0")"
sh db.sh
dotnet test Zaltatro.sln
