-- The seed: two users with their roles, the menu, the data types, the table types with their
-- template columns, and one code table and one sample table registered in the dictionary.
INSERT INTO xpGrid_Users (UserID, UserName, PassWord) VALUES (1, 'admin', 'admin'), (2, 'guest', 'guest');
INSERT INTO xpGrid_Actors (ActorID, ActorName, ActorDes) VALUES (1, '系统管理员', '拥有全部功能'), (2, '普通用户', '不能使用测试表单');
INSERT INTO xpGrid_UserActors (UserID, ActorID) VALUES (1, 1), (2, 2);
INSERT INTO xpGrid_Functions (FuncCode, FuncName, FuncUrl, FuncParent) VALUES
	('0011', '测试', '', '00'),
	('001101', '测试表单', 'TestForm.aspx', '0011'),
	('001102', '测试表格', 'TestGrid.aspx', '0011'),
	('0012', '系统管理', '', '00'),
	('001201', '表结构', 'Admin/EditDbStruct/Default.aspx', '0012'),
	('001202', '角色管理', 'Admin/EditRoles/Default.htm', '0012'),
	('001203', '编码表', 'Admin/Code/default.aspx', '0012');
INSERT INTO xpGrid_ActorFuncs (ActorID, FuncCode) SELECT 1, FuncCode FROM xpGrid_Functions;
INSERT INTO xpGrid_ActorFuncs (ActorID, FuncCode) SELECT 2, FuncCode FROM xpGrid_Functions WHERE FuncCode <> '001101';
INSERT INTO xpGrid_Datatypes (TypeName, TypeLabel, xtype, length, xprec, xscale, allownulls) VALUES
	('bigint', 'bigint', 127, 8, 19, 0, 1),
	('binary', 'binary', 173, 50, 0, 0, 1),
	('char', 'char', 175, 10, 0, 0, 1),
	('datetime', 'datetime', 61, 8, 23, 3, 1),
	('decimal', 'decimal', 106, 9, 18, 0, 1),
	('float', 'float', 62, 8, 53, 0, 1),
	('int', 'int', 56, 4, 10, 0, 1),
	('nchar', 'nchar', 239, 20, 0, 0, 1),
	('numeric', 'numeric', 108, 9, 18, 0, 1),
	('nvarchar', 'nvarchar', 231, 100, 0, 0, 1),
	('real', 'real', 59, 4, 24, 0, 1),
	('smallint', 'smallint', 52, 2, 5, 0, 1),
	('text', 'text', 35, 16, 0, 0, 1),
	('tinyint', 'tinyint', 48, 1, 3, 0, 1),
	('varbinary', 'varbinary', 165, 50, 0, 0, 1),
	('varchar', 'varchar', 167, 50, 0, 0, 1);
INSERT INTO xpGrid_TableTypes (TableTypeID, TableTypeDes, TablePrefix) VALUES (0, '基础表', 'JC_'), (1, '业务表', 'YW_'), (2, '编码表', 'BM_');
INSERT INTO xpGrid_TypeColumns (TableTypeID, ColName, DisplayLabel, ColProperty, DataType, Length, XPrec, XScale, Nullable, DisplayOrder, ColVisible) VALUES
	(0, 'ID', '编号', 1, 'int', 4, 10, 0, 0, 1, 1),
	(0, 'MC', '名称', 0, 'varchar', 50, 0, 0, 1, 2, 1),
	(1, 'ID', '编号', 1, 'int', 4, 10, 0, 0, 1, 1),
	(2, 'BM', '编码', 1, 'varchar', 20, 0, 0, 0, 1, 1),
	(2, 'MC', '名称', 0, 'varchar', 50, 0, 0, 1, 2, 1);

CREATE TABLE BM_Dept (
	BM VARCHAR(20) NOT NULL PRIMARY KEY,
	MC VARCHAR(50) NULL
);
INSERT INTO BM_Dept (BM, MC) VALUES ('01', '财务部'), ('02', '技术部'), ('03', '销售部');
CREATE TABLE JC_Staff (
	ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	StaffName VARCHAR(50) NOT NULL,
	DeptCode VARCHAR(20) NULL,
	Salary DECIMAL(10,2) NULL,
	Remark VARCHAR(200) NULL
);
INSERT INTO JC_Staff (StaffName, DeptCode, Salary, Remark) VALUES ('张三', '01', 5000.00, '内部备注'), ('李四', '02', 6500.50, NULL), ('王五', '03', 4800.00, NULL);
INSERT INTO xpGrid_Tables (TableName, TableLabel, TableType, TableOrder, TableVisible) VALUES ('BM_Dept', '部门代码', 2, 1, 1), ('JC_Staff', '职员', 0, 1, 1);
INSERT INTO xpGrid_Fields (TableName, ColName, DisplayLabel, ColProperty, DataType, Length, XPrec, XScale, Nullable, DisplayOrder, EditFormat, ColVisible) VALUES
	('BM_Dept', 'BM', '编码', 1, 'varchar', 20, 0, 0, 0, 1, '', 1),
	('BM_Dept', 'MC', '名称', 0, 'varchar', 50, 0, 0, 1, 2, '', 1),
	('JC_Staff', 'ID', '编号', 1, 'int identity', 4, 10, 0, 0, 1, '', 1),
	('JC_Staff', 'StaffName', '姓名', 0, 'varchar', 50, 0, 0, 0, 2, '', 1),
	('JC_Staff', 'DeptCode', '部门', 0, 'varchar', 20, 0, 0, 1, 3, 'CODE(BM_Dept|)', 1),
	('JC_Staff', 'Salary', '工资', 0, 'decimal', 9, 10, 2, 1, 4, '', 1),
	('JC_Staff', 'Remark', '备注', 0, 'varchar', 200, 0, 0, 1, 5, 'MEMO', 0);
