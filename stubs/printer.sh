#!/usr/bin/env bash
# Stand-in for the printer that the barcode control demo's Print and PrintPreview use: Debian's
# CUPS with its cups-pdf queue, which writes each print job to a PDF file in $HOME/PDF.
# Starts cupsd when it is not running, adds the queue PDF once and makes it the default.
# Needs the packages cups and printer-driver-cups-pdf, and root.
set -euo pipefail

if [ "$(lpstat -r)" != "scheduler is running" ]; then
  cupsd
  for i in $(seq 50); do
    [ "$(lpstat -r)" = "scheduler is running" ] && break
    sleep 0.2
  done
fi

if ! lpstat -p PDF > /dev/null 2>&1; then
  lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E
fi
lpoptions -d PDF > /dev/null
