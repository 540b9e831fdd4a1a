CREATE TABLE [Users] ([UserId] int IDENTITY(1,1) PRIMARY KEY, [Name] nvarchar(50) UNIQUE, [Password] nvarchar(50));
CREATE TABLE [ShopType] ([ShopTypeId] int IDENTITY(1,1) PRIMARY KEY, [Name] nvarchar(50), [FlagName] nvarchar(50));
CREATE TABLE [Shop] ([ShopId] int IDENTITY(1,1) PRIMARY KEY, [BossId] int, [ShopTypeId] int, [Name] nvarchar(80), [Notice] nvarchar(250));
CREATE TABLE [ItemType] ([TypeId] int IDENTITY(1,1) PRIMARY KEY, [Name] nvarchar(50), [Belongs] nvarchar(50));
CREATE TABLE [Item] ([ItemId] int IDENTITY(1,1) PRIMARY KEY, [ShopId] int, [ListPrice] decimal(10,2), [UnitPrice] decimal(10,2),
    [Quantity] int, [Status] bit, [Name] nvarchar(80), [TypeId] int, [Image] nvarchar(200), [Descn] nvarchar(4000), [ShopType] nvarchar(50), [Hot] bit);
CREATE TABLE [Advertisement] ([AdId] int IDENTITY(1,1) PRIMARY KEY, [ShopId] int, [ShopName] nvarchar(80), [ShopTypeId] int,
    [Detail] nvarchar(200), [Image] nvarchar(200), [Priority] int, [StartDate] datetime, [EndDate] datetime, [Enabled] bit);
CREATE TABLE [Orders] ([OrderId] int IDENTITY(1,1) PRIMARY KEY, [UserId] int, [ShopId] int, [OrderTime] datetime, [ReceiverName] nvarchar(80),
    [ShipAddr1] nvarchar(200), [ShipAddr2] nvarchar(200), [TotalPrice] decimal(10,2), [AuthorizationNumber] int, [Status] int, [Phone] nvarchar(20));
CREATE TABLE [LineItem] ([OrderId] int, [LineNum] int, [Name] nvarchar(80), [Quantity] int, [UnitPrice] decimal(10,2), PRIMARY KEY ([OrderId], [LineNum]));

INSERT INTO [Users] ([Name], [Password]) VALUES (N'boss', N'boss123');
INSERT INTO [ShopType] ([Name], [FlagName]) VALUES (N'餐饮', N'Food');
INSERT INTO [ItemType] ([Name], [Belongs]) VALUES (N'主食', N'Food'), (N'饮料', N'Food');
INSERT INTO [Shop] ([BossId], [ShopTypeId], [Name], [Notice]) VALUES (1, 1, N'团团小吃', N'暂无公告');
