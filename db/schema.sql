-- FenlaRa tables (PostgreSQL). Safe to run again: existing tables are kept.
create table if not exists POS_INTERFACE (
    ID        int primary key,
    NAME      varchar(100),
    APPKEY    varchar(200),
    APPSECRET varchar(500),
    URL       varchar(500),
    VAL1      varchar(200),
    VAL2      varchar(200)
);

-- Ports and other free-tax settings; ID is text, as the lookups bind it.
create table if not exists CUSTOMSPORT (
    LX       int,
    ID       varchar(50),
    NAME     varchar(100),
    CNAME    varchar(100),
    CONTENT  varchar(200),
    CONTENT1 varchar(200),
    CONTENT3 varchar(200),
    CONTENT4 varchar(200),
    CONTENT5 varchar(200),
    CONTENT6 varchar(200)
);

create table if not exists KAB_OFFLINE (
    ORDERNO varchar(100),
    URL     varchar(500),
    STATUS  int,
    TYPE    int,
    INFO    text
);

-- One row per logged step of a call to the port office; the rows of one call share GID.
create table if not exists POS_INTERFACE_LOG (
    GID         varchar(32),
    STOREID     varchar(50),
    JLBH        varchar(50),
    INTERFACEID varchar(20),
    NAME        varchar(100),
    SENDDATA    text,
    RECVDATA    text,
    VAL1        varchar(200),
    VAL2        varchar(200),
    STATUS      int,
    LOGTIME     timestamp default now()
);
