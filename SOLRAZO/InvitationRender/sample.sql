-- Sample events for the user 0901000001 (PIN 1234, membership M-1001) of stubs/data.json, who is
-- shared task 9003. It replaces every row; the tests load it too. Its events list as
-- 1. Gala, 2. Expo, 3. No domain, 4. Shared.
DELETE FROM task;
INSERT INTO task (id, name, package, tasktype, membershipid, createdate) VALUES
    (9001, 'Gala', 'localhost:8443', 'FME_EVENT', 'M-1001', '2026-12-03'),
    (9002, 'Expo', 'localhost:8443', 'FME_EVENT', 'M-1001', '2026-12-02'),
    (9004, 'No domain', NULL, 'FME_EVENT', 'M-1001', '2026-12-01'),
    (9005, 'Not a face event', 'localhost:8443', 'OTHER', 'M-1001', '2026-12-04'),
    (9006, 'Someone else''s', 'localhost:8443', 'FME_EVENT', 'M-7777', '2026-12-05'),
    (9003, 'Shared', 'localhost:8443', 'FME_EVENT', 'M-9999', '2026-11-01');
INSERT INTO invitation_template (id, taskid, invitationname) VALUES (1, 9001, 'Gold card');
INSERT INTO customers (id, taskid, fullname, code, luckydraw, membergroup, invitationtemplateid) VALUES
    (1, 9001, 'Nguyễn Văn An', 'C1', '001', 'VIP', 1),
    (2, 9001, 'Trần Thị Bình', 'C2', '002', 'Staff', NULL),
    (3, 9002, 'Lê Văn Cường', 'C3', '003', 'Customer 2', NULL);
INSERT INTO customers_member_group (taskid, membergroup) VALUES (9001, '["VIP", "Staff"]');
