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
('管理员', '全部权限', 'W_Price,W_ClientAuditing,W_ClientManage,W_ReportContent,W_ReportSettings,W_ReportDictionarySetting,W_Role,W_Organization,W_User', 'admin', 1765000000000, 1),
('只读', '只能查看', 'R_Price,R_ClientAuditing,R_Client,R_User', 'admin', 1765000000000, 1);

insert into t_organization (name, alias, type, address, contact, phone, create_user, create_date, status, memo) values
('总公司', 'HQ', '公司', '北京市朝阳区', '张三', '010-12345678', 'admin', 1765000000000, 1, null),
('上海分公司', 'SH', '分公司', '上海市浦东新区', '李四', '021-87654321', 'admin', 1765000000000, 1, null);

insert into t_user (account, password, name, organization_id, role_id, create_user, create_date) values
('admin', 'admin123', '管理员', 1, '1', 'admin', 1765000000000),
('guest', 'guest123', '访客', 2, '2', 'admin', 1765000000000);

create table t_order (
    id integer primary key autoincrement,
    waybill_num text,
    status integer,
    oper_memo text,
    create_date timestamp,
    sign_date timestamp,
    memo text,
    receiver_name text, receiver_addr text, receiver_city text, receiver_postcode text,
    receiver_province text, receiver_country text, receiver_phone text, receiver_sms text,
    receiver_id_number text, receiver_tax_number text, receiver_email text, receiver_unit text,
    delivery_code text,
    modify_user text, modify_date timestamp
);

insert into t_order (waybill_num, status, create_date, memo, receiver_name, receiver_addr, receiver_city, receiver_postcode, receiver_province, receiver_country, receiver_phone, delivery_code) values
('WB20261201001', 20, 1765000000000, '易碎品', '王五', '中山路88号', '杭州', '310000', '浙江', '中国', '13800000001', 'D1001'),
('WB20261201002', 20, 1765100000000, null, '赵六', '人民路12号', '南京', '210000', '江苏', '中国', '13800000002', 'D1002');

-- status: 0 waiting for review, 1 passed, 2 refused
create table t_customer (
    id integer primary key autoincrement,
    name text not null,
    contact text,
    phone text,
    address text,
    memo text,
    status integer default 0,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp
);

insert into t_customer (name, contact, phone, address, status, create_user, create_date) values
('杭州贸易有限公司', '陈一', '0571-88886666', '杭州市西湖区文三路1号', 0, 'admin', 1765000000000),
('南京物流有限公司', '周二', '025-66668888', '南京市玄武区中山路2号', 0, 'admin', 1765100000000),
('广州电子商行', '吴三', '020-12341234', '广州市天河区体育西路3号', 1, 'admin', 1764000000000);

-- price lists: type 1 is the general price list (/price/add sends it as category)
create table t_price (
    id integer primary key autoincrement,
    name text not null,
    customs_fee number, fuel_fee number, pick_fee number, ship_fee number, pack_fee number,
    check_fee number, other_fee number, discount number,
    remote_fee text, tariff_fee text, non_standard_fee text,
    annotation text,
    type integer default 1,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp
);

-- price_type: 0 速查, 1 总乘, 2 递增, 3 直乘; cargo_type: 0 file, 1 package, 2 bag
create table t_price_item (
    id integer primary key autoincrement,
    price_id integer not null,
    area_id integer,
    cargo_type integer,
    begin_weight number, end_weight number, price number,
    price_type integer,
    unit_weight number, unit_price number,
    memo text,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp
);

-- one row for each destination of an area (area_id) of a price list
create table t_area (
    id integer primary key autoincrement,
    price_id integer not null,
    area_id integer not null,
    name text,
    discount number,
    volumetric_method integer,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp
);

create table t_des (
    id integer primary key autoincrement,
    name text not null,
    postcode_expression text,
    phone_expression text,
    code text,
    alias text,
    status integer default 1
);

insert into t_des (name, postcode_expression, phone_expression, code, alias) values
('美国', '^\d{5}$', null, 'US', 'USA'), ('英国', null, null, 'GB', 'UK'), ('日本', '^\d{3}-\d{4}$', null, 'JP', 'Japan'),
('德国', '^\d{5}$', null, 'DE', 'Germany'), ('法国', '^\d{5}$', null, 'FR', 'France'), ('澳大利亚', '^\d{4}$', null, 'AU', 'Australia');

insert into t_price (name, customs_fee, fuel_fee, pick_fee, ship_fee, discount, type, create_user, create_date, modify_user, modify_date) values
('国际快递标准价', 10, 0.15, 5, null, 0.95, 1, 'admin', 1765000000000, 'admin', 1765000000000),
('国际小包价', null, null, null, 8, null, 1, 'admin', 1765000000000, 'admin', 1765000000000);

insert into t_area (price_id, area_id, name, discount, volumetric_method) values
(1, 1, '美国', 0.9, 5000), (1, 1, '英国', 0.9, 5000), (1, 2, '日本', null, 6000), (2, 1, '德国', null, 5000);

insert into t_price_item (price_id, area_id, cargo_type, begin_weight, end_weight, price, price_type, unit_weight, unit_price, create_user, create_date, modify_user, modify_date) values
(1, 1, 1, 0, 0.5, 120, 0, 0, 0, 'admin', 1765000000000, 'admin', 1765000000000),
(1, 1, 1, 0.5, 20, 120, 2, 0.5, 30, 'admin', 1765000000000, 'admin', 1765100000000),
(1, 2, 1, 0, 10, 0, 1, 1, 40, 'admin', 1765000000000, 'admin', 1765000000000),
(2, 1, 1, 0, 2, 50, 0, 0, 0, 'admin', 1765000000000, 'admin', 1765000000000);

-- a report: its SQL with one ? for each variable, in order; variables one a line, "name" or "name=dictionary"
create table t_report (
    id integer primary key autoincrement,
    name text not null,
    sql text,
    variables text,
    memo text,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp
);

-- a dictionary is the rows that share a name
create table t_report_dictionary (
    id integer primary key autoincrement,
    name text not null,
    code text not null,
    text text,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp
);

-- type ROLE, ORGANIZATION or USER; target_id the id of that role, organization or user
create table t_report_permission (
    id integer primary key autoincrement,
    report_id integer not null,
    type text not null,
    target_id integer not null,
    create_user text, create_date timestamp, modify_user text, modify_date timestamp
);

insert into t_report_dictionary (name, code, text) values
('客户状态', '0', '待审核'), ('客户状态', '1', '审核通过'), ('客户状态', '2', '审核拒绝');

insert into t_report (name, sql, variables, memo, create_user, create_date, modify_user, modify_date) values
('按状态查询客户', 'select t.name as 客户, t.contact as 联系人, t.phone as 电话, t.address as 地址 from t_customer t where t.status = ?', '客户状态=客户状态', '按审核状态列出客户', 'admin', 1765000000000, 'admin', 1765000000000),
('订单列表', 'select t.waybill_num as 运单号, t.receiver_name as 收件人, t.status as 状态 from t_order t', null, null, 'admin', 1765000000000, 'admin', 1765000000000);

insert into t_report_permission (report_id, type, target_id) values (1, 'ROLE', 1), (2, 'ROLE', 1), (2, 'USER', 2);
