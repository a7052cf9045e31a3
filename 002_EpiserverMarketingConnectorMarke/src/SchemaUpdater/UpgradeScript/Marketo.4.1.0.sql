-- Marketo connector 4.1.0: the connectors' version table, and this connector's version (Id = MarketoConnector.Id).
CREATE TABLE IF NOT EXISTS tblMarketingConnectorsVersion (
    Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    Version NVARCHAR(50) NOT NULL
)
GO
INSERT INTO tblMarketingConnectorsVersion (Id, Version) VALUES ('ad735fbd-a65e-45c3-b9fd-a0ee2fd8ad86', '4.1.0')
    ON DUPLICATE KEY UPDATE Version = '4.1.0'
GO
