#!/bin/bash
# Tests of the chart data page through the started site, on a freshly loaded schema.
cd "$(dirname "$0")/.."
dotnet build -v q src/apps/OdinFE_New > /tmp/odinfe-build.log || { cat /tmp/odinfe-build.log; exit 1; }
mariadb -e 'DROP DATABASE IF EXISTS OdinFeed' && mariadb < src/db/OdinFeed.sql || exit 1
mariadb OdinFeed -e "INSERT INTO MarketTickInfo VALUES (1,22,50,1,1,1,1),(1,22,100,2500,10,700,17),(1,22,101,2510,5,705,18);
INSERT INTO HistoricTickInfo VALUES (1,22,3,200,'a'),(1,22,4,201,'x'),(1,22,3,202,'b'),(1,22,3,203,'c');
INSERT INTO HistoricDataCD VALUES (1,22,'','C1',3,300,'d'),(1,22,'','C2',3,301,'x'),(1,22,'','C1',3,302,'e')"
log=src/apps/OdinFE_New/App_Data/Logs
rm -rf $log
setsid ./start.sh > /tmp/odinfe-start.log 2>&1 & pid=$!
trap 'kill -- -$pid' EXIT
for i in $(seq 60); do curl -sf -o /dev/null 127.0.0.1:8080/chartdata.aspx && break; sleep 1; done
pass=0 fail=0
check() { # name, query, expected body
    got=$(curl -s "http://127.0.0.1:8080/chartdata.aspx?MarketSegment=1&LastUpdateTime=60&$2")
    if [ "$got" == "$3" ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL $1: '$got'"; fi
}
check live 'Token=22&TypeOfData=1' $'100|2500|10\r\n101|2510|5'
check historic 'Token=22&TypeOfData=2&ChartType=3&Records=2' $'200|a\r\n202|b'
check cd 'Token=22&TypeOfData=3&ChartType=3&Records=5&Continuous=C1' $'300|d\r\n302|e'
check expiry 'Token=22&TypeOfData=4' $'100|700|17\r\n101|705|18'
check separators 'Token=22&TypeOfData=4&colsep=,&rowsep=;' '100,700,17;101,705,18'
check 'no rows' 'Token=99&TypeOfData=1' ''
check 'bad number' 'Token=abc&TypeOfData=1' ''
seq 100 | xargs -P 50 -I{} curl -s -o /dev/null '127.0.0.1:8080/chartdata.aspx?Token=abc&TypeOfData=1' # logged at once
[ "$(grep -c 'Page_Load System.FormatException' $log/FE_*.log)" == 101 ] && pass=$((pass+1)) || { fail=$((fail+1)); echo 'FAIL bad numbers not all logged'; }
echo "$pass passed, $fail failed"
[ $fail == 0 ]
