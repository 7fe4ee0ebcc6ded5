-- Sample rows that a new database of the SQL Server stand-in starts with, so that the site can be tried.
INSERT INTO collinfo VALUES ('13', 'Government Arts College', 'Arts College Group');
INSERT INTO usermaster VALUES ('staff', 'staff123', 'Anita Raman', '12;15', '13', 'S001');
INSERT INTO usermaster VALUES ('office', 'office123', 'Office Clerk', '', '13', NULL);
INSERT INTO user_color VALUES ('staff', '13', '0');
INSERT INTO user_color VALUES ('office', '13', '#3366cc');
INSERT INTO staffmaster VALUES ('S001', 'Anita Raman');
INSERT INTO staffphoto VALUES ('S001', X'ffd8ffe000104a46494600010100000100010000ffdb0043000d090a0b0a080d0b0a0b0e0e0d0f13201513121213271c1e17202e2931302e292d2c333a4a3e333646372c2d405741464c4e525352323e5a615a50604a51524fffdb0043010e0e0e131113261515264f352d354f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4f4fffc00011080010001003012200021101031101ffc400160001010100000000000000000000000000000406ffc400161000030000000000000000000000000000001562ffc4001501010100000000000000000000000000000304ffc400161101010100000000000000000000000000001314ffda000c03010002110311003f00b57c85f26b17c85f23694d17ffd9');
INSERT INTO stafftrans VALUES ('S001', 'D01', 'CS', 1);
INSERT INTO desig_master VALUES ('D01', 'Assistant Professor', '13');
INSERT INTO Department VALUES ('CS', 'CSE');
INSERT INTO security_user_right VALUES (2501, '12', NULL), (2502, '12', NULL), (2510, '12', NULL), (2514, '12', NULL), (2506, '12', NULL), (2507, '12', NULL), (2506, NULL, 'office');
INSERT INTO Grievance_Mail_Master VALUES (1, 1, 'hod@college.example', '', '', '', 0, 0, 0, 0, 0, 0);
INSERT INTO Grievance_Master VALUES (1, 1, 'U100');
INSERT INTO userdetails VALUES ('U100', 'student@college.example', 'INST1');
INSERT INTO institution_details VALUES ('INST1', 'admin');
INSERT INTO mail_master VALUES (3, 3, 'INST1', '2020-01-01', '2099-12-31', '2020-01-01 00:00:00', '2099-12-31 23:59:59', 7, 0);
INSERT INTO mail_type VALUES (3);
INSERT INTO sys_param VALUES ('Time_Zone', '0', '0001');
