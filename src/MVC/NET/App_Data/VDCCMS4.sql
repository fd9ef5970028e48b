-- Tables of the site model (VDCCMS4Model), SQLite. aspnet_Roles and aspnet_RoleActions are created below
-- with the membership tables. Column names = entity property names; every identifier is
-- quoted ("Constraint" is an SQLite keyword). Types: integer PRIMARY KEY AUTOINCREMENT for identity keys,
-- bit for bool, datetime for DateTime, uniqueidentifier for Guid, nvarchar(n)/ntext for strings.
-- Foreign keys are those of the store schema (VDCCMS4Model.ssdl); the provider turns their checking on.

CREATE TABLE IF NOT EXISTS "aspnet_Actions" (
    "ID" integer PRIMARY KEY AUTOINCREMENT,
    "Controller" nvarchar(256) NOT NULL,
    "Action" nvarchar(256) NOT NULL,
    "ControllerDescription" nvarchar(512) NOT NULL,
    "ActionDescription" nvarchar(512) NOT NULL
);

CREATE TABLE IF NOT EXISTS "News_Menus" (
    "MenuID" integer PRIMARY KEY AUTOINCREMENT,
    "CultureId" nvarchar(10) NULL,
    "Title" nvarchar(256) NULL,
    "MenuUrl" nvarchar(512) NULL,
    "ImageUrl" nvarchar(512) NULL,
    "AddedDate" datetime NULL,
    "AddedBy" uniqueidentifier NULL,
    "OrderID" int NULL,
    "IsActive" bit NULL,
    "IsChoosen" bit NULL,
    "Target" nvarchar(50) NULL,
    "IsMainMenu" bit NULL,
    "AllowGuest" bit NULL,
    "ShowMenuChildren" bit NULL
);

CREATE TABLE IF NOT EXISTS "News_Slider" (
    "SliderID" integer PRIMARY KEY AUTOINCREMENT,
    "Title" nvarchar(256) NULL,
    "ImageURL" nvarchar(512) NULL,
    "ImageThumbURL" nvarchar(512) NULL,
    "Description" nvarchar(4000) NULL,
    "NavigatorURL" nvarchar(512) NULL,
    "Target" nvarchar(50) NULL,
    "IsShow" bit NULL,
    "OrderID" int NULL
);

CREATE TABLE IF NOT EXISTS "Sys_Message" (
    "ID" int NOT NULL,
    "Language" nvarchar(16) NOT NULL,
    "Translation" ntext NULL,
    PRIMARY KEY ("ID", "Language")
);

CREATE TABLE IF NOT EXISTS "Sys_Route" (
    "Id" integer PRIMARY KEY AUTOINCREMENT
);

CREATE TABLE IF NOT EXISTS "Sys_RouteParameter" (
    "Id" integer PRIMARY KEY AUTOINCREMENT,
    "Route" int NOT NULL REFERENCES "Sys_Route" ("Id"),
    "Name" nvarchar(128) NOT NULL,
    "DefaultValue" nvarchar(256) NULL,
    "Type" nvarchar(128) NULL,
    "Constraint" nvarchar(256) NULL
);

CREATE TABLE IF NOT EXISTS "Sys_Setting" (
    "Id" integer PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar(256) NOT NULL,
    "Value" ntext NOT NULL
);

CREATE TABLE IF NOT EXISTS "Sys_SourceMessage" (
    "ID" integer PRIMARY KEY AUTOINCREMENT,
    "Category" nvarchar(128) NULL,
    "Message" ntext NULL
);

CREATE TABLE IF NOT EXISTS "Sys_fancyBox" (
    "id" integer PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar(256) NULL,
    "ImageUrl" nvarchar(512) NULL,
    "Content" ntext NULL,
    "LinkUrl" nvarchar(512) NULL,
    "IsShow" bit NULL
);

CREATE TABLE IF NOT EXISTS "News_Articles" (
    "ArticleID" integer PRIMARY KEY AUTOINCREMENT,
    "CultureId" nvarchar(10) NULL,
    "Title" nvarchar(512) NULL,
    "Description" nvarchar(4000) NULL,
    "Content" ntext NULL,
    "MessageOfAuthor" nvarchar(4000) NULL,
    "ImageUrl" nvarchar(512) NULL,
    "ImageDescription" nvarchar(512) NULL,
    "Target" nvarchar(50) NULL,
    "MenuID" int NULL,
    "CateID" int NULL,
    "StatusID" int NULL,
    "OrderId" int NULL,
    "ViewCount" int NOT NULL,
    "IsApproved" bit NULL,
    "AddedBy" uniqueidentifier NOT NULL,
    "ModifiedBy" uniqueidentifier NULL,
    "PublishedBy" uniqueidentifier NULL,
    "AddedDate" datetime NULL,
    "UpdatedDate" datetime NULL,
    "ReleaseDate" datetime NULL,
    "ExpireDate" datetime NULL
);

CREATE TABLE IF NOT EXISTS "News_Categories" (
    "CategoryID" integer PRIMARY KEY AUTOINCREMENT,
    "CultureId" nvarchar(10) NULL,
    "Title" nvarchar(256) NOT NULL,
    "Description" nvarchar(4000) NULL,
    "OrderID" int NULL,
    "MenuID" int NULL REFERENCES "News_Menus" ("MenuID"),
    "IsActive" bit NULL,
    "Target" nvarchar(50) NULL,
    "CategoryURL" nvarchar(512) NULL,
    "IsChoosen" bit NULL,
    "AllowGuest" bit NULL,
    "ShowMenuChildren" bit NULL
);

CREATE TABLE IF NOT EXISTS "SuportOnline_YM" (
    "Id" integer PRIMARY KEY AUTOINCREMENT,
    "YM" nvarchar(256) NULL,
    "Description" nvarchar(512) NULL,
    "DescriptionEn" nvarchar(512) NULL,
    "OrderId" int NULL,
    "Status" bit NULL,
    "NickType" nvarchar(50) NULL
);

CREATE TABLE IF NOT EXISTS "ImageMaketing" (
    "Id" integer PRIMARY KEY AUTOINCREMENT,
    "Title" nvarchar(256) NULL,
    "ImageUrl" nvarchar(512) NULL,
    "Description" nvarchar(4000) NULL,
    "OrderID" int NULL,
    "Status" bit NULL
);

CREATE TABLE IF NOT EXISTS "BoxMail" (
    "id" integer PRIMARY KEY AUTOINCREMENT,
    "Ten" nvarchar(256) NULL,
    "Email" nvarchar(256) NULL,
    "DienThoai" nvarchar(50) NULL,
    "NoiDung" ntext NULL,
    "NguoiNhan" nvarchar(256) NULL,
    "view" bit NULL,
    "CreateDate" datetime NULL
);

CREATE TABLE IF NOT EXISTS "VideoMaketing" (
    "Id" integer PRIMARY KEY AUTOINCREMENT,
    "YoutubeUrl" nvarchar(512) NULL,
    "Description" nvarchar(4000) NULL,
    "ImageUrl" nvarchar(512) NULL,
    "Status" bit NULL,
    "ShowPathHome" bit NULL,
    "OrderID" int NULL
);

CREATE TABLE IF NOT EXISTS "Product" (
    "ProductID" nvarchar(50) NOT NULL,
    "Title" nvarchar(256) NULL,
    "IsDeleted" bit NOT NULL,
    PRIMARY KEY ("ProductID")
);

CREATE INDEX IF NOT EXISTS "IX_News_Categories_MenuID" ON "News_Categories" ("MenuID");
CREATE INDEX IF NOT EXISTS "IX_Sys_RouteParameter_Route" ON "Sys_RouteParameter" ("Route");
CREATE INDEX IF NOT EXISTS "IX_News_Articles_MenuID" ON "News_Articles" ("MenuID");
CREATE UNIQUE INDEX IF NOT EXISTS "IX_Sys_Setting_Name" ON "Sys_Setting" ("Name");

-- Account tables for the SQLite membership, role and profile providers (stubs/Accounts).
-- Guids are 16-byte blobs in .NET Guid.ToByteArray() order (Mono.Data.Sqlite BinaryGUID);
-- dates are UTC, 'yyyy-MM-dd HH:mm:ss'. Passwords: Base64(SHA256(salt bytes + UTF-8 password)).

CREATE TABLE IF NOT EXISTS aspnet_Applications (
    ApplicationId          uniqueidentifier NOT NULL PRIMARY KEY,
    ApplicationName        nvarchar(256) NOT NULL,
    LoweredApplicationName nvarchar(256) NOT NULL UNIQUE,
    Description            nvarchar(256) NULL
);

CREATE TABLE IF NOT EXISTS aspnet_Users (
    UserId                       uniqueidentifier NOT NULL PRIMARY KEY,
    ApplicationId                uniqueidentifier NOT NULL,
    UserName                     nvarchar(256) NOT NULL,
    LoweredUserName              nvarchar(256) NOT NULL,
    Email                        nvarchar(256) NULL,
    LoweredEmail                 nvarchar(256) NULL,
    Password                     nvarchar(128) NOT NULL,
    PasswordSalt                 nvarchar(128) NOT NULL,
    Comment                      ntext NULL,
    IsApproved                   bit NOT NULL DEFAULT 1,
    IsLockedOut                  bit NOT NULL DEFAULT 0,
    CreateDate                   datetime NOT NULL,
    LastLoginDate                datetime NOT NULL,
    LastActivityDate             datetime NOT NULL,
    LastPasswordChangedDate      datetime NOT NULL,
    LastLockoutDate              datetime NOT NULL,
    FailedPasswordAttemptCount   int NOT NULL DEFAULT 0,
    FailedPasswordAttemptWindowStart datetime NOT NULL,
    UNIQUE (ApplicationId, LoweredUserName)
);
CREATE INDEX IF NOT EXISTS IX_aspnet_Users_Email ON aspnet_Users (ApplicationId, LoweredEmail);

CREATE TABLE IF NOT EXISTS aspnet_Roles (
    RoleId          uniqueidentifier NOT NULL PRIMARY KEY,
    ApplicationId   uniqueidentifier NOT NULL,
    RoleName        nvarchar(256) NOT NULL,
    LoweredRoleName nvarchar(256) NOT NULL,
    Description     nvarchar(256) NULL,
    UNIQUE (ApplicationId, LoweredRoleName)
);

CREATE TABLE IF NOT EXISTS aspnet_UsersInRoles (
    UserId uniqueidentifier NOT NULL,
    RoleId uniqueidentifier NOT NULL,
    PRIMARY KEY (UserId, RoleId)
);
CREATE INDEX IF NOT EXISTS IX_aspnet_UsersInRoles_RoleId ON aspnet_UsersInRoles (RoleId);

CREATE TABLE IF NOT EXISTS aspnet_Profile (
    UserId          uniqueidentifier NOT NULL,
    PropertyName    nvarchar(256) NOT NULL,
    PropertyValue   ntext NULL,
    LastUpdatedDate datetime NOT NULL,
    PRIMARY KEY (UserId, PropertyName)
);

-- Maps the EF entity AppRoleAction (entity set AppRoleActions).
CREATE TABLE IF NOT EXISTS aspnet_RoleActions (
    ID       integer PRIMARY KEY AUTOINCREMENT,
    RoleId   uniqueidentifier NULL REFERENCES aspnet_Roles (RoleId),
    UserId   uniqueidentifier NULL,
    ActionId int NOT NULL REFERENCES "aspnet_Actions" ("ID")
);
CREATE INDEX IF NOT EXISTS IX_aspnet_RoleActions_RoleId ON aspnet_RoleActions (RoleId);

-- First data. Application "/" = 999e1c9e-dacc-42bb-8e39-159869bf9982.
INSERT INTO aspnet_Applications (ApplicationId, ApplicationName, LoweredApplicationName, Description)
VALUES (X'9E1C9E99CCDABB428E39159869BF9982', '/', '/', NULL);

-- Administrator c0cd796f-febf-4a4c-8b6c-0e936ad02503, Super Administrator
-- 69c989c3-3eb2-4473-b072-4af8f3e4d560, Registered 0b33e2f5-f925-4743-82f2-c344479b5283.
INSERT INTO aspnet_Roles (RoleId, ApplicationId, RoleName, LoweredRoleName, Description) VALUES
    (X'6F79CDC0BFFE4C4A8B6C0E936AD02503', X'9E1C9E99CCDABB428E39159869BF9982', 'Administrator', 'administrator', NULL),
    (X'C389C969B23E7344B0724AF8F3E4D560', X'9E1C9E99CCDABB428E39159869BF9982', 'Super Administrator', 'super administrator', NULL),
    (X'F5E2330B25F9434782F2C344479B5283', X'9E1C9E99CCDABB428E39159869BF9982', 'Registered', 'registered', NULL);

-- User admin (c673d17b-3bf8-42be-a51e-71ee59e860f0), password admin123.
INSERT INTO aspnet_Users (UserId, ApplicationId, UserName, LoweredUserName, Email, LoweredEmail,
    Password, PasswordSalt, Comment, IsApproved, IsLockedOut, CreateDate, LastLoginDate,
    LastActivityDate, LastPasswordChangedDate, LastLockoutDate, FailedPasswordAttemptCount,
    FailedPasswordAttemptWindowStart)
VALUES (X'7BD173C6F83BBE42A51E71EE59E860F0', X'9E1C9E99CCDABB428E39159869BF9982', 'admin', 'admin',
    'admin@localhost', 'admin@localhost',
    'G1fTP/6hV1zyevtuCYauyz+CsDaEa9WjvEM64id4+RU=', 'b/+c/1Q27UuLjrJseCibMA==', NULL, 1, 0,
    '2024-01-01 00:00:00', '2024-01-01 00:00:00', '2024-01-01 00:00:00', '2024-01-01 00:00:00',
    '1754-01-01 00:00:00', 0, '1754-01-01 00:00:00');

INSERT INTO aspnet_UsersInRoles (UserId, RoleId)
VALUES (X'7BD173C6F83BBE42A51E71EE59E860F0', X'6F79CDC0BFFE4C4A8B6C0E936AD02503');

-- One setting per AppGlobalModel value. Menu ids stay 0 until the menus are made in the back office.
INSERT INTO "Sys_Setting" ("Name", "Value") VALUES
    ('IDGioiThieu_vn', '0'), ('IDGioiThieu_en', '0'), ('IDTinTuc_vn', '0'), ('IDTinTuc_en', '0'),
    ('IDDuAn_vn', '0'), ('IDDuAn_en', '0'), ('IDTuVan_vn', '0'), ('IDTuVan_en', '0'),
    ('IDSanPham_vn', '0'), ('IDSanPham_en', '0'), ('IDLienHe_vn', '0'),
    ('MyHost', '/'), ('SiteLogo', ''),
    ('PathImageNews', '/Content/upload/news'), ('PathImageSlider', '/Content/upload/slider'),
    ('PathImagePopup', '/Content/upload/popup'), ('PathImageVideoImage', '/Content/upload/video'),
    ('SiteContactNameCty', 'Công ty NORLENIA'), ('SiteContactNameAdd', '1 Lê Lợi, Quận 1, TP. Hồ Chí Minh'),
    ('SiteContactPhone', '028 3800 0000'), ('SiteContactMap', '10.7769,106.7009'),
    ('SiteEmailReceive', 'contact@localhost'),
    ('MailServer', '127.0.0.1'), ('MailPort', '2525'), ('MailUser', ''), ('MailPassword', ''),
    ('MailFrom', 'website@localhost'), ('MailEnableSsl', 'False'),
    ('GoogleAnalytics', '');
