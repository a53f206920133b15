#!/usr/bin/env bash
# Builds and runs the service on Mono with its PostgreSQL database and Redis, on this machine.
#   ./run.sh start   installs what is missing, builds, starts everything and prints the service's address
#   ./run.sh test    the same, then runs the tests (and stops everything): ends with "N passed, N failed"
#   ./run.sh stop    stops what start left running
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$(pwd)
. ./settings.env
RUN=$ROOT/.run
PGBIN=/usr/lib/postgresql/15/bin
export MONO_IOMAP=all

install() {
  local missing=()
  command -v mono >/dev/null || missing+=(mono-complete)
  command -v fastcgi-mono-server4 >/dev/null || missing+=(mono-fastcgi-server4)
  command -v nginx >/dev/null || missing+=(nginx-light)
  [ -x $PGBIN/postgres ] || missing+=(postgresql)
  [ -f /usr/share/postgresql/15/extension/orafce.control ] || missing+=(postgresql-15-orafce)
  command -v redis-server >/dev/null || missing+=(redis-server)
  command -v openssl >/dev/null || missing+=(openssl)
  command -v curl >/dev/null || missing+=(curl)
  if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
  fi
}

build() {
  dotnet build Service.csproj -nologo -v q -clp:ErrorsOnly\;NoSummary
  dotnet build stubs/Platforms/Platforms.csproj -nologo -v q -clp:ErrorsOnly\;NoSummary
}

pg() { runuser -u postgres -- "$@"; }

start_db() {
  mkdir -p "$RUN"
  chown postgres "$RUN"
  if [ ! -f "$RUN/pg/PG_VERSION" ]; then
    pg $PGBIN/initdb -D "$RUN/pg" -A trust -E UTF8 --locale=C.UTF-8 >/dev/null
  fi
  if ! pg $PGBIN/pg_ctl -D "$RUN/pg" status >/dev/null 2>&1; then
    pg $PGBIN/pg_ctl -D "$RUN/pg" -l "$RUN/pg.log" -w \
      -o "-h $HOST -p $PG_PORT -k $RUN" start >/dev/null
  fi
  pg psql -h $HOST -p $PG_PORT -d postgres -qtAc "select 1 from pg_roles where rolname='$DB_USER'" | grep -q 1 ||
    pg psql -h $HOST -p $PG_PORT -d postgres -qc "create role $DB_USER login password '$DB_PASSWORD'"
  pg psql -h $HOST -p $PG_PORT -d postgres -qc "alter role $DB_USER superuser"
  pg psql -h $HOST -p $PG_PORT -d postgres -qc "drop database if exists $DB_NAME with (force)"
  pg psql -h $HOST -p $PG_PORT -d postgres -qc "create database $DB_NAME owner $DB_USER"
  pg psql -h $HOST -p $PG_PORT -d $DB_NAME -qc "create extension orafce"
  pg psql -h $HOST -p $PG_PORT -d $DB_NAME -qc "alter database $DB_NAME set search_path = public, oracle, pg_catalog"
  PGPASSWORD=$DB_PASSWORD psql -h $HOST -p $PG_PORT -U $DB_USER -d $DB_NAME -q -v ON_ERROR_STOP=1 -f db/schema.sql >/dev/null
  PGPASSWORD=$DB_PASSWORD psql -h $HOST -p $PG_PORT -U $DB_USER -d $DB_NAME -q -v ON_ERROR_STOP=1 -f db/data.sql >/dev/null
  PGPASSWORD=$DB_PASSWORD psql -h $HOST -p $PG_PORT -U $DB_USER -d $DB_NAME -qc "update gm_pay_account set ret_service = replace(ret_service, '127.0.0.1:8089', '$HOST:$STUB_PORT'); update gm_douyin_acct set other1 = replace(other1, '127.0.0.1:8089', '$HOST:$STUB_PORT')" >/dev/null
}

# The WeChat Pay client certificate, which the refund loads from D:\cert\apiclient_cert.p12 with the
# merchant id as password: under MONO_IOMAP, D:/cert/ in the working folder (the tests': tests/bin).
cert() {
  if [ ! -f "$RUN/apiclient_cert.p12" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -keyout "$RUN/cert.key" -out "$RUN/cert.pem" -days 3650 -subj /CN=soldafen 2>/dev/null
    openssl pkcs12 -export -legacy -in "$RUN/cert.pem" -inkey "$RUN/cert.key" -out "$RUN/apiclient_cert.p12" -passout "pass:$(
      PGPASSWORD=$DB_PASSWORD psql -h $HOST -p $PG_PORT -U $DB_USER -d $DB_NAME -tAc "select partner from gm_pay_account where acct_id = 1")"
  fi
  for dir in . tests/bin; do mkdir -p "$dir/D:/cert" && cp "$RUN/apiclient_cert.p12" "$dir/D:/cert/"; done
}

start_redis() {
  redis-cli -h $HOST -p $REDIS_PORT ping >/dev/null 2>&1 ||
    redis-server --bind $HOST --port $REDIS_PORT --save "" --daemonize yes --logfile "$RUN/redis.log" >/dev/null
}

# The settings of this machine, beside Web.config: the encrypted connection string and Redis.
local_config() {
  local conn="Host=$HOST;Port=$PG_PORT;Database=$DB_NAME;Username=$DB_USER;Password=$DB_PASSWORD"
  local enc
  enc=$(csharp -r:bin/TWays.dll -e "print(TWays.Utils.AESEncrypt(\"$conn\"));")
  cat > local.config <<XML
<appSettings>
  <add key="ConnectionString" value="$enc" />
  <add key="RedisServer" value="$HOST:$REDIS_PORT" />
  <add key="ElmServiceUrl" value="http://$HOST:$HTTP_PORT" />
  <add key="MtServiceUrl" value="http://$HOST:$HTTP_PORT" />
  <add key="ELMUrl" value="http://$HOST:$STUB_PORT/elm/" />
  <add key="ELMOAuthUrl" value="http://$HOST:$STUB_PORT/elm/oauth/token" />
  <add key="MTUrl" value="http://$HOST:$STUB_PORT/mt/" />
  <add key="SAP_API_URL" value="http://$HOST:$STUB_PORT/sap/{0}" />
</appSettings>
XML
}

# The stand-in for the outside platforms (stubs/Platforms).
start_platforms() {
  pkill -f "Platforms.exe $HOST:$STUB_PORT" 2>/dev/null || true
  nohup mono stubs/Platforms/bin/Platforms.exe $HOST:$STUB_PORT >"$RUN/platforms.log" 2>&1 &
  for _ in $(seq 30); do
    curl -s -o /dev/null "http://$HOST:$STUB_PORT/" && break
    sleep 0.5
  done
}

start_web() {
  pkill -f "fastcgi-mono-server4.exe.*$FCGI_PORT" 2>/dev/null || true
  nohup fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:$HOST:$FCGI_PORT /logfile="$RUN/fastcgi.log" \
    >"$RUN/fastcgi.out" 2>&1 &
  sed -e "s|@ROOT@|$ROOT|g; s|@RUN@|$RUN|g; s|@HOST@|$HOST|g; s|@HTTP_PORT@|$HTTP_PORT|g; s|@FCGI_PORT@|$FCGI_PORT|g" \
    nginx.conf > "$RUN/nginx.conf"
  [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
  nginx -c "$RUN/nginx.conf"
  for _ in $(seq 60); do
    curl -sf "http://$HOST:$HTTP_PORT/WebService.asmx/HelloWorld" -d '' >/dev/null && break
    sleep 1
  done
}

case "${1:-start}" in
  start)
    install; build; start_db; cert; start_redis; start_platforms; local_config; start_web
    echo "Service: http://$HOST:$HTTP_PORT/WebService.asmx  http://$HOST:$HTTP_PORT/ApiService.asmx"
    ;;
  test)
    trap '"$0" stop' EXIT
    install; build; start_db; cert; start_redis; start_platforms; local_config; start_web
    dotnet build tests/Tests.csproj -nologo -v q -clp:ErrorsOnly\;NoSummary
    runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
    set +e
    mono "$runner" tests/bin/Soldafen.Tests.dll -parallel none | tee "$RUN/test.log"
    set -e
    summary=$(grep -E "Total: [0-9]+" "$RUN/test.log" | tail -1)
    total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
    failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
    errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
    skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
    echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
    [ "$((failed + errors))" -eq 0 ] && [ "$total" -gt 0 ]
    ;;
  stop)
    [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -s stop 2>/dev/null || true
    pkill -f "fastcgi-mono-server4.exe.*$FCGI_PORT" || true
    pkill -f "Platforms.exe $HOST:$STUB_PORT" || true
    redis-cli -h $HOST -p $REDIS_PORT shutdown nosave 2>/dev/null || true
    pg $PGBIN/pg_ctl -D "$RUN/pg" stop -m fast >/dev/null 2>&1 || true
    ;;
esac
