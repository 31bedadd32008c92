#!/usr/bin/env bash
# Starts the whole site locally: PostgreSQL with the database "lorrerel" loaded from src/Database,
# the translation service stand-in on http://127.0.0.1:5055, the npm front-end files, and the site
# on http://127.0.0.1:5000. Ctrl+C stops both programs.
set -euo pipefail
cd "$(dirname "$0")"
bash src/Database/setup.sh lorrerel
(cd src && npm install --no-audit --no-fund --loglevel=error)
dotnet build LorreRel.sln -nologo -v q
(cd stubs/LanguageCloud.Service && exec dotnet run --no-build) &
trap 'kill $! 2>/dev/null' EXIT
cd src
dotnet run --no-build --urls http://127.0.0.1:5000
