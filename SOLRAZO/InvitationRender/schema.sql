-- The PostgreSQL tables that QueryPostgreSQL reads, with the columns its queries and Program use.
CREATE TABLE IF NOT EXISTS task (
    id integer PRIMARY KEY,
    name text NOT NULL,
    package text,
    tasktype text NOT NULL,
    membershipid text NOT NULL,
    createdate timestamp NOT NULL DEFAULT now()
);

CREATE TABLE IF NOT EXISTS invitation_template (
    id integer PRIMARY KEY,
    taskid integer NOT NULL REFERENCES task (id) ON DELETE CASCADE,
    invitationname text NOT NULL
);

CREATE TABLE IF NOT EXISTS email_template (
    id integer PRIMARY KEY,
    taskid integer NOT NULL REFERENCES task (id) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS customers (
    id integer PRIMARY KEY,
    taskid integer NOT NULL REFERENCES task (id) ON DELETE CASCADE,
    fullname text NOT NULL,
    code text,
    luckydraw text,
    membergroup text,
    invitationtemplateid integer,
    emailtemplateid integer
);

CREATE TABLE IF NOT EXISTS customers_member_group (
    taskid integer PRIMARY KEY REFERENCES task (id) ON DELETE CASCADE,
    membergroup text NOT NULL -- a JSON list of group names
);
