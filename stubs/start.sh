#!/usr/bin/env bash
# Prepares this machine and starts the stand-ins: the web service (stubs/DairyService) at the app's own
# address, http://dairyservice.example/ (127.0.0.1 port 80), and smtp4dev as the mail server
# (SMTP with STARTTLS on localhost:2525, received mail at http://127.0.0.1:5080/api/messages).
# Each run starts both afresh, with the service's seeded state.
set -euo pipefail
cd "$(dirname "$0")/.."
state="$PWD/stubs/.run"
mkdir -p "$state"

command -v openssl >/dev/null && command -v update-ca-certificates >/dev/null && command -v curl >/dev/null ||
  { apt-get update && apt-get install -y openssl ca-certificates curl; }

# The setting that points the app at this machine.
grep -q "dairyservice.example" /etc/hosts || echo "127.0.0.1 dairyservice.example" >> /etc/hosts

# A certificate for localhost, trusted by this machine, for the mail server's STARTTLS.
[ -f "$state/localhost.key" ] || openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
  -addext "subjectAltName=DNS:localhost" -keyout "$state/localhost.key" -out "$state/localhost.crt" 2>/dev/null
if ! cmp -s "$state/localhost.crt" /usr/local/share/ca-certificates/dairy-mail-localhost.crt; then
  cp "$state/localhost.crt" /usr/local/share/ca-certificates/dairy-mail-localhost.crt
  update-ca-certificates >/dev/null 2>&1
fi

pkill -f "DairyService.dll|smtp4dev" || true
while pgrep -f "DairyService.dll|smtp4dev" >/dev/null; do sleep 0.2; done
dotnet tool restore >/dev/null
dotnet build stubs/DairyService -c Release -o "$state/service" >/dev/null

setsid nohup dotnet "$state/service/DairyService.dll" --urls http://127.0.0.1:80 > "$state/service.log" 2>&1 &
setsid nohup dotnet tool run smtp4dev --smtpport=2525 --tlsmode=StartTls --tlscertificate="$state/localhost.crt" \
  --tlscertificateprivatekey="$state/localhost.key" --db="" --imapport="" --pop3port="" --urls=http://127.0.0.1:5080 \
  > "$state/mail.log" 2>&1 &

for _ in $(seq 1 120); do
  if curl -sf http://dairyservice.example/api/Country/GetCountries >/dev/null && curl -sf http://127.0.0.1:5080/api/messages >/dev/null; then
    echo "stand-ins started: service http://dairyservice.example/, mail http://127.0.0.1:5080/api/messages"
    exit 0
  fi
  sleep 1
done
echo "stand-ins did not start; see $state/service.log and $state/mail.log" >&2
exit 1
