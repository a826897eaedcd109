#!/usr/bin/env bash
# Prepares this machine and starts the stand-ins: the web service (stubs/DairyService) at the app's own
# address, http://dairyservice.example/ (127.0.0.1 port 80), and Debian's aiosmtpd as the mail server
# (SMTP with STARTTLS on localhost:2525, each received message a file in stubs/.run/mail/new/).
# Each run stops the stand-ins its last run started (by their saved ids) and starts both afresh,
# with the service's seeded state and an empty mailbox.
set -euo pipefail
cd "$(dirname "$0")/.."
state="$PWD/stubs/.run"
mkdir -p "$state"

command -v openssl >/dev/null && command -v update-ca-certificates >/dev/null && command -v curl >/dev/null &&
  /usr/bin/python3 -c "import aiosmtpd" 2>/dev/null ||
  { apt-get update && apt-get install -y openssl ca-certificates curl python3-aiosmtpd; }

# The setting that points the app at this machine.
grep -q "dairyservice.example" /etc/hosts || echo "127.0.0.1 dairyservice.example" >> /etc/hosts

# A certificate for localhost, trusted by this machine, for the mail server's STARTTLS.
[ -f "$state/localhost.key" ] || openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
  -addext "subjectAltName=DNS:localhost" -keyout "$state/localhost.key" -out "$state/localhost.crt" 2>/dev/null
if ! cmp -s "$state/localhost.crt" /usr/local/share/ca-certificates/dairy-mail-localhost.crt; then
  cp "$state/localhost.crt" /usr/local/share/ca-certificates/dairy-mail-localhost.crt
  update-ca-certificates >/dev/null 2>&1
fi

for pidfile in "$state/service.pid" "$state/mail.pid"; do
  [ -f "$pidfile" ] || continue
  pid=$(cat "$pidfile")
  kill "$pid" 2>/dev/null || true
  while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
  rm -f "$pidfile"
done
rm -rf "$state/mail"
dotnet build stubs/DairyService -c Release -o "$state/service" >/dev/null

setsid nohup dotnet "$state/service/DairyService.dll" --urls http://127.0.0.1:80 > "$state/service.log" 2>&1 &
echo $! > "$state/service.pid"
setsid nohup /usr/bin/python3 -m aiosmtpd -n -l localhost:2525 --tlscert "$state/localhost.crt" --tlskey "$state/localhost.key" \
  -c aiosmtpd.handlers.Mailbox "$state/mail" > "$state/mail.log" 2>&1 &
echo $! > "$state/mail.pid"

for _ in $(seq 1 120); do
  if curl -sf http://dairyservice.example/api/Country/GetCountries >/dev/null && (exec 3<>/dev/tcp/localhost/2525) 2>/dev/null; then
    echo "stand-ins started: service http://dairyservice.example/, mail smtp://localhost:2525 into $state/mail/new/"
    exit 0
  fi
  sleep 1
done
echo "stand-ins did not start; see $state/service.log and $state/mail.log" >&2
exit 1
