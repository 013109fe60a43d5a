-- =====================================================================
-- PostgreSQL 15 schema for the warehouse control system. PostgreSQL stands in
-- for SQL Server; db/setup.sh loads this file into a fresh database.
--
-- Identifiers are unquoted on purpose: they fold to lower case, and ADO.NET
-- DataRow/DataRowView lookups and the WinForms ComboBox DisplayMember/ValueMember
-- lookups are case-insensitive (Mono's DataGridViewColumnCollection[string] is not).
-- Types follow the code's casts: (int) needs integer, (decimal) needs numeric.
--
-- One database holds both the control ("ConnString") tables and the
-- management/WMS ("ManConnString") tables; both keys point at it.
-- =====================================================================

-- ---------------------------------------------------------------------
-- 0. Database-level settings (apply to every later connection)
-- ---------------------------------------------------------------------
-- * search_path: the code writes both T_Monitor_Task and dbo.T_Monitor_Task
--   (and dbo.T_Manage_Task); keeping every object in schema "dbo" and putting
--   dbo first in the search path makes both spellings name the same table.
-- * DateStyle: several statements paste DateTime.Now.ToString() (current
--   culture) into timestamp literals. Mono's invariant culture gives
--   "MM/dd/yyyy HH:mm:ss", en-US "M/d/yyyy h:mm:ss tt"; both read correctly
--   only with MDY field order, which initdb does not guarantee for every locale.
DO $$
BEGIN
  EXECUTE format('ALTER DATABASE %I SET search_path TO dbo, public', current_database());
  EXECUTE format('ALTER DATABASE %I SET datestyle TO %L', current_database(), 'ISO, MDY');
END
$$;

CREATE SCHEMA IF NOT EXISTS dbo;
SET search_path TO dbo, public;
SET datestyle TO 'ISO, MDY';

-- =====================================================================
-- 1. Control-system tables (DBOperator() -> key "ConnString")
-- =====================================================================

-- Device master. CGetInfo.AddDeviceInfo reads it with SELECT * and casts
-- several columns directly ((int), (decimal), (string)), so those types are
-- exact: integer -> Int32, numeric -> Decimal, text -> String.
CREATE TABLE T_Base_Device (
    F_DeviceIndex        integer PRIMARY KEY,      -- (int) cast; hard-coded ids 1001 (AGV), 65534 (kind-28 PLC base) ...
    F_DeviceKindIndex    integer NOT NULL,         -- (int) cast
    F_DeviceName         text,                     -- (string) cast
    F_CommType           text,                     -- assembly name for CommModeCreate (e.g. SocketsTCPIP, OPCClient)
    F_DBWAddress         integer,                  -- written by SystemConfig as "DBW1区开始地址"
    F_DBW1Address        integer GENERATED ALWAYS AS (F_DBWAddress) STORED,  -- read by CGetInfo ((int)); SystemConfig writes only F_DBWAddress
    F_DBWSendLength      integer,                  -- (int) cast in CGetInfo (SystemConfig writes a double; PG rounds)
    F_DBW2Address        integer,                  -- (int) cast
    F_DBWGetLength       numeric,                  -- (decimal) cast in CGetInfo -> must be numeric
    F_SerialPort         integer,
    F_CommSettings       text,
    F_LocalIP            text,                     -- (string) cast
    F_LocalPort          integer,                  -- (int) cast
    F_RemoteIP           text,                     -- (string) cast
    F_RemotePort         integer,                  -- (int) cast (SocketsTCPIP/src/CSendDeviceOrder.cs:241 too)
    F_OPCProgID          text,                     -- (string) cast
    F_S7Connection       text,
    F_SplitByte          integer,
    F_AppendBarcode      integer,                  -- (int) cast
    F_BeDetected         text,                     -- "dev;dev" lists
    F_BindingDevice      text,                     -- "dev;dev" list, Split(';')
    F_BindingDeviceOut   text,
    F_DeviceVisual       integer,                  -- (int) cast
    F_KeyDevice          char(1),                  -- Convert.ToChar; compared = '1'
    F_MaxSendCount       integer,                  -- (int) cast
    F_NeedOptimize       char(1),                  -- Convert.ToChar; compared = '1'
    F_SendInterval       integer,                  -- (int) cast
    F_ErrorTaskNo        integer,                  -- (int) cast
    F_SendOutDetect      text,                     -- holds a device index used as "D-<n>"
    F_OnlyDetectIO       char(1),
    F_UseCommonDB        char(1),
    F_IfCorrelDoubleFork char(1),
    F_DoubleForkDetect   char(1),
    F_DoubleFork         char(1),                  -- "1" left / "2" right
    F_LockedState        integer NOT NULL DEFAULT 0,   -- 0 free, -1 disabled, >0 = locking monitor index
    F_CreateLock         char(1) DEFAULT '0',
    F_ManTaskReserve     integer DEFAULT 0,        -- set to <kind><fid> digits
    F_ErrorCode          integer NOT NULL DEFAULT 0,   -- SUM()ed, compared > 0
    F_HaveGoods          integer DEFAULT 0,        -- SET = 0/1, Convert.ToInt32
    F_PalletBarcode      text,
    F_UsableEndDevice    text,                     -- "dev;dev" list
    F_EndNode            char(1),
    F_WaitPallet         char(1),
    F_CollectPut         char(1),
    F_Picture            text,
    F_ControlName        text,
    F_Pause              integer,                  -- device index (ComboBox SelectedValue against F_DeviceIndex)
    F_Loop               integer,                  -- device index
    F_ContainerType      integer                   -- device index
);

CREATE TABLE T_Base_Device_Kind (
    F_DeviceKindIndex    integer PRIMARY KEY,
    F_DeviceKindName     text,
    F_GoodsMoveKindIndex integer
);

CREATE TABLE T_Base_Device_Command (
    F_DeviceKindIndex     integer NOT NULL,
    F_DeviceCommandIndex  integer NOT NULL,
    F_DeviceCommandName   text,
    F_DeviceCommandKind   integer,
    PRIMARY KEY (F_DeviceKindIndex, F_DeviceCommandIndex)
);

-- Fault codes, loaded by CGetInfo.AddDeviceErrors (only F_DeviceErrorIndex >= 30), which
-- converts every integer column with Convert.ToInt32: none may be NULL (the code implies no default).
CREATE TABLE T_Base_Device_State (
    F_ErrorIndex       integer NOT NULL,
    F_DeviceKindIndex  integer NOT NULL,
    F_DeviceErrorIndex integer NOT NULL,
    F_ErrorName        text,
    F_ErrorLevel       integer NOT NULL,
    F_ManageStatus     integer NOT NULL,
    PRIMARY KEY (F_DeviceKindIndex, F_DeviceErrorIndex)
);

-- Status-code dictionary. Model.CGeneralFunction's static fields look up 25
-- codes by name at type initialisation: every code must exist (seed below).
CREATE TABLE T_Base_IOControlStatus (
    F_StatusCode text PRIMARY KEY,
    F_StatusID   integer,
    F_Remark     text
);

CREATE TABLE T_BASE_CommType (
    F_CommType text PRIMARY KEY
);

-- Fault log shown through V_Device_Error_log. The code only DELETEs from it;
-- the code names none of its columns (the view names them).
CREATE TABLE T_Base_Device_Error_Log (
    F_DeviceIndex      integer,
    F_DeviceKindIndex  integer,
    F_DeviceErrorIndex integer,
    F_DateTime         timestamp DEFAULT localtimestamp
);

CREATE TABLE T_Base_ConveyorError (
    F_ConveyorNo  integer NOT NULL,
    F_DeviceIndex integer,
    F_ErrorIndex  integer NOT NULL,
    F_ErrorName   text,
    PRIMARY KEY (F_ConveyorNo, F_ErrorIndex)
);

-- Routes (current model: T_Base_Route + T_Base_Route_Device)
CREATE TABLE T_Base_Route (
    F_RouteID     integer PRIMARY KEY,
    F_RouteKind   integer,                -- 1 in / 2 out / ... (T_ITEMTASKTYPE.FINTERCODE)
    F_StartDevice integer,
    F_EndDevice   integer,
    F_Status      integer,                -- 1 usable / 0 not (MinRouteID needs 1)
    F_AutoUpdate  integer                 -- 1 = status may be switched by fault scans
);

CREATE TABLE T_Base_Route_Device (
    F_RouteIDSub       integer NOT NULL,
    F_RouteID          integer NOT NULL,
    F_DeviceIndex      integer NOT NULL,
    F_SerialNumber     integer NOT NULL,     -- (int) cast in ControlSystem/src/CCommonFunction.cs:2966
    F_DeviceOrder      integer,
    F_UseAwayFork      char(1),              -- compared = '0'/'1'/'-', <> 'n'
    F_UnControl        char(1),              -- ToString() compared with "1"
    F_OutsideAltDevice integer,
    F_InsideAltDevice  integer,
    PRIMARY KEY (F_RouteIDSub, F_SerialNumber)
);

-- Older route-detail model (CCommonFunction route search, V_RouteDetail)
CREATE TABLE T_Base_Route_Detail (
    F_DetailIndex      integer PRIMARY KEY,
    F_RouteKindIndex   integer NOT NULL,
    F_RouteDetailIndex integer NOT NULL,
    F_DeviceIndex      integer NOT NULL,
    F_Orders           text,                 -- "cmd;cmd", compared <> '-1'
    F_EndNode          char(1),              -- compared = '1'
    F_BlockDevice      text,                 -- "dev-cmd"
    F_AheadTrigger     text                  -- "dev-cmd", compared <> ''
);

CREATE TABLE T_Base_LaneInfo (
    F_LaneDeviceIndex integer PRIMARY KEY,
    F_StackIndex      integer,
    F_ForwardLimitX   integer,
    F_BackLimitX      integer,
    F_StartCol        integer,
    F_EndCol          integer,
    F_LeftX           integer,
    F_LeftY           integer,
    F_ShelfWidth      integer,
    F_ShelfHeight     integer,
    F_TotalWidth      integer
);

CREATE TABLE T_Base_Lane_Gate (
    F_LaneGateDeviceIndex integer PRIMARY KEY,
    F_LaneIndex           integer,
    F_ZXY                 text,              -- "zz-xx-yy"
    F_Input               char(1),           -- written unquoted 0/1 (assignment cast)
    F_Output              char(1),
    F_CorrelDeviceIndex   integer,
    F_HighDetect          text,              -- photo-eye refs like "40104.12"
    F_LowDetect           text,
    F_HavingDetect        text,
    F_RunDetect           text,
    F_NearDetect          text,
    F_FarDetect           text,
    F_UseAwayFork         char(1),
    F_RunLock             char(1),           -- compared = '1'
    F_MoveCellCode        text
);

CREATE TABLE T_Base_AGV_Gate (
    F_AGVGateDeviceIndex integer PRIMARY KEY,
    F_ChannelsIndex      integer,
    F_Address            integer,            -- compared unquoted (= <int>); GetAGVCoordinate splits it on ';'
    F_IfChannelLeft      char(1),            -- Convert.ToChar and Convert.ToInt32
    F_UseAwayFork        char(1),            -- Convert.ToChar and Convert.ToInt32
    F_Sequence           integer,
    F_Active             integer
);

CREATE TABLE T_Base_RGV_Gate (
    F_RGVGateDeviceIndex integer PRIMARY KEY,
    F_ChannelsIndex      integer,
    F_Address            integer,
    F_IFChannelLeft      char(1),
    F_EndDevice          integer
);

CREATE TABLE T_Base_Destination (
    F_TASKKIND     integer NOT NULL,
    F_DESTINATION  integer NOT NULL,
    F_AbendStation integer,
    PRIMARY KEY (F_TASKKIND, F_DESTINATION)
);

CREATE TABLE T_Base_StackInfo (
    F_StackIndex integer PRIMARY KEY,
    F_LaneNo     text                       -- "1801" or "1801;1802", matched with LIKE
);

CREATE TABLE T_BASE_STACK_ROBOT (
    F_StackPositionDeviceIndex integer,
    F_ManageID                 integer,
    F_DeviceOrder              integer,
    F_GoodsAmount              integer
);

CREATE TABLE T_Base_Station_Site (
    F_StationIndex integer PRIMARY KEY,
    F_StartSite    integer,
    F_EndSite      integer
);

CREATE TABLE T_Base_PLC_Ask (
    F_DeviceIndex integer PRIMARY KEY,
    F_TaskIndex   integer NOT NULL DEFAULT 0,
    F_Remark      text NOT NULL DEFAULT ''   -- '' or "yyyy-MM-dd HH:mm:ss" text
);

CREATE TABLE T_Base_PRI (
    F_PRINo     integer PRIMARY KEY,
    F_PRIName   text,
    F_IfChecked char(1)                     -- compared = '1'
);

CREATE TABLE T_Warehouse (
    F_WarehouseIndex text PRIMARY KEY
);

CREATE TABLE T_Base_Manage_Task_Kind (
    F_TaskKindIndex integer PRIMARY KEY,
    F_TaskKindName  text                    -- not named in code; feeds the 任务类型 view columns
);

-- Single-row counters; the code computes every id itself (no identity columns).
CREATE TABLE T_Base_Monitor_Task_Index (F_MonitorIndex integer);             -- seed required
CREATE TABLE T_Monitor_Task_Child_Index (F_Child_Index integer);             -- seed recommended
CREATE TABLE T_Base_Manage_Task_Index_Auto_Task (F_ManageTaskIndex integer); -- row created by code
CREATE TABLE T_Base_Manage_Task_Index_Temp_Task (F_ManageTaskIndex integer); -- row created by code
CREATE TABLE T_Base_Manage_Task_Index_Hand_Task (F_ManageTaskIndex integer); -- row created by code

-- Scheduling (management) tasks. Key = (kind, FID): kind 1 FID = IO_CONTROL.CONTROL_ID,
-- kind 2 10001..19998 (temp counter), kind 4 20001..29998 (max(FID)+1 / hand counter).
CREATE TABLE T_Manage_Task (
    FID                   integer NOT NULL,
    F_ManageTaskKindIndex integer NOT NULL,
    FMANAGEID             integer,
    F_RELATIVECONTORLID   integer NOT NULL DEFAULT -1,  -- paired double-fork task, -1 = none
    FPALLETBARCODE        text,
    FMANAGETASKTYPE       text,
    FCONTROLTASKTYPE      integer,                      -- compared unquoted (= 1 / = 2); = T_ITEMTASKTYPE.FCODE
    FTASKLEVEL            integer NOT NULL DEFAULT 0,   -- formatted into SQL unguarded; ORDER BY ... DESC
    FISRETURN             char(1),
    FSTARTWAREHOUSE       text,
    FSTARTCELL            text,                         -- '-', "zz-xx-yy" or an AGV gate index
    FSTARTDEVICE          integer,
    FENDWAREHOUSE         text,
    FENDCELL              text,
    FENDDEVICE            integer,                      -- compared both unquoted and quoted
    FSTATUS               integer NOT NULL DEFAULT 0,   -- shown as F_Status in V_Manage_Task
    FBEGTIME              timestamp,
    FENDTIME              text,                         -- receives '' and culture-formatted times
    FIntoStepOK           char(1) NOT NULL DEFAULT '0', -- '0' / '1' / '-'
    FREMARK               text,
    FLANEWAY              integer DEFAULT -1,            -- -1 = not yet assigned (ControlSystem/src/CDisassembleTask.cs:1919)
    FSTACK                integer DEFAULT -1,
    FUseAwayFork          char(1),
    FCONTORL_BATCH        text,
    FLOGIC_AREA           text,
    FStartCol             integer DEFAULT 0,
    FStartLayer           integer DEFAULT 0,
    FEndCol               integer DEFAULT 0,
    FEndLayer             integer DEFAULT 0,
    FExceptionNO          integer,
    FERRORCODE            text,                         -- SET = '' / message text
    FCurrentLocation      integer DEFAULT 0,
    PRIMARY KEY (F_ManageTaskKindIndex, FID)
);

-- Receives "INSERT INTO T_Manage_Task_BAK SELECT * FROM T_Manage_Task":
-- same columns in the same order, no key.
CREATE TABLE T_Manage_Task_BAK (LIKE T_Manage_Task);

-- Device commands (monitor tasks). F_MonitorIndex comes from
-- T_Base_Monitor_Task_Index (wraps at 30000/32000).
CREATE TABLE T_Monitor_Task (
    F_MonitorIndex        integer PRIMARY KEY,
    F_ManageTaskIndex     integer NOT NULL,
    F_ManageTaskKindIndex integer NOT NULL,
    F_MonitorTaskLevel    integer DEFAULT 0,            -- ORDER BY ... DESC (NULLs would sort first in PG)
    F_DeviceIndex         integer,
    F_DeviceCommandIndex  integer,
    F_RouteID             integer,                      -- = T_Base_Route_Device.F_RouteIDSub
    F_DetailIndex         integer,
    F_DeviceStateIndex    integer,
    F_Status              integer NOT NULL DEFAULT 0,   -- 0 wait, 1 sent, 2, 3 re-route hold, >=30 fault, -1
    F_StartTime           timestamp,
    F_SendCount           integer NOT NULL DEFAULT 0,   -- F_SendCount = F_SendCount + 1
    F_SendFlag            char(1),
    F_NumParam1           integer DEFAULT 0,
    F_NumParam2           integer DEFAULT 0,
    F_NumParam3           integer DEFAULT 0,
    F_NumParam4           integer DEFAULT 0,
    F_NumParam5           integer DEFAULT 0,
    F_NumParam6           integer DEFAULT 0,
    F_TxtParam            text,                         -- pallet barcode
    F_AheadDetect         text,                         -- "D-12;D13;N15" (grows with + ';N..')
    F_RunningLock         text,                         -- "dev;dev"
    F_UseAwayFork         char(1),                      -- Convert.ToChar
    F_Associate           integer,                      -- partner monitor index
    F_AheadTrigger        text,
    F_AgvNo               integer,
    F_AgvTask             integer
);

CREATE TABLE T_Monitor_Task_Child (
    F_Child_Index      integer PRIMARY KEY,
    F_TargetX          integer,
    F_TargetY          integer,
    F_TargetZ          integer,
    F_OriginX          integer,
    F_OriginY          integer,
    F_OriginZ          integer,
    F_Order            integer,
    F_DeviceKindIndex  integer,
    F_DummyDeviceIndex integer,
    F_MonitorIndex     integer,
    F_Status           integer DEFAULT 0
);

-- Storage cells. Read and written through the control connection (dbo), not dboM.
CREATE TABLE ST_CELL (
    FID         integer PRIMARY KEY,
    FWAREHOUSE  text,
    FLaneWay    integer,
    FStack      integer,
    FCELLCODE   text,                -- "zz-xx-yy"
    F_Z         integer,             -- compared both quoted and unquoted
    F_X         integer,
    F_Y         integer,
    FDoubleFork integer,             -- 0/1/2, Convert.ToInt32 and char.Parse(ToString())
    FCELLSTATUS integer,             -- SET = 0/1 and compared = '0'/'1'
    FRUNSTATUS  text                 -- compared/set quoted only
);

-- Task-type dictionary (read and maintained through the control connection).
CREATE TABLE T_ITEMTASKTYPE (
    FCODE        text PRIMARY KEY,    -- numeric codes plus a '-' row (FCODE != '-')
    FINTERCODE   integer,             -- route kind (1,2,3,9,91,92); compared unquoted
    FNAME        text,
    FSOFTCONFIRM char(1)
);

-- Extra task parameters. Read/written through the control connection
-- (CCommonFunction.GetStringParm, FrmAutoCommand); CObtainTask.GetSite (unused)
-- reads it through the management connection.
CREATE TABLE IO_CONTROLDETAIL (
    FID                   integer NOT NULL,
    FCONTROLID            integer NOT NULL,
    F_ManageTaskKindIndex integer NOT NULL,
    FKIND                 text,               -- '003' barcode check, '004' weighing
    FINDEX                integer,
    FVALUE                text,
    PRIMARY KEY (F_ManageTaskKindIndex, FCONTROLID, FID)
);

-- =====================================================================
-- 2. Management / WMS interface tables
--    (DBOperator("ManConnString","ManDBFactory") -> dboM / dboMan)
-- =====================================================================

CREATE TABLE IO_CONTROL (
    CONTROL_ID           integer PRIMARY KEY,            -- assigned by the WMS
    RELATIVE_CONTROL_ID  integer NOT NULL DEFAULT -1,    -- Convert.ToInt32 unguarded; -1 = none
    MANAGE_ID            integer NOT NULL DEFAULT 0,     -- Convert.ToInt32 unguarded
    STOCK_BARCODE        text,
    MANAGE_TASK_TYPE     text,
    CONTROL_TASK_TYPE    integer,                        -- Convert.ToInt32; compared = '901'
    CONTROL_TASK_LEVEL   integer DEFAULT 0,              -- ORDER BY ... DESC
    START_WAREHOUSE_CODE text,
    START_DEVICE_CODE    text,                           -- device index or "zz-xx-yy" cell code
    END_WAREHOUSE_CODE   text,
    END_DEVICE_CODE      text,
    CONTROL_BEGIN_TIME   timestamp NOT NULL DEFAULT localtimestamp,  -- Convert.ToDateTime unguarded
    CONTROL_END_TIME     timestamp,
    CONTROL_STATUS       integer NOT NULL DEFAULT 0,     -- values from T_Base_IOControlStatus
    ERROR_TEXT           text,
    CONTROL_REMARK       text,
    CONTORL_BATCH        text,
    LOGIC_AREA           text
);

-- Re-route requests; every INSERT omits the key, so it is generated here.
CREATE TABLE IO_CONTROL_APPLY (
    CONTROL_APPLY_ID     integer GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
    CONTROL_ID           integer,
    CONTROL_APPLY_TYPE   integer,
    WAREHOUSE_CODE       text,
    STOCK_BARCODE        text,
    DEVICE_CODE          text,
    APPLY_TASK_STATUS    integer,
    CREATE_TIME          timestamp,            -- 'yyyy-MM-dd HH:mm:ss'
    CONTROL_APPLY_REMARK text
);

CREATE TABLE IO_CONTROL_ROUTE (
    CONTROL_ROUTE_ID     integer PRIMARY KEY,  -- = T_Base_Route.F_RouteID (compared quoted)
    START_DEVICE         integer,
    END_DEVICE           integer,
    CONTROL_ROUTE_STATUS integer
);

CREATE TABLE T_ITEMDEVICE (
    DEVICECODE   text PRIMARY KEY,
    DEVICESTATUS text
);

CREATE TABLE T_ITEMDEVICESTATION (
    FID     integer PRIMARY KEY,
    FCODE   text,
    FSTATUS text                      -- compared = '1002'
);

-- =====================================================================
-- 3. Views
-- =====================================================================

-- Grid of scheduling tasks (FrmTaskList, FrmModifyManage). Column 0 must be
-- the task index and column 1 the kind name (read by position); F_Status is
-- filtered on (F_Status<>-1, >=1, =0) and hidden.
CREATE VIEW V_Manage_Task AS
SELECT m.FID                AS 调度任务索引,
       k.F_TaskKindName     AS 任务类型,
       m.FPALLETBARCODE     AS 托盘条码,
       m.FSTARTDEVICE       AS 起点,
       m.FSTARTCELL         AS 起点货位,
       m.FENDDEVICE         AS 终点,
       m.FENDCELL           AS 终点货位,
       m.FSTATUS            AS F_Status
FROM T_Manage_Task m
LEFT JOIN T_Base_Manage_Task_Kind k ON k.F_TaskKindIndex = m.F_ManageTaskKindIndex;

-- Grid of device commands (FrmTaskList, FrmModifyMonitor). Cells[0..3] are
-- read by position: task index, kind name, monitor index, device index.
CREATE VIEW V_Monitor_Task AS
SELECT t.F_ManageTaskIndex    AS 调度任务索引,
       k.F_TaskKindName       AS 任务类型,
       t.F_MonitorIndex       AS 设备指令索引,
       t.F_DeviceIndex        AS 设备索引,
       d.F_DeviceName         AS 设备名称,
       c.F_DeviceCommandName  AS 设备命令名称,
       t.F_TxtParam           AS 附加信息,
       t.F_Status             AS F_Status
FROM T_Monitor_Task t
LEFT JOIN T_Base_Manage_Task_Kind k ON k.F_TaskKindIndex = t.F_ManageTaskKindIndex
LEFT JOIN T_Base_Device d           ON d.F_DeviceIndex = t.F_DeviceIndex
LEFT JOIN T_Base_Device_Command c   ON c.F_DeviceKindIndex = d.F_DeviceKindIndex
                                   AND c.F_DeviceCommandIndex = t.F_DeviceCommandIndex;

-- One row per monitor task with its route step and device (CControl.GetMonitorRouteDevice*).
CREATE VIEW V_Monitor_Route_Device AS
SELECT t.F_MonitorIndex, t.F_ManageTaskIndex, t.F_ManageTaskKindIndex,
       t.F_DeviceIndex, t.F_DeviceCommandIndex, t.F_RouteID,
       t.F_NumParam1, t.F_NumParam2, t.F_NumParam3, t.F_NumParam4, t.F_NumParam5, t.F_NumParam6,
       t.F_TxtParam, t.F_AheadDetect, t.F_Associate, t.F_UseAwayFork, t.F_AgvNo,
       d.F_DeviceKindIndex, d.F_ManTaskReserve, d.F_LockedState,
       rd.F_SerialNumber, rd.F_OutsideAltDevice, rd.F_InsideAltDevice,
       r.F_StartDevice, r.F_EndDevice, r.F_RouteKind,
       NULL::integer AS F_CorrelDoubleFork      -- selected by CControl, value never used
FROM T_Monitor_Task t
LEFT JOIN T_Base_Device d        ON d.F_DeviceIndex = t.F_DeviceIndex
LEFT JOIN T_Base_Route_Device rd ON rd.F_RouteIDSub = t.F_RouteID AND rd.F_DeviceIndex = t.F_DeviceIndex
LEFT JOIN T_Base_Route r         ON r.F_RouteID = rd.F_RouteID;

-- Route-detail rows with the route kind (CCommonFunction.SettledRouteSearch/StepsRouteSearch).
CREATE VIEW V_RouteDetail AS
SELECT d.*, r.F_RouteKind
FROM T_Base_Route_Detail d
JOIN T_Base_Route r ON r.F_RouteID = d.F_RouteKindIndex;

-- Fault log (FrmDeviceErrorLog). Every column is searched with LIKE '%..%',
-- which PostgreSQL only allows on text, so all are exposed as text.
CREATE VIEW V_Device_Error_log AS
SELECT e.F_DeviceIndex::text                                  AS 设备索引,
       d.F_DeviceName                                         AS 设备名称,
       e.F_DeviceErrorIndex::text                             AS 设备故障编号,
       e.F_DeviceKindIndex::text                              AS 设备种类索引,
       to_char(e.F_DateTime, 'YYYY-MM-DD HH24:MI:SS')         AS 发生时间
FROM T_Base_Device_Error_Log e
LEFT JOIN T_Base_Device d ON d.F_DeviceIndex = e.F_DeviceIndex;

-- =====================================================================
-- 4. Compatibility operators: let the unmended T-SQL-isms run.
--    (SQL Server converts the text side; PostgreSQL has no such operators.)
-- =====================================================================

-- text = integer (SQL Server converts the text side to int):
--   FIntoStepOK=0 / =1 (ControlSystem/src/CCommonFunction.cs:552-560,767-775,911-919
--   -> 566,778,922; ControlSystem/src/CDisassembleTask.cs:3930),
--   FCODE = <int> (SystemConfig/src/FrmItemTaskTypeEdit.cs:90).
CREATE FUNCTION compat_text_eq_int(a text, b integer) RETURNS boolean
    LANGUAGE sql IMMUTABLE STRICT
    AS $f$ SELECT CASE WHEN a ~ '^\s*[-+]?[0-9]+\s*$' THEN a::numeric = b ELSE false END $f$;
CREATE FUNCTION compat_int_eq_text(a integer, b text) RETURNS boolean
    LANGUAGE sql IMMUTABLE STRICT
    AS $f$ SELECT CASE WHEN b ~ '^\s*[-+]?[0-9]+\s*$' THEN b::numeric = a ELSE false END $f$;
CREATE OPERATOR = (LEFTARG = text, RIGHTARG = integer, FUNCTION = compat_text_eq_int, COMMUTATOR = =);
CREATE OPERATOR = (LEFTARG = integer, RIGHTARG = text, FUNCTION = compat_int_eq_text, COMMUTATOR = =);

-- text + text as concatenation: F_AheadDetect=F_AheadDetect+';N..' (ControlSystem/src/CControl.cs:2076).
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

-- =====================================================================
-- 5. Seed rows the programs need to start / to work at all
-- =====================================================================

-- Required: Model.CGeneralFunction reads these 25 codes in static field
-- initialisers; a missing one makes the type initialiser throw.
-- The WMS shares these numbers. Where the code fixes a meaning they follow it:
-- 0 = waiting; 2 = the confirm CObtainTask.FeedBackConfirm writes; above 900 =
-- abnormal end, written back to IO_CONTROL unchanged and keeps ERROR_TEXT;
-- 11 is written by CListenAGVState at vehicle assignment, so it is left free.
INSERT INTO T_Base_IOControlStatus (F_StatusCode, F_StatusID, F_Remark) VALUES
 ('TASKWAIT',                 0, '指令任务等待'),
 ('TASKRUN',                  1, '指令任务运行'),
 ('TASKOUTCONFIRM',           2, '出库作业确认'),
 ('TASKCONTROLREADED',        3, '调度已读取'),
 ('TASKALTERROUTEAPPLY',      4, '任务变更路径申请'),
 ('TASKALTERROUTEREPLY',      5, '任务路径变更申请回复'),
 ('TASKSINGLEFORKRUN',        6, '单叉运行'),
 ('TASKCHANGEFORK',           7, '叉车变换等待'),
 ('TASKSTOPOUTPUT',           8, '物料出库停止'),
 ('TASKUNPACKFINISH',         9, '拆包完成'),
 ('TASKPACKFINISH',          10, '组包完成'),
 ('TASKTYPEERROR',           12, '类型错误等待'),
 ('TASKINPUTRFIDERROR',      13, '入库串号失败'),
 ('TASKCANCEL',              97, '任务取消'),
 ('TASKDELETE',              98, '删除作业'),
 ('TASKFINISH',              99, '任务完成'),
 ('TASKREPEATINPUT',        901, '任务重复入库'),
 ('TASKEMPTYOUTPUT',        902, '任务无货出库'),
 ('TASKABEND',              903, '任务异常终止'),
 ('STACKREPEATINPUT',       904, NULL),
 ('STACKEMPTYOUTPUT',       905, NULL),
 ('STACKREPEATINPUTAWAY',   906, NULL),
 ('STACKEMPTYOUTPUTAWAY',   907, NULL),
 ('STACKREPEATINPUTDOUBLE', 908, NULL),
 ('STACKEMPTYOUTPUTDOUBLE', 909, NULL);

-- Required: CCommonFunction.GetMonitorIndex only UPDATEs this counter; with no
-- row it hands out 1 forever (and recurses without end once index 1 is taken).
INSERT INTO T_Base_Monitor_Task_Index (F_MonitorIndex) VALUES (0);
-- Recommended: same pattern for optimisation child tasks.
INSERT INTO T_Monitor_Task_Child_Index (F_Child_Index) VALUES (0);

-- Required by the views and by FrmModifyManage, which parses the kind name
-- ("调度任务" -> 1, "自动任务" -> 2, "临时任务" -> 3, "手工任务" -> 4).
INSERT INTO T_Base_Manage_Task_Kind (F_TaskKindIndex, F_TaskKindName) VALUES
 (1, '调度任务'), (2, '自动任务'), (3, '临时任务'), (4, '手工任务');

-- Communication types offered by SystemConfig (assembly names in this tree).
INSERT INTO T_BASE_CommType (F_CommType) VALUES
 ('SocketsTCPIP'), ('SocketsTCPIPServer'), ('OPCClient'), ('IOControlStatus');

-- Optional: task-selection strategy (0 = by priority; no row also means 0).
INSERT INTO T_Base_PRI (F_PRINo, F_PRIName, F_IfChecked) VALUES (0, '按优先级', '1');

-- Site data (devices, kinds, routes, gates, cells) is not seeded here: the
-- device rows the code names (1001 = AGV kind 6 with its TCP endpoint,
-- 65534 = kind-28 PLC base block) are entered with SystemConfig, or by db/site.sql.
