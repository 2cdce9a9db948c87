#!/usr/bin/env bash
# Starts what the programs and the tests talk to on this machine: PostgreSQL with the database,
# role and schema that InvitationRender's App.config names, and the stand-in HTTPS server of
# stubs/ with a self-signed certificate for localhost that Mono is made to trust.
set -euo pipefail
cd "$(dirname "$0")"
run="$PWD/stubs/.run"
mkdir -p "$run/store"

pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
as_postgres() { runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtAc "$1"; }
[ "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'solrazo'")" = 1 ] || as_postgres "CREATE ROLE solrazo LOGIN PASSWORD 'solrazo'"
[ "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = 'solrazo_aievent'")" = 1 ] || as_postgres "CREATE DATABASE solrazo_aievent OWNER solrazo"
PGPASSWORD=solrazo PGOPTIONS="-c client_min_messages=warning" psql -h localhost -U solrazo -d solrazo_aievent -v ON_ERROR_STOP=1 -q -f SOLRAZO/InvitationRender/schema.sql

if [ ! -f "$run/cert.pem" ]; then
  # A subject of its own, so that Mono's store does not take it for an earlier certificate.
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost/OU=stand-in $(date +%s%N)" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" -keyout "$run/key.pem" -out "$run/cert.pem" 2>/dev/null
fi
cert-sync --quiet --user "$run/cert.pem"

# One stand-in server on the port at a time, this checkout's, started afresh.
pkill -f "stubs/server.py --port 8443" && sleep 0.5 || true
python3 stubs/server.py --port 8443 --cert "$run/cert.pem" --key "$run/key.pem" --store "$run/store" >"$run/server.log" 2>&1 &
for _ in $(seq 50); do
  curl -sf --cacert "$run/cert.pem" https://localhost:8443/api/v1/users >/dev/null && exit 0
  sleep 0.2
done
echo "the stand-in server did not start; see $run/server.log" >&2
exit 1
