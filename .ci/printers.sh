#!/usr/bin/env bash
# Printers for PrjPrinter's print jobs (019), standing in for the shop's laser and dot-matrix printers:
# a CUPS scheduler with "PDF" (cups-pdf, PDFs in ~/PDF) and "DotMatrix" (raw queue; the small backend
# "dotfile" below writes each job, as sent, to /tmp/dotmatrix.prn).
set -euo pipefail
cat > /usr/lib/cups/backend/dotfile <<'SH'
#!/bin/sh
# CUPS backend: writes a job unchanged to the file named in the device URI (dotfile:/path).
if [ $# -eq 0 ]; then echo 'file dotfile "Unknown" "Raw job to a file"'; exit 0; fi
out="${DEVICE_URI#dotfile:}"
if [ -n "$6" ]; then cat "$6" > "$out"; else cat > "$out"; fi
SH
chmod 755 /usr/lib/cups/backend/dotfile
# lpstat -r answers 0 whether or not the scheduler runs: read what it prints.
running() { lpstat -r 2>/dev/null | grep -q 'is running'; }
if ! running; then
  mkdir -p /run/cups
  cupsd
  for i in $(seq 1 40); do running && break; sleep 0.5; done
fi
lpstat -v PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpstat -v DotMatrix 2>/dev/null | grep -q dotfile || lpadmin -p DotMatrix -v dotfile:/tmp/dotmatrix.prn -E -m raw
