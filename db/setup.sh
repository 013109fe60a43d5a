#!/usr/bin/env bash
# Starts PostgreSQL (stands in for SQL Server), creates role wcs and a fresh database
# ${WCS_DB:-wcs} owned by it, and loads db/schema.sql as wcs. Run as root; safe to repeat.
set -euo pipefail
cd "$(dirname "$0")"
DB="${WCS_DB:-wcs}"
PGVER=$(ls /usr/lib/postgresql | sort -V | tail -1)
pg_lsclusters -h | grep -q "^$PGVER main" || pg_createcluster "$PGVER" main
pg_ctlcluster "$PGVER" main start >/dev/null 2>&1 || true
for i in $(seq 1 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
su postgres -c "psql -v ON_ERROR_STOP=1 -q" <<SQL
SET client_min_messages = warning;
DO \$\$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'wcs') THEN
    CREATE ROLE wcs LOGIN PASSWORD 'wcs';
  END IF;
END \$\$;
DROP DATABASE IF EXISTS "$DB" WITH (FORCE);
CREATE DATABASE "$DB" OWNER wcs;
SQL
PGPASSWORD=wcs psql -h 127.0.0.1 -U wcs -d "$DB" -v ON_ERROR_STOP=1 -q -f schema.sql
echo "database $DB ready"
