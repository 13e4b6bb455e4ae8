#!/bin/bash
# Starts or stops the MariaDB server that the MySQL module's tests (and hand tries) connect to.
# It installs nothing: mariadb-server must be installed (apt-get install mariadb-server).
#   bash tests/mariadb.sh start   - a fresh server on 127.0.0.1 with its data under /tmp,
#                                   a test user and a test database
#   bash tests/mariadb.sh stop    - shuts that server down and removes its data folder
# The tests read the same settings from these variables (defaults in brackets):
#   ZENMEVEL_MYSQL_HOST [127.0.0.1]  ZENMEVEL_MYSQL_PORT [3307]  ZENMEVEL_MYSQL_USER [zenmevel]
#   ZENMEVEL_MYSQL_PASSWORD [zenmevel]  ZENMEVEL_MYSQL_DATABASE [zenmevel_test]
set -e

HOST=${ZENMEVEL_MYSQL_HOST:-127.0.0.1}
PORT=${ZENMEVEL_MYSQL_PORT:-3307}
DBUSER=${ZENMEVEL_MYSQL_USER:-zenmevel}
DBPASSWORD=${ZENMEVEL_MYSQL_PASSWORD:-zenmevel}
DATABASE=${ZENMEVEL_MYSQL_DATABASE:-zenmevel_test}
DIR=${ZENMEVEL_MYSQL_DIR:-/tmp/zenmevel-mariadb-$PORT}
SOCKET=$DIR/mysqld.sock

# The server runs as the system user mysql when started by root, as the calling user otherwise.
if [ "$(id -u)" = 0 ]; then RUNAS=mysql; else RUNAS=$(id -un); fi

running() {
    mariadb-admin --no-defaults --socket="$SOCKET" -uroot ping >/dev/null 2>&1
}

start() {
    if running; then
        echo "MariaDB already running on $HOST:$PORT"
    else
        rm -rf "$DIR"
        mkdir -p "$DIR"
        [ "$RUNAS" = mysql ] && chown mysql:mysql "$DIR"
        mariadb-install-db --no-defaults --user="$RUNAS" --datadir="$DIR/data" \
            --auth-root-authentication-method=socket >"$DIR/install.log" 2>&1 \
            || { cat "$DIR/install.log"; exit 1; }
        mariadbd --no-defaults --user="$RUNAS" --datadir="$DIR/data" --socket="$SOCKET" \
            --pid-file="$DIR/mysqld.pid" --port="$PORT" --bind-address="$HOST" \
            --skip-name-resolve --log-error="$DIR/error.log" >/dev/null 2>&1 &
        for i in $(seq 1 60); do
            running && break
            sleep 0.5
        done
        running || { cat "$DIR/error.log"; exit 1; }
    fi
    mariadb --no-defaults --socket="$SOCKET" -uroot <<SQL
CREATE DATABASE IF NOT EXISTS \`$DATABASE\`;
CREATE USER IF NOT EXISTS '$DBUSER'@'localhost' IDENTIFIED BY '$DBPASSWORD';
CREATE USER IF NOT EXISTS '$DBUSER'@'127.0.0.1' IDENTIFIED BY '$DBPASSWORD';
GRANT ALL PRIVILEGES ON *.* TO '$DBUSER'@'localhost';
GRANT ALL PRIVILEGES ON *.* TO '$DBUSER'@'127.0.0.1';
FLUSH PRIVILEGES;
SQL
    echo "MariaDB running on $HOST:$PORT (user $DBUSER, database $DATABASE, data in $DIR)"
}

stop() {
    if running; then
        mariadb-admin --no-defaults --socket="$SOCKET" -uroot shutdown
    elif [ -f "$DIR/mysqld.pid" ]; then
        kill "$(cat "$DIR/mysqld.pid")" 2>/dev/null || true
    fi
    rm -rf "$DIR"
    echo "MariaDB on port $PORT stopped"
}

case "$1" in
    start) start ;;
    stop) stop ;;
    *) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
