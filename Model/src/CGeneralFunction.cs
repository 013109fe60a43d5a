/*
 * Reads and updates warehouse control tables to decide whether a device may run two paired tasks
 * together and to close finished steps. Most lookups start from a monitor index. They read its
 * manage task kind, FID and command order from T_Monitor_Task. Then they find the paired manage
 * task through F_RELATIVECONTORLID, trying first the task this one points to and then the task
 * that points back to it. ActionComplete ends a step: it writes the final status to IO_Control
 * through dboM, updates cell status and deletes the manage row via ReturnManageInfo, unlocks
 * devices, and removes the monitor row. The status constants are loaded from the database when the
 * class is first used, so any exception there surfaces as a TypeInitializationException.
 */
using System;
using System.Data;
using System.Data.OleDb;


using System.Text;
using DBFactory;
namespace Model
{
	/// 

	/// CGeneralFunction 的摘要说明。
	/// 

	public static class CGeneralFunction
	{
		public const string DBSend = "DB1";
		public const string DBGet = "DB2";
		/// <summary>
		/// Each status value is looked up by name through CGetInfo.GetIOControlStatus during type
		/// initialization, so the numbers live in the database and not in code. ActionComplete
		/// compares its ClearZero argument with TASKDELETE, and it writes TASKDELETE or TASKFINISH
		/// into IO_Control.Control_STATUS.
		/// </summary>
		public static readonly int TASKWAIT = CGetInfo.GetIOControlStatus("TASKWAIT").StatusID;//指令任务等待
		public static readonly int TASKRUN = CGetInfo.GetIOControlStatus("TASKRUN").StatusID;//指令任务运行
		public static readonly int TASKALTERROUTEAPPLY = CGetInfo.GetIOControlStatus("TASKALTERROUTEAPPLY").StatusID;//任务变更路径申请
		public static readonly int TASKALTERROUTEREPLY = CGetInfo.GetIOControlStatus("TASKALTERROUTEREPLY").StatusID;//任务路径变更申请回复
		public static readonly int TASKDELETE = CGetInfo.GetIOControlStatus("TASKDELETE").StatusID;//删除作业
		public static readonly int TASKSTOPOUTPUT = CGetInfo.GetIOControlStatus("TASKSTOPOUTPUT").StatusID;//物料出库停止
		public static readonly int TASKUNPACKFINISH = CGetInfo.GetIOControlStatus("TASKUNPACKFINISH").StatusID;//拆包完成
		public static readonly int TASKTYPEERROR = CGetInfo.GetIOControlStatus("TASKTYPEERROR").StatusID;//类型错误等待
		public static readonly int TASKPACKFINISH = CGetInfo.GetIOControlStatus("TASKPACKFINISH").StatusID;//组包完成。
		public static readonly int TASKCANCEL = CGetInfo.GetIOControlStatus("TASKCANCEL").StatusID;//任务取消
		public static readonly int TASKREPEATINPUT = CGetInfo.GetIOControlStatus("TASKREPEATINPUT").StatusID;//任务重复入库
		public static readonly int TASKEMPTYOUTPUT = CGetInfo.GetIOControlStatus("TASKEMPTYOUTPUT").StatusID;//任务无货出库
		public static readonly int TASKABEND = CGetInfo.GetIOControlStatus("TASKABEND").StatusID;//任务异常终止
		public static readonly int TASKFINISH = CGetInfo.GetIOControlStatus("TASKFINISH").StatusID;//任务完成
		public static readonly int TASKINPUTRFIDERROR = CGetInfo.GetIOControlStatus("TASKINPUTRFIDERROR").StatusID;//入库串号失败
		public static readonly int TASKOUTCONFIRM = CGetInfo.GetIOControlStatus("TASKOUTCONFIRM").StatusID;//出库作业上料回复失败
		public static readonly int TASKCHANGEFORK = CGetInfo.GetIOControlStatus("TASKCHANGEFORK").StatusID;//叉车变换等待
		public static readonly int TASKCONTROLREADED = CGetInfo.GetIOControlStatus("TASKCONTROLREADED").StatusID;
		public static readonly int TASKSINGLEFORKRUN = CGetInfo.GetIOControlStatus("TASKSINGLEFORKRUN").StatusID;//单发，就是一个任务单独运行，非合并

		/// <summary>
		/// Stack-related statuses are loaded the same way as the task statuses above, by name at
		/// type initialization.
		/// </summary>
		public static readonly int STACKREPEATINPUT = CGetInfo.GetIOControlStatus("STACKREPEATINPUT").StatusID;
		public static readonly int STACKEMPTYOUTPUT = CGetInfo.GetIOControlStatus("STACKEMPTYOUTPUT").StatusID;
		public static readonly int STACKREPEATINPUTAWAY = CGetInfo.GetIOControlStatus("STACKREPEATINPUTAWAY").StatusID;
		public static readonly int STACKEMPTYOUTPUTAWAY = CGetInfo.GetIOControlStatus("STACKEMPTYOUTPUTAWAY").StatusID;
		public static readonly int STACKREPEATINPUTDOUBLE = CGetInfo.GetIOControlStatus("STACKREPEATINPUTDOUBLE").StatusID;
		public static readonly int STACKEMPTYOUTPUTDOUBLE = CGetInfo.GetIOControlStatus("STACKEMPTYOUTPUTDOUBLE").StatusID;

		/// <summary>
		/// dbo runs every query on the control tables (T_Monitor_Task, T_Manage_Task, ST_CELL,
		/// T_Base_Device, T_Base_AGV_Gate); both connections are taken from CGetInfo when the class
		/// initializes.
		/// </summary>
		private static DBFactory.DBOperator dbo = CGetInfo.dbo;

		/// <summary>
		/// dboM is used here only for updates to IO_Control inside ActionComplete.
		/// </summary>
		private static DBFactory.DBOperator dboM = CGetInfo.dboM;

		/// <summary>
		/// One static slot shared by every caller: GetDeviceKindIdx and GetDoubleForkDetect
		/// overwrite it on each call, and GetDoubleForkDetect sets it back to null when it
		/// finishes.
		/// </summary>
		private static MDevice devinfo;

		/// <summary>
		/// Decides whether the task behind monitorIndex may run together with its paired task on
		/// device devIndex of kind devKind. Kinds 1, 2 and 6 are handled below; every other kind
		/// returns false.
		/// </summary>
		public static bool DoubleForkIfSync(int monitorIndex, int devIndex, int devKind)
		{
			// Each of these three reads the monitor row by index and gives -1 when it is missing;
			// with -1 values the paired-task lookups below find nothing and also yield -1.
			int mankind = CGeneralFunction.GetManageTaskKindIndexFromMonitor(monitorIndex);
			int fid = GetManageTaskIndexfromMonitor(monitorIndex);
			int order = GetDeviceOrderFromMonitor(monitorIndex);

			// Target values come from the paired task's monitor row for the same device and
			// command; device values come from this monitor row. For kind-1 devices both use the
			// same left or right column choice, so the two are comparable.
			int taskTargetX = CGeneralFunction.GetDoubleForkX(mankind, fid, devIndex, order);
			int deviceX = CGeneralFunction.GetXCoorFromMonitor(monitorIndex, devIndex, order);

			int taskTargetY = CGeneralFunction.GetDoubleForkY(mankind, fid, devIndex, order);
			int deviceY = CGeneralFunction.GetYCoorFromMonitor(monitorIndex, devIndex, order);

			int taskTargetZ = CGeneralFunction.GetDoubleForkZ(mankind, fid, devIndex, order);
			int deviceZ = CGeneralFunction.GetZCoorFromMonitor(monitorIndex, devIndex, order);

			// Runs after all six coordinate queries: if the related manage task has not yet set
			// FIntoStepOK to '1', the answer is true whatever the coordinates are.
			if(CGeneralFunction.GetDoubleForkUnIntoStep(monitorIndex))
			{
				return true;
			}
			else
			{
                switch (devKind)
                {
                    case 1:
                        // Kind 1: the two X lookups are repeated here rather than reusing
                        // taskTargetX and deviceX; when both are 1 the pair is accepted outright.
                        if (1 == CGeneralFunction.GetDoubleForkX(mankind, fid, devIndex, order) && CGeneralFunction.GetXCoorFromMonitor(monitorIndex, devIndex, order) == 1)
                        {
                            return true;
                        }
                        else
                        {
                            // The targets must be neighbours in X on the same Y and Z. Example:
                            // target (X 5, Y 3, Z 2) and device (X 4, Y 3, Z 2) give |5-4| = 1, so
                            // EqualMonitorDoubleFork makes the final decision; X 6 against X 4
                            // returns false.
                            if (Math.Abs(taskTargetX - deviceX) == 1 && taskTargetY == deviceY && deviceZ == taskTargetZ)
                            {
                                if (CGeneralFunction.EqualMonitorDoubleFork(mankind, fid, devIndex, order))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    // Kind 2 is accepted with no coordinate check.
                    case 2://AGV缓存区叉车机构是一样的
                        return true;
                    case 6:
                        // Kind 6 checks X adjacency only; Y and Z are fetched but not compared,
                        // and EqualAGVGateDoubleFork decides on gate order and side.
                        if (Math.Abs(taskTargetX - deviceX) == 1)
                        {
                            if (CGeneralFunction.EqualAGVGateDoubleFork(mankind, fid, devIndex, order))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                }

				// Reached for any devKind other than 1, 2 or 6.
				return false;


			}
		}

		/// <summary>
		/// Finds a kind-28 device whose F_S7Connection equals the builder's text; single quotes are
		/// doubled so the text is matched literally. With several matches the first row returned is
		/// used, and null is returned when there is none.
		/// </summary>
		public static MDevice GetDevice28AllDB1Data(StringBuilder sb)
		{
			DataView dv = dbo.ExceSQL("SELECT F_DeviceIndex  FROM T_Base_Device WHERE (F_DeviceKindIndex = 28 and F_S7Connection='" + sb.ToString().Replace("'", "''") + "')").Tables[0].DefaultView;

            if (dv.Count > 0)
            {
                return CGetInfo.GetDeviceInfo(Convert.ToInt32(dv[0]["F_DeviceIndex"]));
            }
            else
            {
                return null;
            }
		}

		/// 

		/// 根据当前路径，查询走哪个叉上
		/// 

		/// 当前路径
		/// AorB
		public static string GetUseAwayFork(int monitorIndex)
		{
			// Returns the raw F_UseAwayFork text of the monitor row; a NULL column becomes an
			// empty string through DBNull.ToString, and "-" means no monitor row exists.
			string sql = "SELECT F_UseAwayFork FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIndex.ToString() + ")";
			DataView dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

			if(dv.Count > 0)
			{
				return dv[0][0].ToString();
			}
			else
			{
				return "-";
			}
		}

		/// 

		/// 查询上次叉车是否开90度过弯
		/// 

		/// 当前路径
		///<returns>0上一次是开90度过弯 ；1 直走 ；</returns>
		public static int GetUseAwayFork(int monitorIndex, int devIndex, int devOrder)
		{
			// Decides which fork side to use from the ST_CELL row at this monitor's Z, X, Y in the
			// warehouse of stack devIndex. FDoubleFork 1 maps to 0, 2 maps to 1, and 0 or a
			// missing cell falls back to comparing against the paired target. Any other stored
			// value is returned unchanged.
			int zCoor = CGeneralFunction.GetZCoorFromMonitor(monitorIndex, devIndex, devOrder);
			int xCoor = CGeneralFunction.GetXCoorFromMonitor(monitorIndex, devIndex, devOrder);
			int yCoor = CGeneralFunction.GetYCoorFromMonitor(monitorIndex, devIndex, devOrder);
			string WAREHOUSE = GetWAREHOUSEFromSTCELL(devIndex);
			int mankind = CGeneralFunction.GetManageTaskKindIndexFromMonitor(monitorIndex);
			int fid = GetManageTaskIndexfromMonitor(monitorIndex);
			DataView dv;
			int doubleFork = 1;
			try
			{
				dv = dbo.ExceSQL("SELECT FDoubleFork FROM ST_CELL WHERE (FWAREHOUSE='" + WAREHOUSE.Replace("'", "''") + "') and (F_Z = " + zCoor.ToString() + ") AND (F_X = " + xCoor.ToString() + ") AND (F_Y = " + yCoor.ToString() + ")").Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					doubleFork = Convert.ToInt32(dv[0][0]);
				}
				else
				{
					// A missing cell is treated like FDoubleFork 0, so the direction is worked out
					// from the paired task's target.
					doubleFork = 0;
				}

				// Compares the paired target with this position axis by axis: X first, then Y,
				// then Z. A smaller target gives 1 and a larger one gives 0. Example: own X 10,
				// target X 7 gives 1; target X 12 gives 0. With X equal, own Y 4 and target Y 6
				// give 0. If all three axes are equal, or the Y or Z target is -1, the result
				// stays 0. Only a missing X target gives 1.
				switch(doubleFork)//当到此处是0，那么肯定不是要调头，所以要通过目标位置判断叉子该往哪边。
				{
					case 0:
						int desX = GetDoubleForkX(mankind, fid, devIndex, devOrder);
						if(desX != -1)
						{
							if(desX == xCoor)
							{
								int desY = CGeneralFunction.GetDoubleForkY(mankind, fid, devIndex, devOrder);
								if(desY != -1)
								{
									if(desY == yCoor)
									{
										int desZ = CGeneralFunction.GetDoubleForkZ(mankind, fid, devIndex, devOrder);
										if(desZ != -1)
										{
											if(desZ != zCoor)
											{
												if(desZ < zCoor)
												{
													doubleFork = 1;//叉子要往左走。左叉
												}
												else
												{
													doubleFork = 0;//叉子要往左走。右叉
												}
											}
										}
									}
									else if(desY < yCoor)
									{
										doubleFork = 1;//叉子要往左走。左叉
									}
									else
									{
										doubleFork = 0;//叉子要往左走。右叉
									}
								}
							}
							else if(desX < xCoor)
							{
								doubleFork = 1;//叉子要往左走。左叉
							}
							else
							{
								doubleFork = 0;//叉子要往左走。右叉
							}
						}
						else
						{
							//不应该有效
							doubleFork = 1;
						}
						break;
					// The stored cell value is inverted: 1 becomes 0 and 2 becomes 1.
					case 1:
						doubleFork = 0;
						break;
					case 2:
						doubleFork = 1;
						break;
				}
				return doubleFork;
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}
		}

		/// <summary>
		/// Returns the raw FDoubleFork of the cell at z, x, y in the given warehouse with no
		/// remapping, or 0 when no cell matches. A null warehouse is matched as an empty string.
		/// </summary>
		public static int GetDoubleForkFromST_CELL(int z, int x, int y, string FWAREHOUSE)
		{
			DataView dv;
			int doubleFork = 1;
			try
			{
				dv = dbo.ExceSQL("SELECT FDoubleFork FROM ST_CELL WHERE (FWAREHOUSE='" + (FWAREHOUSE ?? "").Replace("'", "''") + "') and (F_Z = " + z.ToString() + ") AND (F_X = " + x.ToString() + ") AND (F_Y = " + y.ToString() + ")").Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					// Convert.ToInt32 throws on a NULL FDoubleFork, and the exception is rethrown
					// to the caller.
					doubleFork = Convert.ToInt32(dv[0][0]);
				}
				else
				{
					doubleFork = 0;
				}


				return doubleFork;
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}
		}

		/// <summary>
		/// Returns FWAREHOUSE from the first ST_CELL row with this FStack, or an empty string when
		/// the stack has no cells.
		/// </summary>
		public static string GetWAREHOUSEFromSTCELL(int stackIndex)
		{
			DataView dv;
			try
			{
				dv = dbo.ExceSQL("SELECT FWAREHOUSE FROM ST_CELL WHERE  (FStack = " + stackIndex.ToString() + ")").Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					return dv[0][0].ToString();
				}
				else
				{
					return "";
				}

			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

		/// 

		/// 查询叉车目标位置的X坐标
		/// 

		///工作模式
		///任务ID号
		/// 
		public static int GetDoubleForkX(int mankind, int fid, int devIdx, int devOrder)
		{
			// Reads the paired task's X target for this device and command. By default it uses
			// F_NumParam2; for kind-1 devices a right slide uses F_NumParam5. First it follows
			// this task's F_RELATIVECONTORLID to the related task's monitor row. If that row is
			// absent, it looks for a task whose F_RELATIVECONTORLID equals fid. It returns -1 when
			// either step finds nothing.
			DataView dv;
			string fieldx = "F_NumParam2";

			if(CGeneralFunction.GetDeviceKindIdx(devIdx) == 1)//堆垛机需要区分左右shan
			{
				if(devOrder == (int)StaOrder.HorizontalSlideLeft)
				{
					fieldx = "F_NumParam2";
				}
				else if(devOrder == (int)StaOrder.HorizontalSlideRight)
				{
					fieldx = "F_NumParam5";
				}
			}

			try
			{
				DataView parentDv = dbo.ExceSQL("select F_RELATIVECONTORLID from T_Manage_Task where (FID = " + fid.ToString() + ") AND  (F_ManageTaskKindIndex = " + mankind.ToString() + ")").Tables[0].DefaultView;
				// If this manage task itself is missing, -1 is returned at once and the reverse
				// direction is never tried.
				if(parentDv.Count == 0) return -1;
				// fieldx is always one of two fixed column names chosen above, so only the numeric
				// ids vary in the statement.
				string sql = "SELECT " + fieldx + " FROM T_Monitor_Task Where ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ")  and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")  AND (T_Monitor_Task.F_ManageTaskIndex=" + parentDv[0]["F_RELATIVECONTORLID"] + ")";
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0][fieldx]);
				}
				else
				{
					// Reverse direction: this task is the one others point to, so the partner's
					// own FID gives its monitor rows; only the first partner row is used.
					parentDv = dbo.ExceSQL("select T_Manage_Task.FID  from T_Manage_Task where (T_Manage_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (F_RELATIVECONTORLID = " + fid.ToString() + ")").Tables[0].DefaultView;
					if(parentDv.Count == 0) return -1;
					sql = "SELECT " + fieldx + " FROM T_Monitor_Task Where ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ") and  (T_Monitor_Task.F_ManageTaskIndex= " + parentDv[0]["FID"] + ")";
					dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

					if(dv.Count > 0)
					{
						return Convert.ToInt32(dv[0][fieldx]);
					}
					else
					{
						return -1;
					}
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}


		}

		/// <summary>
		/// Same two-step paired lookup as GetDoubleForkX, reading Y from F_NumParam3, or from
		/// F_NumParam6 for a kind-1 right slide, and returning -1 when nothing matches.
		/// </summary>
		public static int GetDoubleForkY(int mankind, int fid, int devIdx, int devOrder)
		{
			DataView dv;
			string fieldx = "F_NumParam3";

			if(CGeneralFunction.GetDeviceKindIdx(devIdx) == 1)//堆垛机需要区分左右shan
			{
				if(devOrder == (int)StaOrder.HorizontalSlideLeft)
				{
					fieldx = "F_NumParam3";
				}
				else if(devOrder == (int)StaOrder.HorizontalSlideRight)
				{
					fieldx = "F_NumParam6";
				}
			}

			try
			{
				DataView parentDv = dbo.ExceSQL("select F_RELATIVECONTORLID from T_Manage_Task where FID = " + fid.ToString() + " and F_ManageTaskKindIndex=" + mankind.ToString()).Tables[0].DefaultView;
				if(parentDv.Count == 0) return -1;
				string sql = "SELECT " + fieldx + " FROM T_Monitor_Task Where (T_Monitor_Task.F_ManageTaskIndex=" + parentDv[0]["F_RELATIVECONTORLID"] + "  ) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ")  and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0][fieldx]);
				}
				else
				{
					parentDv = dbo.ExceSQL("select FID from T_Manage_Task where F_RELATIVECONTORLID = " + fid.ToString() + " and F_ManageTaskKindIndex=" + mankind.ToString()).Tables[0].DefaultView;
					if(parentDv.Count == 0) return -1;
					sql = "SELECT " + fieldx + " FROM T_Monitor_Task Where (T_Monitor_Task.F_ManageTaskIndex=" + parentDv[0]["FID"] + " ) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ")  and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
					dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
					if(dv.Count > 0)
					{
						return Convert.ToInt32(dv[0][fieldx]);
					}
					else
					{
						return -1;
					}
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}
		}

		/// <summary>
		/// Z counterpart using F_NumParam1, or F_NumParam4 for a kind-1 right slide. It joins
		/// T_Manage_Task with T_Monitor_Task instead of querying twice. A missing manage task
		/// therefore just gives an empty join, and the reverse join is still tried before returning
		/// -1.
		/// </summary>
		public static int GetDoubleForkZ(int mankind, int fid, int devIdx, int devOrder)
		{
			DataView dv;
			string fieldx = "F_NumParam1";

			if(CGeneralFunction.GetDeviceKindIdx(devIdx) == 1)//堆垛机需要区分左右shan
			{
				if(devOrder == (int)StaOrder.HorizontalSlideLeft)
				{
					fieldx = "F_NumParam1";
				}
				else if(devOrder == (int)StaOrder.HorizontalSlideRight)
				{
					fieldx = "F_NumParam4";
				}
			}

			try
			{
				string sql = "SELECT " + fieldx + " FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.F_RELATIVECONTORLID = T_Monitor_Task.F_ManageTaskIndex " +
					" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (FID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0][fieldx]);
				}
				else
				{
					sql = "SELECT " + fieldx + " FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.FID = T_Monitor_Task.F_ManageTaskIndex " +
						" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (F_RELATIVECONTORLID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
					dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
					if(dv.Count > 0)
					{
						return Convert.ToInt32(dv[0][fieldx]);
					}
					else
					{
						return -1;
					}
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}
		}

		///<summary>
		///判断子任务是否要缩短，效率优化步骤
		///退出条件，只要子任务的双叉状态不一致，则需要完结子任务，如切换叉子，拉进、放货步骤
		/// 只有满足同扇叉的情况下（也就是小车在巷道，立着等下货，此后再启动下一个动作。0表示子任务执行过程中小车有移动，小车执行完任务不动等下一个时候）；才可立即启动下一个动作（同堆垛机任务）
		///<param name="mankind">任务顺序</param>
		///<param name="devIdx">小车号</param>
		///		<param name="devOrder">子任务序列</param>
		///</summary>
		/// 

		/// 将ManageTask里的子任务切开，判断子任务的开叉动作是否与正在执行的子任务一致，如果一致由一返回真否则返回假
		/// 

		///工作模式编号
		///任务编号
		///子任务编号
		/// 
		public static bool EqualMonitorDoubleFork(int mankind, int fid, int devIdx, int devOrder)
		{
			// Compares the fork side of the paired task's monitor row with this task's own row for
			// the same device and command. It returns true only when the X order and the
			// F_UseAwayFork order agree.
			DataView dv;
			char taskDouFork = '0';
			char sonTaskDoubleFork = '0';
			//需要新增3个叉子的责任参数
			string x = "F_NumParam2";
			string y = "F_NumParam3";
			string z = "F_NumParam1";
			// For kind-1 devices, left slide or vertical move reads columns 1/2/3, and right slide
			// or combined move reads 4/5/6; every other order keeps 1/2/3.
			if(CGeneralFunction.GetDeviceKindIdx(devIdx) == 1)//堆垛机需要区分左右shan
			{
				if(devOrder == (int)StaOrder.HorizontalSlideLeft || devOrder == (int)StaOrder.VerticalMove)
				{
					x = "F_NumParam2";
					y = "F_NumParam3";
					z = "F_NumParam1";
				}
				else if(devOrder == (int)StaOrder.HorizontalSlideRight || devOrder == (int)StaOrder.HoizontalAndVerticalMoveTogether)//竖直运动时，同行不同列，则不要紧挨在一起。
				{
					x = "F_NumParam5";
					y = "F_NumParam6";
					z = "F_NumParam4";
				}
			}

			try
			{
				#region 查询主任务开叉的动作是什么
				int taskTargetX = 0;
				int taskTargetY = 0;
				int taskTargetZ = 0;
				DataView porDv;
				// Forward join: the paired row belongs to the task named in this task's
				// F_RELATIVECONTORLID. Convert.ToChar needs F_UseAwayFork to be exactly one
				// character, or it throws.
				string sql = "SELECT " + z + "," + x + "," + y + ",F_UseAwayFork FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.F_RELATIVECONTORLID = T_Monitor_Task.F_ManageTaskIndex " +
					" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (FID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
				porDv = dbo.ExceSQL(sql).Tables[0].DefaultView;
				//全部用存储内的参数体系取值,后续全部取存储过程里的参数，此处可以不用判断
				if(porDv.Count > 0)
				{
					taskTargetZ = Convert.ToInt32(porDv[0][z]);
					taskTargetX = Convert.ToInt32(porDv[0][x]);
					taskTargetY = Convert.ToInt32(porDv[0][y]);
					taskDouFork = Convert.ToChar(porDv[0]["F_UseAwayFork"]);
				}
				else
				{
					// Reverse join: used when this task is the one another task points to.
					sql = "SELECT " + z + "," + x + "," + y + ",F_UseAwayFork FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.FID = T_Monitor_Task.F_ManageTaskIndex " +
						" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (F_RELATIVECONTORLID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
					porDv = dbo.ExceSQL(sql).Tables[0].DefaultView;
					if(porDv.Count > 0)
					{
						taskTargetZ = Convert.ToInt32(porDv[0][z]);
						taskTargetX = Convert.ToInt32(porDv[0][x]);
						taskTargetY = Convert.ToInt32(porDv[0][y]);
						taskDouFork = Convert.ToChar(porDv[0]["F_UseAwayFork"]);
					}

				}

				#endregion
				// All-zero targets mean no paired row was found (or the target really is 0,0,0),
				// so the pair is refused.
				if(taskTargetX == 0 && taskTargetZ == 0 && taskTargetY == 0)
				{
					return false;
				}
				#region 查询子任务开叉的动作是什么
				int monitorTargetX = 0;
				int monitorTargetY = 0;
				int monitorTargetZ = 0;

				// This task's own monitor row is found by fid, device and command, not by monitor
				// index.
				sql = "SELECT " + z + "," + x + "," + y + ",F_UseAwayFork FROM T_Monitor_Task Where ( F_ManageTASKKINDINDEX = " + mankind.ToString() + ") AND (F_ManageTaskIndex = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					monitorTargetZ = Convert.ToInt32(dv[0][z]);
					monitorTargetX = Convert.ToInt32(dv[0][x]);
					monitorTargetY = Convert.ToInt32(dv[0][y]);
					sonTaskDoubleFork = Convert.ToChar(dv[0]["F_UseAwayFork"]);
					// The characters compare by code, so '0' < '1'. Example: own X 6 with fork '1'
					// against paired X 5 with fork '0' gives true. Own X 6 with '0' against paired
					// X 5 with '1' gives false. Equal X values always give false.
					if(monitorTargetX > taskTargetX && sonTaskDoubleFork > taskDouFork || taskTargetX > monitorTargetX && taskDouFork > sonTaskDoubleFork)
					{
						return true;
					}
					else
					{
						return false;
					}

				}
				else
				{
					return false;
				}

				#endregion
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}


		/// 
		/// 判断子任务是否执行到了过人门缓存区的动作
		/// 
		/// 
		/// 
		/// 
		/// 
		public static bool EqualAGVGateDoubleFork(int mankind, int fid, int devIdx, int devOrder)
		{
			// For kind-6 devices, decides whether the paired task's target and this task's target
			// are AGV gates that can be served together. X is read from F_NumParam2 for
			// DetectRightFork, or from F_NumParam5 for DetectLeftFork and Down.
			DataView dv;
			//需要新增3个叉子的责任参数
			string x = "F_NumParam2";

			if(CGeneralFunction.GetDeviceKindIdx(devIdx) == 6)
			{
				if(devOrder == (int)OtherOrder.DetectRightFork)//是通往库区那边的
				{
					x = "F_NumParam2";
				}
				else if(devOrder == (int)OtherOrder.DetectLeftFork)//是通往过人门，汽淋区转换的
				{
					x = "F_NumParam5";
				}
				else if(devOrder == (int)OtherOrder.Down)//是通往过人门，汽淋区转换的
				{
					x = "F_NumParam5";
				}
			}

			try
			{
				#region 查询主任务目标点正在执行的是过人门汽淋存储相关的缓存，还是往轨道去
				int taskTargetX = 0;
				int taskGate = 0;
				int monitorTargetX = 0;
				int monitorGate = 0;
				int monitorTargetUseAwayFork = 0;
				int taskTargetUseAwayFork = 0;
				int monitorTargetChannelLeft = 0;
				int taskTargetChannelLeft = 0;
				DataView porDv;
				string sql = "SELECT " + x + " FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.F_RELATIVECONTORLID = T_Monitor_Task.F_ManageTaskIndex " +
					" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (FID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
				porDv = dbo.ExceSQL(sql).Tables[0].DefaultView;
				//全部用存储内的参数体系取值,后续全部取存储过程里的参数，此处可以不用判断
				if(porDv.Count > 0)
				{
					taskTargetX = Convert.ToInt32(porDv[0][x]);
					// The paired target X is treated as a gate device index. Its F_Sequence gives
					// the gate order, and 0 means the target is not a gate.
					porDv = dbo.ExceSQL("SELECT F_Sequence FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = " + taskTargetX.ToString() + ")").Tables[0].DefaultView;
					if(porDv.Count > 0)
					{
						taskGate = Convert.ToInt32(porDv[0]["F_Sequence"]);
					}
					else
					{
						taskGate = 0;
					}
				}
				else
				{
					sql = "SELECT " + x + " FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.FID = T_Monitor_Task.F_ManageTaskIndex " +
						" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (F_RELATIVECONTORLID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
					porDv = dbo.ExceSQL(sql).Tables[0].DefaultView;
					if(porDv.Count > 0)
					{
						taskTargetX = Convert.ToInt32(porDv[0][x]);
						porDv = dbo.ExceSQL("SELECT F_Sequence FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = " + taskTargetX.ToString() + ")").Tables[0].DefaultView;
						if(porDv.Count > 0)
						{
							taskGate = Convert.ToInt32(porDv[0]["F_Sequence"]);
						}
						else
						{
							taskGate = 0;
						}
					}

				}
				#endregion

				// If the paired target is not a gate, the two tasks never run together.
				if(taskGate == 0)
				{
					return false;
				}

				#region 查询子任务目标点正在执行的是过人门汽淋存储相关的缓存，还是往轨道去
				sql = "SELECT " + x + " FROM T_Monitor_Task Where ( F_ManageTASKKINDINDEX = " + mankind.ToString() + ") AND (F_ManageTaskIndex = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + devOrder.ToString() + ")";
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					monitorTargetX = Convert.ToInt32(dv[0][x]);
					// Here monitorGate may stay 0, but the same gate then has no T_Base_AGV_Gate
					// row, so the lookup at the region below returns false.
					porDv = dbo.ExceSQL("SELECT F_Sequence FROM T_Base_AGV_Gate WHERE (F_AGVGateDeviceIndex = " + monitorTargetX.ToString() + ")").Tables[0].DefaultView;
					if(porDv.Count > 0)
					{
						monitorGate = Convert.ToInt32(porDv[0]["F_Sequence"]);
					}
					else
					{
						monitorGate = 0;
					}
					//下面判断出子任务起始目标点确实也是写AGV缓存区的话。
					#region 看这两个过人门缓存能不能同是叉离去模式

					porDv = dbo.ExceSQL("SELECT F_UseAwayFork,F_IfChannelLeft FROM T_Base_AGV_Gate WHERE F_AGVGateDeviceIndex =" + taskTargetX.ToString()).Tables[0].DefaultView;
					if(porDv.Count > 0)
					{
						taskTargetUseAwayFork = Convert.ToInt32(porDv[0]["F_UseAwayFork"]);
						taskTargetChannelLeft = Convert.ToInt32(porDv[0]["F_IfChannelLeft"]);
					}
					else
					{
						return false;
					}
					porDv = dbo.ExceSQL("SELECT F_UseAwayFork,F_IfChannelLeft FROM T_Base_AGV_Gate WHERE F_AGVGateDeviceIndex =" + monitorTargetX.ToString()).Tables[0].DefaultView;
					if(porDv.Count > 0)
					{
						monitorTargetUseAwayFork = Convert.ToInt32(porDv[0]["F_UseAwayFork"]);
						monitorTargetChannelLeft = Convert.ToInt32(porDv[0]["F_IfChannelLeft"]);
					}
					else
					{
						return false;
					}

					#endregion

					#region 根据叉进叉出的机制判断。这两个点是不是相同的机制，只有相同的时候，小车才可以与堆垛机并行运行

					// True only when the gate order and the use-away-fork order point the same way
					// and both gates are on the same channel side. Example: paired gate sequence 2
					// with fork 0 and own gate sequence 3 with fork 1, both with F_IfChannelLeft
					// 1, gives true. Equal sequences always give false.
					if((monitorGate > taskGate && monitorTargetUseAwayFork > taskTargetUseAwayFork || taskGate > monitorGate && taskTargetUseAwayFork > monitorTargetUseAwayFork) && monitorTargetChannelLeft == taskTargetChannelLeft)
					{
						return true;
					}
					else
					{
						return false;
					}
					#endregion

				}
				else
				{
					return false;
				}

				#endregion
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}
		}

		/// 

		/// 获取子任务的Z坐标
		/// 

		/// 
		/// 
		/// 
		/// 
		/// 
		public static int GetZCoorFromMonitor(int monitorIndex, int devIdx, int devOrder)
		{
			// Reads Z for one monitor row by index, or -1 when the row is missing. Unlike the X
			// and Y readers, for kind-1 devices it also switches on VerticalMove (F_NumParam1) and
			// HoizontalAndVerticalMoveTogether (F_NumParam4).
			DataView dv;
			string npara = "F_NumParam1";

			if(CGeneralFunction.GetDeviceKindIdx(devIdx) == 1)//堆垛机需要区分左右shan
			{
				if(devOrder == (int)StaOrder.VerticalMove || devOrder == (int)StaOrder.HorizontalSlideLeft)
				{
					npara = "F_NumParam1";
				}
				else if(devOrder == (int)StaOrder.HoizontalAndVerticalMoveTogether || devOrder == (int)StaOrder.HorizontalSlideRight)//竖直运动时，同行不同列，则不要紧挨在一起。
				{
					npara = "F_NumParam4";
				}
			}

			try
			{
				dv = dbo.ExceSQL("SELECT " + npara + " FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIndex.ToString() + ")").Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0][0]);
				}
				else
				{
					return -1;
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

		/// <summary>
		/// Reads X from F_NumParam2, or from F_NumParam5 for a kind-1 right slide, for one monitor
		/// row, and returns -1 when the row is missing.
		/// </summary>
		public static int GetXCoorFromMonitor(int monitorIndex, int devIdx, int devOrder)
		{
			DataView dv;
			string npara = "F_NumParam2";

			if(CGeneralFunction.GetDeviceKindIdx(devIdx) == 1)//堆垛机需要区分左右shan
			{
				if(devOrder == (int)StaOrder.HorizontalSlideLeft)
				{
					npara = "F_NumParam2";
				}
				else if(devOrder == (int)StaOrder.HorizontalSlideRight)//竖直运动时，同行不同列，则不要紧挨在一起。
				{
					npara = "F_NumParam5";
				}
			}

			try
			{
				dv = dbo.ExceSQL("SELECT " + npara + " FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIndex.ToString() + ")").Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0][0]);
				}
				else
				{
					return -1;
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

		/// <summary>
		/// Reads Y from F_NumParam3, or from F_NumParam6 for a kind-1 right slide, for one monitor
		/// row, and returns -1 when the row is missing.
		/// </summary>
		public static int GetYCoorFromMonitor(int monitorIndex, int devIdx, int devOrder)
		{
			DataView dv;
			string npara = "F_NumParam3";

			if(CGeneralFunction.GetDeviceKindIdx(devIdx) == 1)//堆垛机需要区分左右shan
			{
				if(devOrder == (int)StaOrder.HorizontalSlideLeft)
				{
					npara = "F_NumParam3";
				}
				else if(devOrder == (int)StaOrder.HorizontalSlideRight)//竖直运动时，同行不同列，则不要紧挨在一起。
				{
					npara = "F_NumParam6";
				}
			}
			try
			{
				dv = dbo.ExceSQL("SELECT " + npara + " FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIndex.ToString() + ")").Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0][0]);
				}
				else
				{
					return -1;
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

		/// 

		/// 获取堆垛机双叉探测信息 
		/// 

		/// 0为任务索引，1为执行顺序，2为设备编号，3为路径编号。当都不存在，即为空。
		public static string[] GetDoubleForkMonitorInfo(int monitorIndex, int devIdx)
		{
			// Returns the paired task's monitor row for this device and this monitor's command
			// order as [F_MonitorIndex, F_AheadDetect, F_DeviceIndex, F_RouteID]. It tries the
			// forward relation first, then the reverse one, and returns null when neither matches.
			DataView dv;
			string[] str = null;
			try
			{
				int mankind = CGeneralFunction.GetManageTaskKindIndexFromMonitor(monitorIndex);
				int fid = GetManageTaskIndexfromMonitor(monitorIndex);
				int order = GetDeviceOrderFromMonitor(monitorIndex);

				string sql = "SELECT F_MonitorIndex,F_AheadDetect,F_DeviceIndex,F_RouteID FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.F_RELATIVECONTORLID = T_Monitor_Task.F_ManageTaskIndex " +
					" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (FID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + order.ToString() + ")";
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					str = new string[4];
					str[0] = dv[0]["F_MonitorIndex"].ToString();
					str[1] = dv[0]["F_AheadDetect"].ToString();
					str[2] = dv[0]["F_DeviceIndex"].ToString();
					str[3] = dv[0]["F_RouteID"].ToString();
				}
				else//调头过来的转换，也可以前瞻
				{
					sql = "SELECT F_MonitorIndex,F_AheadDetect,F_DeviceIndex,F_RouteID FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.FID = T_Monitor_Task.F_ManageTaskIndex " +
						" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (F_RELATIVECONTORLID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and F_DeviceCommandIndex=" + order.ToString() + ")";
					dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
					if(dv.Count > 0)
					{
						str = new string[4];
						str[0] = dv[0]["F_MonitorIndex"].ToString();
						str[1] = dv[0]["F_AheadDetect"].ToString();
						str[2] = dv[0]["F_DeviceIndex"].ToString();
						str[3] = dv[0]["F_RouteID"].ToString();
					}
					else
					{
						return null;
					}
				}
				// The return value is captured before the finally block runs, so clearing str
				// there does not null the array handed to the caller.
				return str;
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
				str = null;
			}

		}

		/// <summary>
		/// True when the paired task, searched in either direction, has any monitor row on devIdx
		/// whose f_status is greater than status. The command order is not filtered here, unlike
		/// the string[] overload.
		/// </summary>
		public static bool GetDoubleForkMonitorInfo(int monitorIndex, int devIdx, int status)
		{
			DataView dv;
			try
			{

				int mankind = CGeneralFunction.GetManageTaskKindIndexFromMonitor(monitorIndex);
				int fid = GetManageTaskIndexfromMonitor(monitorIndex);

				string sql = "SELECT F_MonitorIndex,F_AheadDetect,F_DeviceIndex,F_RouteID FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.F_RELATIVECONTORLID = T_Monitor_Task.F_ManageTaskIndex " +
					" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (FID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and f_status>" + status.ToString() + ")";
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					return true;
				}
				else//调头过来的转换，也可以前瞻
				{
					sql = "SELECT F_MonitorIndex,F_AheadDetect,F_DeviceIndex,F_RouteID FROM T_Manage_Task,T_Monitor_Task Where (T_Manage_Task.FID = T_Monitor_Task.F_ManageTaskIndex " +
						" AND T_Manage_Task.F_ManageTaskKindIndex = T_Monitor_Task.F_ManageTASKKINDINDEX) and ( T_Monitor_Task.F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (F_RELATIVECONTORLID = " + fid.ToString() + ") and (F_DeviceIndex=" + devIdx.ToString() + " and f_status>" + status.ToString() + ")";
					dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
					if(dv.Count > 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}
		}

		/// 

		/// 获取正在进入步骤的二个子任
		/// 

		/// 监控ID
		///0表示没有，1表示有
		public static bool GetDoubleForkUnIntoStep(int monitorIndex)
		{
			// True when the manage task related to this one, in either direction, has FIntoStepOK
			// other than '1'. DoubleForkIfSync then treats the pair as not needing its coordinate
			// checks.
			DataView dv;
			try
			{
				int mankind = CGeneralFunction.GetManageTaskKindIndexFromMonitor(monitorIndex);
				int fid = GetManageTaskIndexfromMonitor(monitorIndex);

				// A task with F_RELATIVECONTORLID not equal to -1 points at its partner, so the
				// partner's own row is checked. If that partner has FIntoStepOK '1', false is
				// returned and the reverse direction is not tried.
				string sql = "SELECT F_RELATIVECONTORLID FROM T_Manage_Task Where (T_Manage_Task.F_RELATIVECONTORLID <>-1 ) and ( F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (FID = " + fid.ToString() + ")";
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;

				if(dv.Count > 0)
				{
					//是一个主任务的子任务
					sql = "SELECT FID FROM T_Manage_Task Where ( F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (FID = " + dv[0][0] + " and FIntoStepOK<>'1')";
					dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
					if(dv.Count > 0)
					{
						//进入步骤只要不是完成状态就认为不和改子任务同步进行
						return true;
					}
				}
				else
				{

					// Otherwise this task may be the one pointed at; only the first task pointing
					// to fid is checked.
					sql = "SELECT FID FROM T_Manage_Task Where ( F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (F_RELATIVECONTORLID = " + fid.ToString() + ")";
					dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
					if(dv.Count > 0)
					{
						//否则，他是一个主任务
						sql = "SELECT FID FROM T_Manage_Task Where ( F_ManageTaskKindIndex = " + mankind.ToString() + ") AND (FID = " + dv[0][0] + " and FIntoStepOK<>'1')";
						dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
						if(dv.Count > 0)
						{
							//进入步骤只要不是完成状态就认为不和改子任务同步进行
							return true;
						}
					}
				}

				return false;
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}
		}

		/// 

		/// 从Monitor中获取任务编号
		/// 

		/// 
		/// 
		public static int GetManageTaskIndexfromMonitor(int monitorIdx)
		{
			// Returns F_ManageTaskIndex of the monitor row, or -1 when it is missing; a NULL value
			// would throw from Convert.ToInt32.
			DataView dv;
			try
			{
				dv = dbo.ExceSQL("SELECT F_ManageTaskIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx.ToString() + ")").Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0]["F_ManageTaskIndex"]);
				}
				else
				{
					return -1;
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}


		}

		/// 

		/// 从Monitor中获取工作模式
		/// 

		/// 
		/// 
		public static int GetManageTaskKindIndexFromMonitor(int monitorIdx)
		{
			// Returns the manage task kind of the monitor row, or -1 when it is missing.
			// ActionComplete treats kind 1 as a scheduler task whose status is written back to
			// IO_Control.
			DataView dv;
			try
			{
				dv = dbo.ExceSQL("SELECT F_ManageTaskKindIndex FROM T_Monitor_Task WHERE (F_MonitorIndex = " + monitorIdx.ToString() + ")").Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0]["F_ManageTaskKindIndex"]);
				}
				else
				{
					return -1;
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

		/// 

		/// 从Monitor中获取子任务编号
		/// 

		/// 
		/// 
		public static int GetDeviceOrderFromMonitor(int MonitorIndex)
		{
			DataView dv;
			try
			{
				//子任务顺序是必须字段，没有该字段表明不是任务
				string sql = "select F_DeviceCommandIndex from T_Monitor_Task where (F_DeviceCommandIndex IS NOT NULL) and F_MonitorIndex=" + MonitorIndex.ToString();
				// Rows with a NULL command index are excluded in SQL, so they give -1 instead of a
				// conversion error.
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0]["F_DeviceCommandIndex"]);
				}
				else
				{
					return -1;
				}

			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

		/// 

		/// 获取设备类型
		/// 

		/// 
		/// 
		public static int GetDeviceKindIdx(int devIdx)
		{
			// Stores the looked-up device in the shared devinfo field and returns its DeviceKind;
			// every coordinate reader calls this once per query to pick its columns.
			try
			{
				devinfo = CGetInfo.GetDeviceInfo(devIdx);
				return devinfo.DeviceKind;
			}
			catch(Exception err)
			{
				throw err;
			}
		}

		/// 

		/// 获取堆垛机编号
		/// 

		/// 
		/// 
		public static int GetDeviceIndexFromMonitor(int MonitorIndex)
		{
			DataView dv;
			try
			{

				// Rows with a NULL device index are filtered out, so such a monitor returns -1.
				string sql = "select F_DeviceIndex from T_Monitor_Task where (F_DeviceIndex IS NOT NULL) and F_MonitorIndex=" + MonitorIndex.ToString();
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					return Convert.ToInt32(dv[0]["F_DeviceIndex"]);
				}
				else
				{
					return -1;
				}

			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

		/// <summary>
		/// Fills box type and quantity from F_NumParam5 and F_NumParam6, the same columns the
		/// coordinate readers use as right-fork X and Y for stackers. Both outputs stay 0 when the
		/// row is missing or either column is NULL, because the SQL already excludes NULLs.
		/// </summary>
		public static void GetBoxTypeAndQUANTITYFromMonitor(int MonitorIndex, out int boxtype, out int QUANTITY)
		{
			boxtype = 0;
			QUANTITY = 0;

			DataView dv;

			try
			{
				string sql = "select F_NumParam5 ,F_NumParam6 from T_Monitor_Task where (F_NumParam5 IS NOT NULL)  and (F_NumParam6 IS NOT NULL)and F_MonitorIndex=" + MonitorIndex.ToString();
				dv = dbo.ExceSQL(sql).Tables[0].DefaultView;
				if(dv.Count == 0) return;
				if(dv[0]["F_NumParam5"] != System.DBNull.Value)
				{
					boxtype = Convert.ToInt32(dv[0]["F_NumParam5"]);
				}
				if(dv[0]["F_NumParam6"] != System.DBNull.Value)
				{
					QUANTITY = Convert.ToInt32(dv[0]["F_NumParam6"]);
				}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

		/// 

		/// 双叉探测
		/// 

		/// 
		/// 
		public static int GetDoubleForkDetect(int devinx)
		{
			try
			{
				// DoubleForkDetect is converted with Convert.ToInt32, and devinfo is cleared in
				// finally whether or not the conversion succeeds.
				devinfo = CGetInfo.GetDeviceInfo(devinx);
				return Convert.ToInt32(devinfo.DoubleForkDetect);
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				devinfo = null;
			}


		}

		/// 

		/// 任务正常结束
		/// 

		/// 
		/// 
		/// 
		public static void ActionComplete(int DeviceIdx, int TaskIdx, int ClearZero)
		{
			// Ends one monitor step. These four reads use T_Monitor_Task by TaskIdx, so they must
			// run before the row is deleted at the end of this method.
			int devKindIdx = GetDeviceKindIdx(DeviceIdx);
			int order = GetDeviceOrderFromMonitor(TaskIdx);
			int fid = GetManageTaskIndexfromMonitor(TaskIdx);
			int mti = GetManageTaskKindIndexFromMonitor(TaskIdx);
			string caption;
			#region 新异常体系

			// -1 when the manage task has no exception number, so the greater-than-900 test below
			// fails and a normal status is written.
			int exnum = GetExceptionNOFromManageTask(fid, mti);
			#endregion
			DataView dv;
			try
			{
				dv = dbo.ExceSQL("select count(F_MonitorIndex) as counts from T_Monitor_Task  where F_ManageTaskIndex =" + fid.ToString() + " and F_ManageTaskKindIndex= " + mti.ToString()).Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					// A count of 1 means the step being completed is the last monitor row left for
					// this manage task, so the manage task itself is finished now.
					if(Convert.ToInt32(dv[0]["counts"]) == 1)//当前执行的是主任务中的最后一个步骤
					{
						#region 区分主任务
						if(mti == 1) //调度任务状态回写
						{
							caption = "调度任务";
							// An exception number above 900 is written as the final status.
							// Example: 950 is stored as Control_STATUS 950. Otherwise ClearZero
							// equal to TASKDELETE writes TASKDELETE, and any other value writes
							// TASKFINISH.
							if(exnum > 900)//任务异常完结
								dboM.ExceSQL("update IO_Control set Control_STATUS=" + exnum.ToString() + " where Control_ID=" + fid.ToString());
							else
							{
								if(ClearZero == TASKDELETE)
								{
									dboM.ExceSQL("update IO_Control set Control_STATUS=" + TASKDELETE.ToString() + " where Control_ID=" + fid.ToString());
								}
								else
								{
									dboM.ExceSQL("update IO_Control set Control_STATUS=" + TASKFINISH.ToString() + " where Control_ID=" + fid.ToString());
								}

							}
						}
						else if(mti == 4)
						{
							caption = "手工任务";
						}
						else
						{
							caption = "临时任务";
						}
						// Cell status is updated and the manage task row is deleted for every task
						// kind, not only kind 1.
						if(ClearZero == TASKDELETE)
						{
							ReturnManageInfo(fid, mti, caption, false);
						}
						else
						{
							ReturnManageInfo(fid, mti, caption, true);
						}

						#endregion
					}
				}

				// Releases every device whose lock holds this monitor index, then clears the
				// create lock on the device that ran the step.
				dbo.ExceSQL("update T_Base_Device set F_LockedState=0 where F_LockedState=" + TaskIdx.ToString());
				dbo.ExceSQL("update T_Base_Device set F_CreateLock='0' where F_DeviceIndex=" + DeviceIdx.ToString());
				// Only ClearZero 1 on a kind-1 task clears ERROR_TEXT, and rows with status 900 or
				// more keep their text.
				if(ClearZero == 1)
				{
					if(mti == 1)
					{
						dboM.ExceSQL("UPDATE IO_CONTROL  SET  ERROR_TEXT =''  WHERE Control_ID=" + fid.ToString() + " and Control_STATUS<900");//编号900以上则为故障等待或者异常等待，不应该清空，由调度处理
					}
				}
				// Deleting the monitor row last lets the count above still include it; the next
				// completion of the same manage task counts one fewer.
				dbo.ExceSQL("delete from T_Monitor_Task   where F_MonitorIndex=" + TaskIdx.ToString());
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}
		}

		/// 

		/// 查询管理任务的异常编号
		/// 

		///任务编号
		/// 任务类别
		/// 
		public static int GetExceptionNOFromManageTask(int FID, int ManTaskKind)
		{
			// Returns FExceptionNO of the manage task, or -1 when the row is missing or the column
			// is NULL.
			DataTable dt;

			try
			{
				string aString = "SELECT FID, F_ManageTaskKindIndex, FExceptionNO FROM T_Manage_Task WHERE (FID = " + FID + ") AND (F_ManageTaskKindIndex = " + ManTaskKind + ") ";
				dt = dbo.ExceSQL(aString).Tables[0];

				if(dt.Rows.Count > 0)
				{
					if(dt.Rows[0]["FExceptionNO"] == DBNull.Value)
						return -1;
					return Convert.ToInt32(dt.Rows[0]["FExceptionNO"]);
				}
				else
				{
					return -1;
				}


			}

			catch(Exception err)
			{
				throw err;
			}

			finally
			{
				dt = null;
			}

		}

		/// 

		/// 回写上级下级任务的完成状态
		/// 

		/// 任务
		/// 任务类别
		/// 
		/// 如果完成则清零，让其再次任务，有异常发生不清零，需要保留
		private static void ReturnManageInfo(int fid, int mti, string cap, bool IFOK)
		{
			// Applies the finished task's effect on storage cells by FCONTROLTASKTYPE. Type "1"
			// marks the end cell 1, "2" marks the start cell 0, and "3" does both. Other types
			// leave cells unchanged. In every case the manage task row is then deleted.
			DataView dv;
			try
			{
				dv = dbo.ExceSQL("SELECT FID, F_ManageTaskKindIndex,FCONTROLTASKTYPE, FSTARTDEVICE,FSTARTCELL, FENDDEVICE,FENDCELL FROM T_Manage_Task where F_ManageTaskKindIndex=" + mti.ToString() + " and FID=" + fid.ToString()).Tables[0].DefaultView;
				if(dv.Count > 0)
				{
					switch(dv[0]["FCONTROLTASKTYPE"].ToString())
					{
						case "1":
							//入库
							dbo.ExceSQL("UPDATE ST_CELL SET FCELLSTATUS = 1 WHERE (FLaneWay=" + dv[0]["FENDDEVICE"] + " and FCELLCODE = '" + dv[0]["FENDCELL"].ToString().Replace("'", "''") + "')");
							break;
						case "2":
							//出库
							dbo.ExceSQL("UPDATE ST_CELL SET FCELLSTATUS =0 WHERE (FLaneWay=" + dv[0]["FSTARTDEVICE"] + " and FCELLCODE = '" + dv[0]["FSTARTCELL"].ToString().Replace("'", "''") + "')");
							break;
						case "3":
							//并车
							dbo.ExceSQL("UPDATE ST_CELL SET FCELLSTATUS = 1 WHERE (FLaneWay=" + dv[0]["FENDDEVICE"] + " and FCELLCODE = '" + dv[0]["FENDCELL"].ToString().Replace("'", "''") + "')");
							dbo.ExceSQL("UPDATE ST_CELL SET FCELLSTATUS =0 WHERE (FLaneWay=" + dv[0]["FSTARTDEVICE"] + " and FCELLCODE = '" + dv[0]["FSTARTCELL"].ToString().Replace("'", "''") + "')");
							break;

					}
				}
				// Runs even when no manage row was found or the task type matched no case.
				dbo.ExceSQL("delete from T_Manage_Task   where  FID=" + fid.ToString() + " and F_ManageTaskKindIndex= " + mti.ToString());
			}


			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				dv = null;
			}

		}

	}
}
