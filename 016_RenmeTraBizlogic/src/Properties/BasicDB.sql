-- Basic configuration database (Area\<code>\BasicDB\ZJOpenGC.db3), made at first run by
-- global/ProjectTemplate.cs when no basic database is installed. Frame_Config values are written
-- encoded with CryptData (key = ConfigName) from BasicDB.settings.
CREATE TABLE Frame_Config (ID INTEGER PRIMARY KEY AUTOINCREMENT, ConfigName TEXT, ConfigValue TEXT);
CREATE TABLE DQBasicInfo (id INTEGER PRIMARY KEY AUTOINCREMENT, SoftWare TEXT, SoftWareName TEXT, FileSuffix TEXT, AllTBFilter TEXT, AllZBFilter TEXT, AllKZJFilter TEXT, AllXMType TEXT, CheckBSType TEXT, CheckBSInfo TEXT, WebServiceIP1 TEXT, WebServiceIP2 TEXT);
CREATE TABLE AllowFBList (ID INTEGER PRIMARY KEY AUTOINCREMENT, FBCode TEXT, NaviType TEXT, TempType TEXT, FileFilterType TEXT);
CREATE TABLE KaiBiaoInfo (id INTEGER PRIMARY KEY AUTOINCREMENT, SoftWare TEXT, BiaoDuanType TEXT, DataType TEXT, TempType TEXT);
CREATE TABLE FileFilterInfo (ID INTEGER PRIMARY KEY AUTOINCREMENT, DisplayType TEXT, FileFilterType TEXT, FileFilter TEXT);
CREATE TABLE XFKBInfo (ID INTEGER PRIMARY KEY AUTOINCREMENT, UseZBTempCode TEXT);
CREATE TABLE SaveItems (ID INTEGER PRIMARY KEY AUTOINCREMENT, SaveItemsType TEXT);
CREATE TABLE NaviInfo (ID INTEGER PRIMARY KEY AUTOINCREMENT, NaviType TEXT);
CREATE TABLE PdfOpenTypeSwitch (ID INTEGER PRIMARY KEY AUTOINCREMENT);
INSERT INTO DQBasicInfo (SoftWare, SoftWareName) VALUES ('测试', '测试地区');
