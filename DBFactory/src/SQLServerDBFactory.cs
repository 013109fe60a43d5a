/*
 * Builds SQL Server client objects behind the System.Data interfaces. One SqlConnection per
 * factory, created empty, is shared by GetDBConnection and GetDBTransaction, so it must be given a
 * connection string and opened before a transaction begins.
 */
using System.Data;
using System.Data.SqlClient;

namespace DBFactory
{
	public class SQLServerDBFactory : DBFactory
	{
		SqlConnection conn=new SqlConnection();
		public SQLServerDBFactory()
		{
		}
		public override IDbConnection GetDBConnection() 
		{ 
			return conn; 
		} 
		public override IDbTransaction GetDBTransaction(IsolationLevel LockAction) 
		{ 
			return conn.BeginTransaction(LockAction); 
		} 
		public override System.Data.IDbCommand GetDBCommand() 
		{ 
			return new SqlCommand(); 
		} 
		public override System.Data.IDbCommand GetDBCommand(string cmdText,IDbConnection conn1) 
		{ 
			// Uses the caller's connection rather than the field; passing another provider's
			// connection throws on the cast.
			return new SqlCommand(cmdText,(SqlConnection)conn1); 
		} 
		public override IDbDataAdapter GetDataAdapter(IDbCommand dbc) 
		{ 
			return new SqlDataAdapter((SqlCommand)dbc); 
		} 
		public override IDbDataAdapter GetDataAdapter() 
		{ 
			return new SqlDataAdapter(); 
		} 
		public override IDbDataParameter GetParameter() 
		{ 
			return new SqlParameter(); 
		} 
		public override IDbDataParameter GetParameter(string ParameterName,DbType dbtype) 
		{ 
			// Setting DbType also sets the parameter's SqlDbType, which SqlParameter derives from
			// it.
			IDbDataParameter para=new SqlParameter(); 
			para.ParameterName=ParameterName; 
			para.DbType=dbtype; 
			return para; 
		} 
		public override IDataReader GetDataReader(IDbCommand dbc) 
		{ 
			return((SqlCommand)dbc).ExecuteReader(); 
		} 
	}
}
