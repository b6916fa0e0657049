-- Local settings: interface 1 points at the port office replacement (stubs/PortServer) that
-- scripts/env.sh starts on this machine with the same key and public-key file.
delete from POS_INTERFACE where ID = 1;
insert into POS_INTERFACE (ID, NAME, APPKEY, APPSECRET, URL)
values (1, '口岸办', 'local-port-key', '/tmp/fenlara/port_public.key', 'http://127.0.0.1:5080');

-- Ports; CONTENT3 is the flight prefix that the departure check puts before the flight number.
delete from CUSTOMSPORT where ID in ('1', '2', '3');
insert into CUSTOMSPORT (LX, ID, NAME, CNAME, CONTENT, CONTENT3) values
    (1, '1', 'HAK', '海口美兰', 'HAK', 'HU'),
    (1, '2', 'SYX', '三亚凤凰', 'SYX', 'CZ'),
    (2, '3', 'XSP', '新海港', 'XSP', '');
