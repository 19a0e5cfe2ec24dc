#!/bin/bash
# Runs a command with the stand-ins started: the Kerberos realm (kerberos/realm.sh), the SQL Server stand-in (SqlServer/)
# with 003's schema loaded by osql, osql.exe on PATH and SystemRoot at windows/; stops them after.
# Usage: stubs/with-stand-ins.sh CMD [ARGS...]
set -e
STUBS=$(cd "$(dirname "$0")" && pwd)
T=$(mktemp -d)
trap 'kill $SQL_PID $KDC_PID; kdestroy; rm -rf "$T" "$KRB5_DIR"' EXIT
dotnet build "$STUBS/SqlServer/SqlServer.csproj" -v q --nologo -o "$T/sqlserver" >/dev/null
mkdir "$T/bin"
mcs -r:System.Data -out:"$T/osql.exe" "$STUBS/SqlServer/osql.cs" >/dev/null
printf '#!/bin/sh\nexec mono %s/osql.exe "$@"\n' "$T" > "$T/bin/osql.exe"
chmod +x "$T/bin/osql.exe"
. "$STUBS/kerberos/realm.sh"
dotnet "$T/sqlserver/SqlServer.dll" "$T/data" & SQL_PID=$!
export PATH="$T/bin:$PATH" SystemRoot="$STUBS/windows" WINDOWS_CALLS="$T/windows.log"
until (: </dev/tcp/127.0.0.1/14330) 2>/dev/null; do kill -0 $SQL_PID; sleep 0.2; done
osql.exe /S '.\sqlexpress' /E /i "$STUBS/../003_UniversityWorkshopDataAccess/sql/schema.sql" >/dev/null
"$@"
