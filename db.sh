#!/bin/sh
# Readies MariaDB for the server and its tests: installs it when missing, starts it, creates the
# databases zaltatro and zaltatro_test and their user, and loads the schema into an empty zaltatro.
set -e
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null 2>&1 && ! command -v mysqld >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql -e "CREATE DATABASE IF NOT EXISTS zaltatro; CREATE DATABASE IF NOT EXISTS zaltatro_test;
CREATE USER IF NOT EXISTS 'zaltatro'@'localhost' IDENTIFIED BY 'zaltatro';
CREATE USER IF NOT EXISTS 'zaltatro'@'127.0.0.1' IDENTIFIED BY 'zaltatro';
GRANT ALL ON zaltatro.* TO 'zaltatro'@'localhost'; GRANT ALL ON zaltatro_test.* TO 'zaltatro'@'localhost';
GRANT ALL ON zaltatro.* TO 'zaltatro'@'127.0.0.1'; GRANT ALL ON zaltatro_test.* TO 'zaltatro'@'127.0.0.1';"
if [ -z "$(mysql -N -e "SHOW TABLES FROM zaltatro LIKE 'users'")" ]; then
    mysql zaltatro < Zaltatro/database.sql
fi
