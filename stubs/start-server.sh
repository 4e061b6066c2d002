#!/usr/bin/env bash
# Stand-in for the programs' database server: a local PostgreSQL on 127.0.0.1:54322 with the role
# `system` (password `standin`), the database `test` and the objects of stubs/standin.sql.
# It is not the real server. A server that is already up is left as it is.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
data=/var/tmp/kdbndp-standin
cd /
pg() { runuser -u postgres -- "$@"; }

if ! command -v initdb >/dev/null && ! ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1; then
    apt-get update && apt-get install -y --no-install-recommends postgresql
fi
PATH=$PATH:$(ls -d /usr/lib/postgresql/*/bin | tail -n 1)

pg pg_ctl -D "$data" status >/dev/null 2>&1 && exit 0
fresh=
if [ ! -s "$data/PG_VERSION" ]; then
    install -d -o postgres "$data"
    echo standin > "$data.pw"
    chown postgres "$data.pw"
    pg initdb -D "$data" -U system --pwfile="$data.pw" --auth-local=trust --auth-host=scram-sha-256 >/dev/null
    rm "$data.pw"
    fresh=1
fi
pg pg_ctl -D "$data" -l "$data/server.log" -w \
    -o "-c listen_addresses=127.0.0.1 -p 54322 -c unix_socket_directories=$data" start
if [ -n "$fresh" ]; then
    pg createdb -h "$data" -p 54322 -U system test
    PGOPTIONS="-c client_min_messages=warning" pg psql -q -v ON_ERROR_STOP=1 -h "$data" -p 54322 -U system -d test < "$here/standin.sql"
fi
