-- Stand-in for the real server's Oracle database: the tables the program reads and writes, with a
-- few seed rows. Times are epoch milliseconds; INTEGER, NUMBER, TIMESTAMP and TEXT name the Java
-- types the server answers.

create table t_role (
    id integer primary key autoincrement,
    name text not null,
    description text,
    permission text,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp,
    status integer default 1
);

create table t_organization (
    id integer primary key autoincrement,
    name text not null,
    alias text,
    type text,
    address text,
    contact text,
    phone text,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp,
    status integer default 1,
    memo text
);

create table t_user (
    id integer primary key autoincrement,
    account text not null unique,
    password text not null,
    name text,
    organization_id integer,
    role_id text,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp
);

insert into t_role (name, description, permission, create_user, create_date, status) values
('管理员', '全部权限', 'W_Price,R_Price,W_ClientAuditing,R_ClientAuditing,W_ClientManage,R_Client,W_ReportContent,W_ReportSettings,W_ReportDictionarySetting,W_Role,W_Organization,W_User,R_User', 'admin', 1765000000000, 1),
('只读', '只能查看', 'R_Price,R_ClientAuditing,R_Client,R_User', 'admin', 1765000000000, 1);

insert into t_organization (name, alias, type, address, contact, phone, create_user, create_date, status, memo) values
('总公司', 'HQ', '公司', '北京市朝阳区', '张三', '010-12345678', 'admin', 1765000000000, 1, null),
('上海分公司', 'SH', '分公司', '上海市浦东新区', '李四', '021-87654321', 'admin', 1765000000000, 1, null);

insert into t_user (account, password, name, organization_id, role_id, create_user, create_date) values
('admin', 'admin123', '管理员', 1, '1', 'admin', 1765000000000),
('guest', 'guest123', '访客', 2, '2', 'admin', 1765000000000);
