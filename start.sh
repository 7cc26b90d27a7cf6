#!/bin/sh
# Runs the site on http://127.0.0.1:8080/: nginx hands each request to Mono's ASP.NET host.
cd "$(dirname "$0")"
fastcgi-mono-server4 --applications=/:src/apps/OdinFE_New --socket=tcp:127.0.0.1:9000 &
exec nginx -p "$PWD/" -c nginx.conf -g 'daemon off;'
