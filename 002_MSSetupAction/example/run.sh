#!/bin/sh
# Run under stubs/with-stand-ins.sh: creates the membership table in database Shop, runs the install host for the site
# W3SVC/1, virtual directory Shop and the .sql files of app/, then shows what aspnet_regiis got and the rows the files stored.
cd "$(dirname "$0")"
osql.exe /S '.\sqlexpress' /d Shop /E /Q "CREATE TABLE aspnet_Membership (UserId int)"
mono bin/Debug/net48/SetupHost.exe /targetsite=/LM/W3SVC/1 /targetvdir=Shop "/targetdir=$PWD/app" '/db=Data Source=.\sqlexpress;Initial Catalog=Shop;Integrated Security=true'
sleep 1
cat "$WINDOWS_CALLS"
osql.exe /S '.\sqlexpress' /d Shop /E /Q "SELECT * FROM [Setting]"
