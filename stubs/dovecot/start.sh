#!/usr/bin/env bash
# Starts the Dovecot stand-in for the mail servers, when not already running, as three instances
# on 127.0.0.1: port 10143 with "/" between folder levels, port 10144 whose namespace has the
# prefix "INBOX." and separator "." (a server that refuses a top-level CREATE), and port 10145 whose
# prefix "Mail." refuses a CREATE under "INBOX." as well.
# Its files go under $DOVECOT_DIR (default /tmp/migrate-dovecot).
set -e
here=$(cd "$(dirname "$0")" && pwd)
root=${DOVECOT_DIR:-/tmp/migrate-dovecot}
start()
{
    local port=$1 prefix=$2 separator=$3 dir=$root/$1
    if [ -f "$dir/run/master.pid" ] && kill -0 "$(cat "$dir/run/master.pid")" 2>/dev/null; then
        return
    fi
    mkdir -p "$dir/mail"
    chown mail:mail "$dir/mail"
    sed -e "s|@DIR@|$dir|g" -e "s|@PORT@|$port|g" -e "s|@PREFIX@|$prefix|g" -e "s|@SEPARATOR@|$separator|g" \
        "$here/dovecot.conf" > "$dir/dovecot.conf"
    dovecot -c "$dir/dovecot.conf"
    for i in $(seq 50); do
        (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null && return
        sleep 0.1
    done
    echo "dovecot did not start on port $port: see $dir/dovecot.log" >&2
    exit 1
}
start 10143 "" "/"
start 10144 "INBOX." "."
start 10145 "Mail." "."
