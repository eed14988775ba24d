#!/usr/bin/env bash
# Starts PostgreSQL on 127.0.0.1 and creates, from scratch, the role and the database that the
# programs' App.config files name, then loads the schema and the rows the code needs (db/schema.sql)
# and, in a second database quarito, the tables of the QUARITO referential (db/quarito.sql).
set -euo pipefail
cd "$(dirname "$0")"

if ! dpkg -s postgresql >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
read -r version cluster _ < <(pg_lsclusters --no-header)
pg_ctlcluster "$version" "$cluster" start 2>/dev/null || true
until pg_isready -h 127.0.0.1 -q; do sleep 1; done

# The connection strings hold the password as the installer stores it (DalrozoEncrypter).
su postgres -c psql <<'SQL'
SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname IN ('dalrozo', 'quarito');
DROP DATABASE IF EXISTS dalrozo;
DROP DATABASE IF EXISTS quarito;
DO $$ BEGIN
    IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'dalrozo') THEN
        CREATE ROLE dalrozo LOGIN PASSWORD 'dalrozo';
    END IF;
END $$;
CREATE DATABASE dalrozo OWNER dalrozo;
CREATE DATABASE quarito OWNER dalrozo;
SQL
PGPASSWORD=dalrozo psql -h 127.0.0.1 -U dalrozo -d dalrozo -v ON_ERROR_STOP=1 -q -f schema.sql
PGPASSWORD=dalrozo psql -h 127.0.0.1 -U dalrozo -d quarito -v ON_ERROR_STOP=1 -q -f quarito.sql
