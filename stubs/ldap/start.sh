#!/bin/sh
# Starts the Active Directory stand-in: Debian's slapd (packages slapd, ldap-utils) on
# 127.0.0.1, port 3890 unless given, with the schema, root DSE and directory of this folder.
# Usage: stubs/ldap/start.sh [run-folder] [port]   Stop: kill "$(cat <run-folder>/slapd.pid)"
set -e
LDAP=$(cd "$(dirname "$0")" && pwd)
RUN=${1:-/tmp/sitekeeper-ldap}
PORT=${2:-3890}
if [ -f "$RUN/slapd.pid" ] && kill -0 "$(cat "$RUN/slapd.pid")" 2>/dev/null; then
	exit 0
fi
rm -rf "$RUN"
mkdir -p "$RUN/data"
sed -e "s|@LDAP@|$LDAP|g" -e "s|@RUN@|$RUN|g" "$LDAP/slapd.conf" > "$RUN/slapd.conf"
slapadd -q -f "$RUN/slapd.conf" -l "$LDAP/directory.ldif"
slapd -f "$RUN/slapd.conf" -h "ldap://127.0.0.1:$PORT/"
for i in 1 2 3 4 5 6 7 8 9 10; do
	if ldapsearch -x -H "ldap://127.0.0.1:$PORT/" -s base -b "" >/dev/null 2>&1; then
		exit 0
	fi
	sleep 1
done
echo "slapd did not answer on 127.0.0.1:$PORT" >&2
exit 1
