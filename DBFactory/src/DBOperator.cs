/*
 * Wraps one database connection whose provider-specific DBFactory subclass is picked at run time
 * from the appSettings of a .config file, and offers query, scalar, non-query, reader, transaction
 * and stored-procedure helpers over it. The constructors read the settings through GetConfig,
 * create the factory by reflection and call Open; later calls also go through Open, which gets the
 * connection from the factory and opens it if needed. Transaction state is kept in _dbtrans:
 * TransBegin sets it, TransCommit and TransRollback clear it, and ExceSQL, ExecuteSql(string) and
 * both Query(string) overloads enlist their commands while it is set. Errors are stored in
 * DBConnInfo by the constructors, Open, Close, ExceSQL and Query(string), and many methods rethrow
 * a new Exception that carries just the message.
 */
using System;
using System.IO;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlTypes;
using System.Reflection;
using System.Xml;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;

namespace DBFactory
{
	public class DBOperator
	{
		/// <summary>
		/// Key/value pairs built by GetConfig from the appSettings section; the constructors read
		/// the connection string and the factory type name from it.
		/// </summary>
		IDictionary settings;
		/// <summary>
		/// Applied to the connection in Open only when the connection is not already open.
		/// </summary>
		private String _connstring;
		/// <summary>
		/// Source of every connection, command, adapter, parameter, reader and transaction used
		/// here; stays null when the settings are empty or the type is not found.
		/// </summary>
		private DBFactory _dbf;
		private IDbConnection _dbconn;
		/// <summary>
		/// Non-null between TransBegin and a successful TransCommit or TransRollback.
		/// </summary>
		private IDbTransaction _dbtrans;
		/// <summary>
		/// Last error message; the two string-argument constructors swallow exceptions, so callers
		/// must read this to learn that setup failed.
		/// </summary>
		private string _DBConnInfo;
		public string DBConnInfo
		{
			get{return _DBConnInfo;}
		}
		/// <summary>
		/// Uses the "ConnString" key for the connection string and the "DBFactory" key for the type
		/// name, e.g. a value X creates "DBFactory.X" from the assembly named "DBFactory". Unlike
		/// the other constructors it rethrows.
		/// </summary>
		public DBOperator()
		{
			try
			{
				settings=GetConfig();  
				// If the file has no appSettings element, GetConfig returns null and this check
				// throws, which lands in the catch below.
				if(settings.Count<1)
				{
					_DBConnInfo="数据库工厂的设置参数读取错误!";
					return;
				}
				_connstring=settings["ConnString"].ToString();
				string asmbname="DBFactory."+settings["DBFactory"]?.ToString();
				// CreateInstance returns null when the type does not exist, so _dbf stays null and
				// Open records the resulting error rather than throwing.
				_dbf=(DBFactory)Assembly.Load("DBFactory").CreateInstance(asmbname);

				Open();
			}
			catch(Exception ex)
			{
				_DBConnInfo=ex.Message;
				throw ex;
			}
		}
		/// <summary>
		/// ConnString names an appSettings key whose value is the connection string; it is not a
		/// connection string itself.
		/// </summary>
		public DBOperator(string ConnString)
		{
			try
			{
				settings=GetConfig();  
				if(settings.Count<1)
				{
					_DBConnInfo="数据库工厂的设置参数读取错误!";
					return;
				}
				_connstring=settings[ConnString].ToString();
				string asmbname="DBFactory."+settings["DBFactory"]?.ToString();
				_dbf=(DBFactory)Assembly.Load("DBFactory").CreateInstance(asmbname);

				Open();
			}
			catch(Exception ex)
			{
				_DBConnInfo=ex.Message;
			}
		}
		/// <summary>
		/// Both arguments are appSettings key names: one for the connection string, one for the
		/// factory type suffix.
		/// </summary>
		public DBOperator(string ConnString,string DbFactory)
		{
			try
			{
				settings=GetConfig();  
				if(settings.Count<1)
				{
					_DBConnInfo="数据库工厂的设置参数读取错误!";
					return;
				}
				_connstring=settings[ConnString].ToString();
				string asmbname="DBFactory."+settings[DbFactory]?.ToString();
				_dbf=(DBFactory)Assembly.Load("DBFactory").CreateInstance(asmbname);

				Open();
			}
			catch(Exception ex)
			{
				_DBConnInfo=ex.Message;
			}
		}
		/// <summary>
		/// Reads no config and opens nothing, leaving every field null; GetValue and SetValue still
		/// work because they use no fields.
		/// </summary>
		public DBOperator(bool ConnError)
		{
			ConnError=false;
		}
		/// <summary>
		/// Builds the config path from the calling assembly's Location plus ".config", e.g.
		/// "App.dll" gives "App.dll.config".
		/// </summary>
		private string AppConfig()     
		{     
			Assembly executingAssembly = Assembly.GetCallingAssembly();     
			string executingAssemblyPath = executingAssembly.Location + ".config";  
			return executingAssemblyPath;    
		}     
		/// <summary>
		/// Returns the value attribute of the matching add element, or "" when the key, the file or
		/// the section is missing or anything throws, so "" does not tell an absent key from an
		/// empty value.
		/// </summary>
		public string GetValue(string appKey)     
		{     
			//创建XML实例    
			XmlDocument myXmlDoc = new XmlDocument();         
			try    
			{     
				//从config文件找到具体的值    
				myXmlDoc.Load(AppConfig());           
				XmlNode myNode=myXmlDoc.SelectSingleNode("//appSettings");     
				// The "//add" path searches the whole document, not just below appSettings, so the
				// first matching add anywhere wins; a key containing an apostrophe makes the XPath
				// invalid and yields "".
				XmlElement myElement = (XmlElement)myNode.SelectSingleNode("//add[@key='"+appKey+"']");     
				if (myElement != null)return myElement.GetAttribute("value");     
				return "";    
			}    
			catch (Exception )    
			{     
				return "";     
			}     
		}    
		/// <summary>
		/// Updates the matching add element or appends a new one, then saves the whole document
		/// back to the same file; errors propagate.
		/// </summary>
		public void SetValue(string AppKey,string AppValue)     
		{     
			try    
			{     
				//创建XML实例    
				XmlDocument xDoc = new XmlDocument();         
				//导入文档    
				xDoc.Load(AppConfig());     
				//获取节点    
				XmlNode xNode=xDoc.SelectSingleNode("//appSettings");     
				//从节点中查找相应值    
				XmlElement xElem1 = (XmlElement)xNode.SelectSingleNode("//add[@key='"+AppKey+"']");     
				if (xElem1 != null)    
				{    
					//设置    
					xElem1.SetAttribute("value",AppValue);   
				}     
				else    
				{    
					//创建元素    
					XmlElement xElem2;     
					// A new entry goes under the first appSettings node found.
					xElem2 = xDoc.CreateElement("add");    
					xElem2.SetAttribute("key",AppKey);    
					xElem2.SetAttribute("value",AppValue);    
					xNode.AppendChild(xElem2);     
				}     
				//保存配置文档    
				xDoc.Save(AppConfig());     
			}     
			catch(Exception ex)     
			{     
				throw ex;     
			}     
		}    
		/// <summary>
		/// Turns the first appSettings element into an IDictionary with DictionarySectionHandler,
		/// which applies its add, remove and clear children; returns null when the element is
		/// absent.
		/// </summary>
		private  IDictionary GetConfig()
		{
			//读取配置文件:数据访问程序集
			try
			{
				System.Reflection.Assembly a =   System.Reflection.Assembly.GetCallingAssembly();  
				string fileName = a.Location + ".config";

				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);

				System.Xml.XmlNodeList ndDataBase=doc.GetElementsByTagName("appSettings");
				foreach ( XmlNode nSection in ndDataBase )
				{
					if ( nSection.LocalName == "appSettings" )
					{
						DictionarySectionHandler config = new DictionarySectionHandler();
						return (IDictionary)config.Create(null,null,nSection);
					}
				}

			}
			catch( Exception e )
			{
				throw e;
			}
			return null;
		}
		/// <summary>
		/// Fetches the connection from the factory on every call; if it is already open it is used
		/// as-is without reapplying _connstring. Failure returns false and records the message
		/// instead of throwing, so callers that ignore the result fail later when executing.
		/// </summary>
		public bool Open()
		{
			
			try
			{
				_dbconn=_dbf.GetDBConnection();

				if(_dbconn.State==ConnectionState.Open)
				{
					return true;
				}
				_dbconn.ConnectionString=_connstring;
				_dbconn.Open();
				return true;
			}
			catch(Exception ex)
			{
				_DBConnInfo=ex.Message;
				return false;
			}
		}
		public void Close()
		{
		lock(this)
		{
			try
			{
				// Closing is skipped when the connection is not open, so repeated calls are
				// harmless.
				if(_dbconn.State==ConnectionState.Open)
				{
					_dbconn.Close();
				}
			}
			catch(Exception ex)
			{
				_DBConnInfo=ex.Message;
				throw ex;
			}
		}
		}
		/// <summary>
		/// The transaction comes from the factory, not from _dbconn; which connection it belongs to
		/// is decided there.
		/// </summary>
		public void TransBegin(IsolationLevel LockAction) 
		{ 
			try 
			{ 
				Open(); 
				_dbtrans=_dbf.GetDBTransaction(LockAction);
			} 
			catch(Exception ex) 
			{
				// Closes the connection before rethrowing so a failed start leaves no open
				// connection.
				Close();
				throw ex; 
			} 
		} 
		public void TransBegin()
		{
			try 
			{ 
				Open(); 
				// Defaults to ReadCommitted.
				_dbtrans=_dbf.GetDBTransaction(IsolationLevel.ReadCommitted);
			} 
			catch (Exception ex)
			{
				Close();
				throw ex;
			}
		}
		public void TransCommit() 
		{ 
			try 
			{ 
				// If Commit throws, _dbtrans is not cleared and later commands still enlist in it.
				_dbtrans.Commit(); 
				_dbtrans=null;
			} 
			catch (Exception ex) 
			{ 
				throw ex; 
			} 
		} 
		public void TransRollback() 
		{ 
			try 
			{ 
				// Same as TransCommit: _dbtrans stays set when Rollback throws.
				_dbtrans.Rollback(); 
				_dbtrans=null;
			} 
			catch(Exception ex) 
			{ 
				throw ex; 
			} 
		} 
		public DataSet ExceSQL(string sql)
		{
		// The workers and the forms share the static handles across threads: one statement at a time
		// per connection (also in ExecuteSql(string), GetSingle(string), Query(string, params) and Close).
		lock(this)
		{
			DataSet ds;
			try
			{
				Open();
				IDbCommand cmd=_dbf.GetDBCommand();
				if(_dbtrans!=null)
				{
					cmd.Transaction=_dbtrans;
				}
				// Connection is set after Open so the command uses the connection Open just
				// obtained.
				cmd.Connection=_dbconn;
				cmd.CommandText=sql;
				IDbDataAdapter adapter=_dbf.GetDataAdapter(cmd);
				ds=new DataSet();
				adapter.Fill(ds);
				return ds;
			}
			catch(Exception ex)
			{
				Close();
				_DBConnInfo=ex.Message;
				throw ex;
			}
			finally
			{
				// The return value is already taken, so clearing the local does not affect the
				// DataSet handed to the caller.
				ds=null;
			}

		}
		}

		/// <summary>
		/// Returns the column's maximum plus one; an empty table gives NULL, GetSingle turns that
		/// into null and the result is 1, while a maximum of 41 gives 42.
		/// </summary>
		public int GetMaxID(string FieldName,string TableName)  
		{   
			string strsql="select max("+FieldName+")+1 from "+TableName;  
			object obj=GetSingle(strsql);  
			if(obj==null)  
			{   return 1;  }  
			else  
			{   return int.Parse(obj.ToString());  } 
		}
          
		public int GetMaxID(string FieldName,string TableName,string ConditionFieldName,string ConditionValue)  
		{   
			// The condition value travels as the parameter @ConditionValue; the field and table
			// names are inserted into the text as given.
			string strsql="select max("+FieldName+")+1 from "+TableName+" where "+ConditionFieldName+"=@ConditionValue";  
			object obj=GetSingle(strsql,GetParameter("@ConditionValue",ConditionValue));  

			if(obj==null)  
			{   return 1;  }  
			else  
			{   return int.Parse(obj.ToString());  } 
		}
		/// <summary>
		/// Treats the first column of the first row as a count: null or DBNull gives false, 0 gives
		/// false, 3 gives true; a non-numeric value makes int.Parse throw.
		/// </summary>
		public bool Exists(string strSql)  
		{   
			object obj=GetSingle(strSql);  
			int cmdresult;  
			if(object.Equals(obj,null) || object.Equals(obj,DBNull.Value))  
			{   cmdresult=0;  }  
			else  
			{   cmdresult=int.Parse(obj.ToString());  } 
			if(cmdresult==0)  
			{   return false;  }  
			else  
			{   return true;  } 
		}
		public bool Exists(string strSql,params IDbDataParameter[] cmdParms)  
		{   
			object obj=GetSingle(strSql,cmdParms);  
			int cmdresult;  
			if(object.Equals(obj,null) || object.Equals(obj,DBNull.Value))  
			{   cmdresult=0;  }  
			else  
			{   cmdresult=int.Parse(obj.ToString());  } 
			if(cmdresult==0)  
			{   return false;  }  
			else  
			{   return true;  } 
		}

		public int ExecuteSql(string SQLString) 
		{ 
		lock(this)
		{
			// The command is bound to the connection held before Open runs; it enlists in the
			// current transaction when one exists.
			using (IDbCommand cmd=_dbf.GetDBCommand(SQLString,_dbconn)) 
			{ 
				try 
				{ 
					Open();
					if(_dbtrans!=null)
					{
						cmd.Transaction=_dbtrans;
					}
					int rows=cmd.ExecuteNonQuery(); 
					return rows; 
				} 
				catch(Exception E) 
				{ 
					// On failure the connection is closed before rethrowing.
					Close();
					throw E; 
				} 
			} 
		}
		} 
		/// <summary>
		/// Times is the command timeout in seconds; this overload does not enlist in _dbtrans.
		/// </summary>
		public int ExecuteSqlByTime(string SQLString,int Times) 
		{ 
			using (IDbCommand cmd=_dbf.GetDBCommand(SQLString,_dbconn)) 
			{ 
				try 
				{ 
					Open();
					cmd.CommandTimeout=Times; 
					int rows=cmd.ExecuteNonQuery(); 
					return rows; 
				} 
				catch(Exception E) 
				{ 
					Close();
					throw new Exception(E.Message); 
				} 
			} 
		} 
		/// <summary>
		/// Runs the statements in list order on one command inside one transaction and commits
		/// after the last; any failure rolls back and rethrows the message.
		/// </summary>
		public void ExecuteSqlTran(ArrayList SQLStringList)
		{
			Open();
			IDbCommand cmd=_dbf.GetDBCommand();
			cmd.Connection=_dbconn;
			TransBegin();
			// Attached after TransBegin because _dbtrans is null until then.
			cmd.Transaction=_dbtrans;
			try
			{
				for (int i=0;i<SQLStringList.Count;i++)
				{
					string strsql=SQLStringList[i].ToString();
					// Entries whose trimmed length is 0 or 1, e.g. "" or ";", are skipped.
					if (strsql.Trim().Length>1)
					{
						cmd.CommandText=strsql;
						cmd.ExecuteNonQuery();
					}
				}
				TransCommit();
			}
			catch(Exception E)
			{
				TransRollback();
				throw new Exception(E.Message);
			}
		}

		/// <summary>
		/// 执行带一个存储过程参数的的SQL语句。
		/// </summary>
		/// <param name="SQLString">SQL语句</param>
		/// <param name="content">参数内容,比如一个字段是格式复杂的文章，有特殊符号，可以通过这个方式添加</param>
		/// <returns>影响的记录数</returns>
		public int ExecuteSql(string SQLString,string content)
		{
			// The SQL text must refer to @content; the connection is closed in finally, unlike
			// ExecuteSql(string).
			IDbCommand cmd=_dbf.GetDBCommand(SQLString,_dbconn);
			IDbDataParameter myParameter = _dbf.GetParameter("@content",DbType.String);
			myParameter.Value=content;
			cmd.Parameters.Add(myParameter);
			try
			{
				Open();
				int rows=cmd.ExecuteNonQuery();
				return rows;
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				cmd.Dispose();
				Close();
			}
		}
		/// <summary>
		/// Like the overload above but returns the scalar, or null for no row or DBNull.
		/// </summary>
		public object ExecuteSqlGet(string SQLString,string content)
		{
			IDbCommand cmd=_dbf.GetDBCommand(SQLString,_dbconn);
			IDbDataParameter myParameter = _dbf.GetParameter("@content",DbType.String);
			myParameter.Value=content;
			cmd.Parameters.Add(myParameter);
			try
			{
				Open();
				object obj = cmd.ExecuteScalar();
				if(Object.Equals(obj,null) || Object.Equals(obj,DBNull.Value))
				{
					return null;
				}
				else
				{
					return obj;
				}
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				cmd.Dispose();
				Close();
			}
		}
        /// <summary>
        /// 向数据库里插入图像格式的字段(和上面情况类似的另一种实例)
        /// </summary>
        /// <param name="strSQL">SQL语句</param>
        /// <param name="fs">图像字节,数据库的字段类型为image的情况</param>
        /// <returns>影响的记录数</returns>
		public int ExecuteSqlInsertImg(string strSQL,byte[] fs)
		{
			// The SQL must refer to @fs, sent as binary; the connection is closed afterwards.
			IDbCommand cmd=_dbf.GetDBCommand(strSQL,_dbconn);
			IDbDataParameter myParameter = _dbf.GetParameter("@fs",DbType.Binary);
			myParameter.Value=fs;
			cmd.Parameters.Add(myParameter);
			try
			{
				Open();
				int rows=cmd.ExecuteNonQuery();
				return rows;
			}
			catch(Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				cmd.Dispose();
				Close();
			}
		}
		/// <summary>
		/// Returns the first column of the first row, with no row and DBNull both mapped to null.
		/// </summary>
		public object GetSingle(string SQLString) 
		{ 
		lock(this)
		{
			using (IDbCommand cmd=_dbf.GetDBCommand(SQLString,_dbconn)) 
			{ 
				try 
				{ 
					Open();
					object obj=cmd.ExecuteScalar(); 
					if(Object.Equals(obj,null) || Object.Equals(obj,DBNull.Value)) 
					{ 
						return null; 
					} 
					else 
					{ 
						return obj; 
					} 
				} 
				catch(Exception E) 
				{ 
					Close();
					throw new Exception(E.Message); 
				} 
			} 
		}
		} 
		public IDataReader ExecuteReader(string strSQL) 
		{ 
			// The command and the connection stay open so the returned reader can be read;
			// disposing the reader is left to the caller.
			IDbCommand cmd=_dbf.GetDBCommand(strSQL,_dbconn); 
			try 
			{
				Open();				
				IDataReader myReader=_dbf.GetDataReader(cmd); 
				return myReader; 
			} 
			catch(Exception E) 
			{
				throw new Exception(E.Message); 
			} 
		}

		/// <summary>
		/// Does not call Open, so it relies on the connection state left by earlier calls.
		/// </summary>
		public DataSet Query(string SQLString) 
		{ 
			try 
			{
				IDbCommand cmd=_dbf.GetDBCommand();
				if(_dbtrans!=null)
				{
					cmd.Transaction=_dbtrans;
				}
				cmd.Connection=_dbconn;
				cmd.CommandText=SQLString;
				IDbDataAdapter ada=_dbf.GetDataAdapter(cmd);
				DataSet ds=new DataSet();
				ada.Fill(ds);
				return ds;
			} 
			catch(Exception ex) 
			{
				_DBConnInfo=ex.Message;
				throw ex;
			} 
		} 
		public DataSet Query(string SQLString,int Times) 
		{ 
			DataSet ds=new DataSet(); 
			try 
			{ 
				Open();
				IDbCommand cmd=_dbf.GetDBCommand();
				if(_dbtrans!=null)
				{
					cmd.Transaction=_dbtrans;
				}
				cmd.Connection=_dbconn;
				cmd.CommandText=SQLString;
				IDbDataAdapter ada=_dbf.GetDataAdapter(cmd);
				// The timeout is set on the adapter's SelectCommand, which must be the command
				// passed to GetDataAdapter.
				ada.SelectCommand.CommandTimeout=Times; 
				ada.Fill(ds); 
			} 
			catch(Exception E) 
			{ 
				throw new Exception(E.Message); 
			} 
			return ds; 
		} 
		public int ExecuteSql(string SQLString,params IDbDataParameter[] cmdParms) 
		{ 
			// PrepareCommand gets a null transaction here, so this overload does not enlist in
			// _dbtrans.
			using(IDbCommand cmd=_dbf.GetDBCommand()) 
			{ 
				try 
				{ 
					PrepareCommand(cmd,_dbconn,null,SQLString,cmdParms); 
					int rows=cmd.ExecuteNonQuery(); 
					// Clearing detaches the parameter objects so they can be added to another
					// command afterwards.
					cmd.Parameters.Clear(); 
					return rows; 
				} 
				catch(Exception E) 
				{ 
					throw new Exception(E.Message); 
				} 
			} 
		} 
		/// <summary>
		/// Each key is SQL text and each value an IDbDataParameter array; Hashtable enumeration
		/// order is unspecified, so statements need not run in insertion order.
		/// </summary>
		public void ExecuteSqlTran(Hashtable SQLStringList) 
		{ 
			Open(); 
			TransBegin(); 
			IDbCommand cmd=_dbf.GetDBCommand(); 
			try 
			{ 
				foreach (DictionaryEntry myDE in SQLStringList) 
				{ 
					string cmdText=myDE.Key.ToString(); 
					// A value that is not an IDbDataParameter array throws here and triggers the
					// rollback.
					IDbDataParameter[] cmdParms=(IDbDataParameter[])myDE.Value; 
					PrepareCommand(cmd,_dbconn,_dbtrans,cmdText,cmdParms); 
					int val=cmd.ExecuteNonQuery(); 
					cmd.Parameters.Clear(); 
				} 
				TransCommit(); 
			} 
			catch 
			{ 
				TransRollback(); 
				throw; 
			} 
		} 
		public object GetSingle(string SQLString,params IDbDataParameter[] cmdParms) 
		{ 
			using(IDbCommand cmd=_dbf.GetDBCommand()) 
			{ 
				try 
				{ 
					PrepareCommand(cmd,_dbconn,null,SQLString,cmdParms); 
					object obj=cmd.ExecuteScalar(); 
					cmd.Parameters.Clear(); 
					if(Object.Equals(obj,null) || Object.Equals(obj, DBNull.Value)) 
					{ 
						return null; 
					} 
					else 
					{ 
						return obj; 
					} 
				} 
				catch(Exception e) 
				{ 
					throw new Exception(e.Message); 
				} 
			} 
		} 
		/// <summary>
		/// Leaves the connection open for the reader; parameters are cleared while the reader is
		/// still in use.
		/// </summary>
		public IDataReader ExecuteReader(string SQLString,params IDbDataParameter[] cmdParms) 
		{ 
			IDbCommand cmd=_dbf.GetDBCommand(); 
			try 
			{ 
				PrepareCommand(cmd,_dbconn,null,SQLString,cmdParms); 
				IDataReader myReader=_dbf.GetDataReader(cmd); 
				cmd.Parameters.Clear();
				return myReader; 
			} 
			catch(Exception E) 
			{
				throw new Exception(E.Message); 
			} 
		} 
		public DataSet Query(string SQLString,params IDbDataParameter[] cmdParms) 
		{ 
		lock(this)
		{
			IDbCommand cmd=_dbf.GetDBCommand(); 
			PrepareCommand(cmd,_dbconn,null,SQLString,cmdParms); 
			IDataAdapter ada=_dbf.GetDataAdapter(cmd); 
			DataSet ds=new DataSet(); 
			try 
			{ 
				ada.Fill(ds); 
				cmd.Parameters.Clear();
			} 
			catch (Exception ex )
			{
				throw new Exception(ex.Message); 
			}
			return ds; 
		}
		} 
		/// <summary>
		/// 生成当前数据库工厂的命令参数，供带参数的Query、ExecuteSql、Exists、GetSingle使用
		/// </summary>
		public IDbDataParameter GetParameter(string ParameterName,object Value)
		{
			IDbDataParameter para=_dbf.GetParameter();
			para.ParameterName=ParameterName;
			para.Value=Value;
			return para;
		}
		/// <summary>
		/// Opens the connection and binds the command to _dbconn; Input and InputOutput parameters
		/// with a null Value get DBNull.Value so they are sent as SQL NULL instead of being left
		/// without a value.
		/// </summary>
		private void PrepareCommand(IDbCommand cmd, IDbConnection conn, IDbTransaction trans, string cmdText, IDbDataParameter[] cmdParms) 
		{ 
			Open();
			cmd.Connection=_dbconn;
			
			cmd.CommandText=cmdText;	
			if (trans != null) 
				cmd.Transaction = trans; 
			cmd.CommandType=CommandType.Text;
			if (cmdParms != null) 
			{		
				foreach (IDbDataParameter parameter in cmdParms) 
				{ 
					if ((parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Input) && parameter.Value == null)
					{ 
						parameter.Value = DBNull.Value; 
					} 
					cmd.Parameters.Add(parameter); 
				} 
			} 
		}
		/// <summary>
		/// Leaves the connection open so the returned reader can be consumed.
		/// </summary>
		public IDataReader RunProcedure(string storedProcName, IDataParameter[] parameters) 
		{ 
			Open();
			IDataReader returnReader; 
			IDbCommand command=BuildQueryCommand(_dbconn,storedProcName, parameters); 
			command.CommandType=CommandType.StoredProcedure; 
			returnReader=_dbf.GetDataReader(command); 
			return returnReader; 
		}

		/// <summary>
		/// Opens, fills the DataSet through a stored-procedure command and closes the connection
		/// afterwards.
		/// </summary>
		public DataSet RunProcedure(string storedProcName, IDataParameter[] parameters,string tableName) 
		{ 
			DataSet dataSet=new DataSet(); 
			Open();
			IDbDataAdapter sqlDA=_dbf.GetDataAdapter(); 
			sqlDA.SelectCommand=BuildQueryCommand(_dbconn,storedProcName, parameters); 
			sqlDA.Fill(dataSet); 
			Close();
			return dataSet; 
		} 

		//通用方法
		public int GetManageTableIndex(string tableName)
		{
			// Calls UP_GET_TABLEID with the table name and the fixed key field "CONTROL_APPLY_ID",
			// then returns the Int32 output @pReturnValue; a DBNull output makes the cast throw.
			IDbCommand cmd;
			IDataParameter[] parameters = {
											  _dbf.GetParameter("@pTableName", DbType.String),
											  _dbf.GetParameter("@pReturnValue", DbType.Int32),
											  _dbf.GetParameter("@pKeyFieldName", DbType.String)
										  };
			parameters[0].Value = tableName;
			parameters[0].DbType = DbType.String;

			parameters[1].Direction = ParameterDirection.Output;
			parameters[1].DbType = DbType.Int32;

			parameters[2].Value = "CONTROL_APPLY_ID";
			parameters[2].DbType = DbType.String;

			try
			{
				Open();
				cmd = BuildQueryCommand(_dbconn, "UP_GET_TABLEID", parameters);
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return (int) parameters[1].Value;
		}

		public DataSet RunProcedure(string storedProcName, IDataParameter[] parameters,string tableName,int Times) 
		{ 
			DataSet dataSet=new DataSet(); 
			Open();
			IDbDataAdapter sqlDA=_dbf.GetDataAdapter(); 
			sqlDA.SelectCommand=BuildQueryCommand(_dbconn,storedProcName, parameters); 
			// Times is the timeout in seconds for the procedure call.
			sqlDA.SelectCommand.CommandTimeout=Times;
			sqlDA.Fill(dataSet); 
			Close();

			return dataSet; 
		}

		/// <summary>
		/// Null entries in parameters are skipped; a null array makes the loop throw. The
		/// connection argument shadows the field of the same name.
		/// </summary>
		private IDbCommand BuildQueryCommand(IDbConnection _dbconn, string storedProcName, IDataParameter[] parameters) 
		{ 
			IDbCommand command=_dbf.GetDBCommand(storedProcName,_dbconn); 
			command.CommandType=CommandType.StoredProcedure; 
			foreach (IDataParameter parameter in parameters) 
			{ 
				if (parameter!=null) 
				{ 
					// Check for derived output value with no value assigned 
					if ((parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Input) && parameter.Value==null)
					{ 
						parameter.Value = DBNull.Value; 
					} 
					command.Parameters.Add(parameter); 
				} 
			} 
			return command; 
		}
	}
}
