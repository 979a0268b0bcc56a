-- The mkPeople database: employees, their workstations, phones (type 1 business, type 5 mobile),
-- alternate contacts, and spGetNames for the name services. The same people as stubs/SharePoint/seed.txt.
CREATE TABLE dbo.mkPeople (HRID nvarchar(50) NOT NULL PRIMARY KEY, FirstName nvarchar(50) NOT NULL, LastName nvarchar(50) NOT NULL);
CREATE TABLE dbo.PeopleImportContactsWorkstation (HRID nvarchar(50) NOT NULL PRIMARY KEY, Workstation varchar(50) NOT NULL);
CREATE TABLE dbo.PeopleImportContactsPhone (HRID char(50) NOT NULL, PhoneTypeID int NOT NULL, PhoneCountryCode char(50) NOT NULL,
    PhoneNumber char(255) NOT NULL, PhoneExtension char(50) NULL, PrimaryPhoneNumber bit NOT NULL, PRIMARY KEY (HRID, PhoneTypeID));
CREATE TABLE dbo.mkPeopleAlternateContact (HRID varchar(50) NOT NULL, SecondaryHRID varchar(50) NOT NULL, Sequence int NOT NULL, PRIMARY KEY (HRID, SecondaryHRID));
GO
INSERT INTO dbo.mkPeople (HRID, FirstName, LastName) VALUES
    ('1001', 'Alice', 'Smith'), ('1002', 'Albert', 'Jones'), ('1003', 'Bob', 'Brown'),
    ('1004', 'Carol', 'White'), ('1005', 'David', 'Green'), ('1006', 'Alan', 'Black');
INSERT INTO dbo.PeopleImportContactsWorkstation (HRID, Workstation) VALUES
    ('1001', 'WS-101'), ('1002', 'WS-102'), ('1003', 'WS-103'), ('1004', 'WS-104'), ('1005', 'WS-105'), ('1006', 'WS-106');
INSERT INTO dbo.PeopleImportContactsPhone (HRID, PhoneTypeID, PhoneCountryCode, PhoneNumber, PhoneExtension, PrimaryPhoneNumber) VALUES
    ('1001', 1, '44', '555-1001', '101', 1), ('1001', 5, '44', '0770-1001', NULL, 0),
    ('1002', 1, '44', '555-1002', '102', 1), ('1002', 5, '44', '0770-1002', NULL, 0),
    ('1003', 1, '44', '555-1003', '103', 1), ('1003', 5, '44', '0770-1003', NULL, 0),
    ('1004', 1, '44', '555-1004', '104', 1), ('1004', 5, '44', '0770-1004', NULL, 0),
    ('1005', 1, '44', '555-1005', '105', 1), ('1005', 5, '44', '0770-1005', NULL, 0),
    ('1006', 1, '44', '555-1006', '106', 1), ('1006', 5, '44', '0770-1006', NULL, 0);
INSERT INTO dbo.mkPeopleAlternateContact (HRID, SecondaryHRID, Sequence) VALUES
    ('1001', '1002', 1), ('1002', '1001', 1), ('1003', '1004', 1), ('1004', '1003', 1), ('1005', '1006', 1), ('1006', '1005', 1);
GO
CREATE PROCEDURE dbo.spGetNames @term nvarchar(50)
AS
SELECT FirstName, FirstName + ' ' + LastName AS Name FROM dbo.mkPeople WHERE FirstName LIKE @term + '%' ORDER BY FirstName;
GO
