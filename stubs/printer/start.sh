#!/bin/sh
# Starts the printer stand-in: Debian's CUPS (packages cups, printer-driver-cups-pdf) with its PDF printer "PDF" as
# the default printer. Mono's System.Drawing printing finds it through libcups on the scheduler's socket
# /run/cups/cups.sock; each job becomes a PDF file in the folder /etc/cups/cups-pdf.conf names (Out, ~/PDF of the
# user who prints). Usage: stubs/printer/start.sh   Runs as root (cupsd, lpadmin).
set -e
if ! lpstat -r | grep -q "scheduler is running"; then
	mkdir -p /run/cups
	cupsd
	for i in 1 2 3 4 5 6 7 8 9 10; do
		lpstat -r | grep -q "scheduler is running" && break
		sleep 1
	done
fi
if ! lpstat -v PDF >/dev/null 2>&1; then
	lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
fi
lpadmin -d PDF
