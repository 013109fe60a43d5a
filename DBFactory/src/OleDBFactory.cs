/*
 * Builds OLE DB objects behind the System.Data interfaces. Each factory holds one OleDbConnection,
 * made without a connection string; GetDBConnection hands out that same instance and
 * GetDBTransaction begins on it, so callers must configure and open it first.
 */
using System.Data;
using System.Data.OleDb;
namespace DBFactory
{
	public class OleDBFactory : DBFactory
	{
		OleDbConnection conn=new OleDbConnection();
		public OleDBFactory()
		{
		}
		public override IDbConnection GetDBConnection() 
		{ 
			return conn; 
		} 
		public override IDbTransaction GetDBTransaction(IsolationLevel LockAction) 
		{ 
			// BeginTransaction throws if the shared connection is still closed.
			return conn.BeginTransaction(LockAction); 
		} 
		public override System.Data.IDbCommand GetDBCommand() 
		{ 
			return new OleDbCommand(); 
		} 
		public override System.Data.IDbCommand GetDBCommand(string cmdText,IDbConnection conn1) 
		{ 
			// Binds to the passed connection, not the field; a non-OleDb connection fails this
			// cast.
			return new OleDbCommand(cmdText,(OleDbConnection)conn1); 
		} 

		public override IDbDataAdapter GetDataAdapter(IDbCommand dbc) 
		{ 
			return new OleDbDataAdapter((OleDbCommand)dbc); 
		} 
		public override IDbDataAdapter GetDataAdapter() 
		{ 
			return new OleDbDataAdapter(); 
		} 
		public override IDbDataParameter GetParameter() 
		{ 
			return new OleDbParameter(); 
		} 
		public override IDbDataParameter GetParameter(string ParameterName,DbType dbtype) 
		{ 
			OleDbParameter p=new OleDbParameter(); 
			p.ParameterName=ParameterName; 
			p.DbType=dbtype; 
			return p; 
		} 
		public override IDataReader GetDataReader(IDbCommand dbc) 
		{ 
			return ((OleDbCommand)dbc).ExecuteReader(); 
		} 
	}
}
