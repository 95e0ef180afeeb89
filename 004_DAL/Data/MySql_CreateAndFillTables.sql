-- Job database of the Media Server for MySQL / MariaDB, database version 0.29.
-- DataBaseSupport.CreateDbTables runs this script on the database of the configured connection.
-- Flags are TINYINT(4) and ids INT (DbContext reads them as sbyte and int).

CREATE TABLE `MainConfiguration` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `Key` VARCHAR(50) NOT NULL,
  `Value` VARCHAR(255) NOT NULL DEFAULT '',
  `Encrypted` TINYINT(4) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`),
  UNIQUE KEY `UX_MainConfiguration_Key` (`Key`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `Job` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `JobName` VARCHAR(80) NOT NULL,
  `Description` LONGTEXT NULL,
  `DefaultDestinationDirectory` LONGTEXT NULL,
  `Enabled` TINYINT(4) NOT NULL DEFAULT 0,
  `ChangeCount` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `Transformation` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `JobID` INT NOT NULL,
  `SequenceNumber` INT NOT NULL DEFAULT 0,
  `TransformationDefName` VARCHAR(255) NOT NULL,
  `TransformationName` VARCHAR(50) NOT NULL DEFAULT '',
  `Description` LONGTEXT NULL,
  `AutoLink` TINYINT(4) NOT NULL DEFAULT 0,
  `DestinationDirectory` LONGTEXT NULL,
  `FileName` LONGTEXT NULL,
  `PollingInterval` DATETIME NULL,
  `DependentTransformationID` INT NULL,
  `AuthenticationEnabled` TINYINT(4) NULL DEFAULT 0,
  `UserId` VARCHAR(255) NULL,
  `Password` VARCHAR(255) NULL,
  `CheckSourceTimestamp` TINYINT(4) NULL DEFAULT 0,
  PRIMARY KEY (`ID`),
  KEY `IX_Transformation_JobID` (`JobID`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `Source` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `TransformationID` INT NOT NULL,
  `SequenceNumber` INT NOT NULL DEFAULT 0,
  `SourceName` VARCHAR(50) NOT NULL DEFAULT '',
  `AutoLink` TINYINT(4) NOT NULL DEFAULT 0,
  `SourcePath` LONGTEXT NULL,
  `Esi` TINYINT(4) NOT NULL DEFAULT 0,
  `EsiXpath` VARCHAR(260) NULL,
  `EsiRegexp` VARCHAR(255) NULL,
  `EsiNaming` VARCHAR(255) NULL,
  `AuthenticationEnabled` TINYINT(4) NOT NULL DEFAULT 0,
  `UserId` VARCHAR(255) NULL,
  `PassWord` VARCHAR(255) NULL,
  `ProxyEnabled` TINYINT(4) NOT NULL DEFAULT 0,
  `ProxyAddress` VARCHAR(255) NULL,
  `ProxyPort` INT NULL,
  `ProxyAuthenticationEnabled` TINYINT(4) NOT NULL DEFAULT 0,
  `ProxyUserName` VARCHAR(255) NULL,
  `ProxyPassword` VARCHAR(255) NULL,
  `TimeoutSec` INT NOT NULL DEFAULT 0,
  `LastFetched` DATETIME NULL,
  `Server` VARCHAR(255) NULL,
  `ServerPort` INT NULL,
  `Database` VARCHAR(255) NULL,
  `DatabasePassword` VARCHAR(255) NULL,
  `Workgroupfile` VARCHAR(260) NULL,
  `DatabaseType` VARCHAR(50) NULL,
  `TwitterAccountID` INT NULL,
  `Kind` VARCHAR(255) NULL,
  PRIMARY KEY (`ID`),
  KEY `IX_Source_TransformationID` (`TransformationID`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `Filter` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `TransformationID` INT NOT NULL,
  `FilterDefName` VARCHAR(255) NOT NULL,
  `SequenceNumber` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`),
  KEY `IX_Filter_TransformationID` (`TransformationID`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `Property` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `FilterDefName` VARCHAR(255) NOT NULL,
  `PropertyDefName` VARCHAR(255) NOT NULL,
  `FilterID` INT NOT NULL,
  `PropertyValue` LONGTEXT NULL,
  PRIMARY KEY (`ID`),
  KEY `IX_Property_FilterID` (`FilterID`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `PropertyDefault` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `FilterDefName` VARCHAR(255) NOT NULL,
  `PropertyDefName` VARCHAR(255) NOT NULL,
  `DefaultValue` LONGTEXT NULL,
  PRIMARY KEY (`ID`),
  KEY `IX_PropertyDefault_Names` (`FilterDefName`(100), `PropertyDefName`(100))
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `ResultLog` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `TransformationID` INT NOT NULL,
  `DateTime` DATETIME NOT NULL,
  `Info` LONGTEXT NULL,
  `Severity` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`),
  KEY `IX_ResultLog_TransformationID` (`TransformationID`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `EventLog` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `DateTime` DATETIME NOT NULL,
  `Info` VARCHAR(255) NOT NULL DEFAULT '',
  `Data` LONGTEXT NULL,
  `Severity` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `ExecutedItem` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `TransformationID` INT NOT NULL,
  `UniqueID` VARCHAR(255) NOT NULL,
  `ExecutionDate` DATETIME NOT NULL,
  PRIMARY KEY (`ID`),
  KEY `IX_ExecutedItem_TransformationID` (`TransformationID`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `TwitterAccount` (
  `ID` INT NOT NULL AUTO_INCREMENT,
  `AccountName` VARCHAR(50) NOT NULL,
  `AccessToken` VARCHAR(255) NULL,
  `AccessTokenSecret` VARCHAR(255) NULL,
  PRIMARY KEY (`ID`)
) DEFAULT CHARSET=utf8mb4;

-- Settings (keys are the names of DTO.Enums.MainConfigKey). An encrypted value given as np$<text> is
-- encrypted by BL.MainConfiguration.ReplaceUnencryptedValues; [COMMONAPPDATA] is replaced by
-- BL.MainConfiguration.ReplaceSpecialFolders with the common application-data folder, where the DAL build
-- makes the four folders. The Twitter consumer key and secret are those of the local Twitter stand-in
-- (stubs/SocialService/sample-data.json).
INSERT INTO `MainConfiguration` (`Key`, `Value`, `Encrypted`) VALUES
  ('DatabaseVersion', '0.29', 0),
  ('JobChangeCount', '0', 0),
  ('JobChangePollingInterval', '10', 0),
  ('ServiceConnectTimestamp', '0', 0),
  ('CacheDirectory', '[COMMONAPPDATA]/Cylerio/Media Server/Cache', 0),
  ('CacheExpiringTime', '1439999', 0),
  ('InternetCacheDirectory', '/tmp/MediaServer/InternetCache', 0),
  ('ExportDirectory', '[COMMONAPPDATA]/Cylerio/Media Server/Export', 0),
  ('Filters', '[COMMONAPPDATA]/Cylerio/Media Server/Filters', 0),
  ('PublicationDirectory', '[COMMONAPPDATA]/Cylerio/Media Server/Publication', 0),
  ('MaxLogSize', '-1', 0),
  ('SourceReadTimeOut', '30', 0),
  ('DisplayAuthenticationSettings', 'N', 0),
  ('DisplayProxySettings', 'N', 0),
  ('TwitterConsumerKey', 'local-consumer-key', 0),
  ('TwitterConsumerSecret', 'local-consumer-secret', 0),
  ('ConsumptionEnabled', 'Y', 0),
  ('ConsumptionKey', 'np$http://127.0.0.1/license', 1),
  ('FacebookUrl', 'https://connect-api.example/getPosts/', 0),
  ('WidgetApiKey', '', 0),
  ('ChromiumLocation', '/usr/bin/chromium', 0);

-- Stored defaults that differ from the built-in ones in DAL.PropertyDef (DataBaseSupport 0.15 to 0.16);
-- PropertyDef seeds the other pairs on its first load.
INSERT INTO `PropertyDefault` (`FilterDefName`, `PropertyDefName`, `DefaultValue`) VALUES
  ('FacebookGraphApi', 'FacebookGraphParameter', 'me?fields=id,name,posts.fields(story)');
