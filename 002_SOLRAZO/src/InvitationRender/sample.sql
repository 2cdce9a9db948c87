-- A few rows to try InvitationRender by hand as the user 0901000001 (PIN 1234) of stubs/data.json.
DELETE FROM task WHERE id IN (9001, 9002, 9003);
INSERT INTO task (id, name, package, tasktype, membershipid, createdate) VALUES
    (9001, 'Gala Dinner', 'localhost:8443', 'FME_EVENT', 'M-1001', '2026-12-01'),
    (9002, 'Expo without a domain', NULL, 'FME_EVENT', 'M-1001', '2026-11-01'),
    (9003, 'Shared Party', 'localhost:8443', 'FME_EVENT', 'M-9999', '2026-10-01');
INSERT INTO invitation_template (id, taskid, invitationname) VALUES (1, 9001, 'Gold card');
INSERT INTO customers (id, taskid, fullname, code, luckydraw, membergroup, invitationtemplateid) VALUES
    (1, 9001, 'Nguyễn Văn An', 'C1', '001', 'VIP', 1),
    (2, 9001, 'Trần Thị Bình', 'C2', '002', 'Staff', NULL),
    (3, 9003, 'Lê Minh Châu', 'C3', '003', 'Customer', NULL);
INSERT INTO customers_member_group (taskid, membergroup) VALUES (9001, '["VIP", "Staff"]');
