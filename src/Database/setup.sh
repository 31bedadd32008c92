#!/usr/bin/env bash
# Makes sure PostgreSQL (Debian's postgresql, standing in for SQL Server) runs and that the given
# database (default: lorrerel) exists with the scripts of this folder loaded.
# Usage: bash src/Database/setup.sh [database]
set -euo pipefail
db="${1:-lorrerel}"
here="$(cd "$(dirname "$0")" && pwd)"
if ! command -v pg_ctlcluster >/dev/null; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
if ! pg_lsclusters -h | grep -q online; then
  pg_ctlcluster "$(pg_lsclusters -h | awk 'NR==1{print $1}')" main start
fi
for _ in $(seq 1 30); do su postgres -c "pg_isready -q -h 127.0.0.1" && break; sleep 1; done
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres'\"" >/dev/null
if ! echo "SELECT 1 FROM pg_database WHERE datname = :'db'" | su postgres -c "psql -tA -v db='$db'" | grep -q 1; then
  su postgres -c "createdb '$db'"
fi
for script in "$here"/0*.sql; do
  su postgres -c "PGOPTIONS='--client-min-messages=warning' psql -q -v ON_ERROR_STOP=1 -d '$db' -f '$script'" >/dev/null
done
echo "database $db ready"
