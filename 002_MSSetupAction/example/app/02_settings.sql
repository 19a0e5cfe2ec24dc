INSERT INTO [Setting] (Name, Value) VALUES (N'Version', N'1.0')
GO
INSERT INTO [Setting] (Name, Value) VALUES (N'Theme', N'Default')
GO
