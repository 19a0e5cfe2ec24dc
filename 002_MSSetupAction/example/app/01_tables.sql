CREATE TABLE [Setting] (Name nvarchar(50) PRIMARY KEY, Value nvarchar(200))
GO
