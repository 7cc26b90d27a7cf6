-- OdinFeed: the tables and procedures the chart data page reads. Safe to run again.
CREATE DATABASE IF NOT EXISTS OdinFeed;
USE OdinFeed;
CREATE USER IF NOT EXISTS 'odinfe'@'localhost' IDENTIFIED BY 'odinfe';
GRANT EXECUTE ON OdinFeed.* TO 'odinfe'@'localhost';

CREATE TABLE IF NOT EXISTS MarketTickInfo (nMarketSegmentId INT, nToken INT, nLastUpdateTime INT,
    nLastTradedPrice INT, nLastTradedQuantity INT, nTotalQuantityTraded INT, nValue INT);
CREATE TABLE IF NOT EXISTS HistoricTickInfo (nMarketSegmentId INT, nToken INT, nChartType INT,
    nLastUpdateTime INT, sData VARCHAR(4000));
CREATE TABLE IF NOT EXISTS HistoricDataCD (nMarketSegmentId INT, nToken INT, sSymbol VARCHAR(50),
    sContinuous VARCHAR(50), nChartType INT, nLastUpdateTime INT, sData VARCHAR(4000));

CREATE OR REPLACE PROCEDURE stp_GetMarketTickInfoForChart(MarketSegment INT, Token INT, LastUpdateTime INT, IntradayHistoric INT)
    SELECT nLastUpdateTime, nLastTradedPrice, nLastTradedQuantity FROM MarketTickInfo
    WHERE nMarketSegmentId = MarketSegment AND nToken = Token AND nLastUpdateTime > LastUpdateTime
    ORDER BY nLastUpdateTime;

CREATE OR REPLACE PROCEDURE stp_GetHistoricTickInfoForChart(MarketSegment INT, Token INT, LastUpdateTime INT, ChartType INT, Records INT)
    SELECT nLastUpdateTime, sData FROM HistoricTickInfo
    WHERE nMarketSegmentId = MarketSegment AND nToken = Token AND nLastUpdateTime > LastUpdateTime
    AND nChartType = ChartType ORDER BY nLastUpdateTime LIMIT Records;

CREATE OR REPLACE PROCEDURE stp_GetHistoricDataCD(MarketSegment INT, Token INT, LastUpdateTime INT, Symbol VARCHAR(50),
    Continuous VARCHAR(50), ChartType INT, Records INT)
    SELECT nLastUpdateTime, sData FROM HistoricDataCD
    WHERE nMarketSegmentId = MarketSegment AND nToken = Token AND nLastUpdateTime > LastUpdateTime
    AND sSymbol = Symbol AND sContinuous = Continuous AND nChartType = ChartType ORDER BY nLastUpdateTime LIMIT Records;

CREATE OR REPLACE PROCEDURE stp_GetMarketTickInfoForExpiryStrategy(MarketSegment INT, Token INT, LastUpdateTime INT)
    SELECT nLastUpdateTime, nTotalQuantityTraded, nValue FROM MarketTickInfo
    WHERE nMarketSegmentId = MarketSegment AND nToken = Token AND nLastUpdateTime > LastUpdateTime
    ORDER BY nLastUpdateTime;
