#!/usr/bin/env bash
# Starts the local MariaDB server (it stands in for the CMS's SQL Server) and creates the user and databases
# that the tests and the sites use: episerver_test, episerver_cms12 and episerver_cms11 (password episerver).
set -euo pipefail
if ! mysqladmin ping --silent 2>/dev/null; then
  service mariadb start >/dev/null 2>&1 || (mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld && (mysqld_safe >/dev/null 2>&1 &))
  for _ in $(seq 1 60); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi
# one user per database (named as it), so that INFORMATION_SCHEMA shows each user its own tables only
for db in episerver_test episerver_cms12 episerver_cms11; do
  mysql -uroot -e "CREATE DATABASE IF NOT EXISTS $db; CREATE USER IF NOT EXISTS '$db'@'localhost' IDENTIFIED BY 'episerver'; GRANT ALL ON $db.* TO '$db'@'localhost'; FLUSH PRIVILEGES;"
done
