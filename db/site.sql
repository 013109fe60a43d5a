-- The devices that join ControlSystem to the stand-ins on this machine, for the README's start command
-- (load after db/setup.sh: PGPASSWORD=wcs psql -h 127.0.0.1 -U wcs -d wcs -f db/site.sql).
-- 65534: the PLC block of every signal (kind 28), read through the OPC stand-in (stubs/OpcNetApi).
-- 1001: the AGV link (kind 6), the TCP peer that stubs/AgvController stands in for; and their kinds.
INSERT INTO T_Base_Device_Kind (F_DeviceKindIndex, F_DeviceKindName) VALUES (6, 'AGV'), (28, 'PLC数据块');
INSERT INTO T_Base_Device (F_DeviceIndex, F_DeviceKindIndex, F_DeviceName, F_CommType, F_S7Connection, F_DBW2Address, F_DBWGetLength)
VALUES (65534, 28, 'PLC数据块', 'OPCClient', 'S7:[S7 connection_1]', 0, 64);
INSERT INTO T_Base_Device (F_DeviceIndex, F_DeviceKindIndex, F_DeviceName, F_CommType, F_LocalIP, F_LocalPort, F_RemoteIP, F_RemotePort)
VALUES (1001, 6, 'AGV', 'SocketsTCPIP', '127.0.0.1', 2001, '127.0.0.1', 1001);
