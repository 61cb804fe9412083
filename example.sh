#!/usr/bin/env bash
# Runs the example against the database that DRIVEQUOTE_DB names (PostgreSQL on 127.0.0.1 by default).
set -euo pipefail
cd "$(dirname "$0")"
dotnet run --project example
