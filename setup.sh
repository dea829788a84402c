#!/usr/bin/env bash
# Run as root, again as often as wanted: installs and starts what the back end and its tests
# need, MariaDB with the database and user of src/appsettings.json, and a local SMTP server
# on localhost:587 (STARTTLS) that drops each mail as one file into .mail/maildir.
set -e
cd "$(dirname "$0")"
if ! dpkg -s mariadb-server python3-aiosmtpd >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server python3-aiosmtpd
fi
service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS melvorix;
    CREATE USER IF NOT EXISTS 'melvorix'@'localhost' IDENTIFIED BY 'melvorix';
    GRANT ALL PRIVILEGES ON melvorix.* TO 'melvorix'@'localhost';"

mkdir -p .mail
if [ ! -f .mail/localhost.crt ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost \
        -addext subjectAltName=DNS:localhost -keyout .mail/localhost.key -out .mail/localhost.crt
fi
if ! cmp -s .mail/localhost.crt /usr/local/share/ca-certificates/melvorix-localhost.crt; then
    cp .mail/localhost.crt /usr/local/share/ca-certificates/melvorix-localhost.crt
    update-ca-certificates
fi
if ! pgrep -f "aiosmtpd -n -l localhost:587" >/dev/null; then
    setsid /usr/bin/python3 -m aiosmtpd -n -l localhost:587 --tlscert .mail/localhost.crt \
        --tlskey .mail/localhost.key -c aiosmtpd.handlers.Mailbox .mail/maildir >.mail/smtpd.log 2>&1 </dev/null &
    sleep 1
fi
