-- Silverpop connector schema 4.1.0: the shared table of the marketing connectors' schema versions.
CREATE TABLE IF NOT EXISTS tblMarketingConnectorsVersion (
    Id NVARCHAR(50) NOT NULL PRIMARY KEY,
    Version NVARCHAR(50) NOT NULL
);
GO
INSERT INTO tblMarketingConnectorsVersion (Id, Version) VALUES ('bb6e2ff2-ba56-442b-9bc2-5077ef8c273b', '4.1.0')
    ON DUPLICATE KEY UPDATE Version = VALUES(Version);
