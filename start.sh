#!/usr/bin/env bash
# Installs what is missing, prepares the database and serves the app on http://127.0.0.1:8080/
set -e
cd "$(dirname "$0")"
dpkg -s mono-devel mono-fastcgi-server4 nginx-light postgresql > /dev/null 2>&1 || {
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mono-fastcgi-server4 nginx-light postgresql
}
pg_ctlcluster 15 main start || true
pg() { runuser -u postgres -- psql -tAc "$1"; }
[ "$(pg "SELECT 1 FROM pg_roles WHERE rolname = 'music_store'")" ] || pg "CREATE ROLE music_store LOGIN PASSWORD 'music_store'"
[ "$(pg "SELECT 1 FROM pg_database WHERE datname = 'music_store'")" ] || {
    pg "CREATE DATABASE music_store OWNER music_store"
    PGPASSWORD=music_store psql -h 127.0.0.1 -U music_store -d music_store -f src/Models/schema.sql
}
dotnet build src/Music_Store.csproj
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9123 &
trap 'kill $!' EXIT
nginx -p "$PWD" -c nginx.conf
