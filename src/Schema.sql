CREATE TABLE tItem (nItemKey BIGINT PRIMARY KEY, nStorageType INT, nOwner INT, nStorage INT, nItemID INT, nFlags INT);
CREATE TABLE tItemData (nItemKey BIGINT, nDataID INT, nValue INT);
