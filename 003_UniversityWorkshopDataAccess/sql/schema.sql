CREATE DATABASE Test
GO
USE Test
GO
CREATE TABLE PRODUCT (
	ProductID int IDENTITY(1,1) PRIMARY KEY,
	Name nvarchar(100),
	Description nvarchar(500),
	Price money,
	Currency nvarchar(10),
	Images bit,
	Category nvarchar(50),
	Status nvarchar(50),
	PostDate datetime
)
GO
CREATE DATABASE LQSdataBase
GO
USE LQSdataBase
GO
CREATE TABLE [USER] (
	UserID int IDENTITY(1,1) PRIMARY KEY,
	State int,
	PasswordHash nvarchar(50),
	FirstName nvarchar(50),
	LastName nvarchar(50),
	Gender nchar(1),
	Birthday datetime,
	Email nvarchar(100) UNIQUE,
	Phone int,
	MovilePhone int,
	Department nvarchar(50),
	City nvarchar(50)
)
GO
