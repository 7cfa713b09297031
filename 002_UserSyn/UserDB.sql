-- UserSyn's database, in SQLite's dialect for the SQL Server Compact stand-in (stubs/System.Data.SqlServerCe).
CREATE TABLE UserInfo (
    UserID INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName NVARCHAR(50),
    Phone NVARCHAR(20),
    Email NVARCHAR(50)
);
