/*
 * Builds Oracle client objects behind the System.Data interfaces. Each factory keeps a single
 * OracleConnection with no connection string; every GetDBConnection call returns that instance,
 * and GetDBTransaction starts its transaction there, so the caller sets the connection string and
 * opens it beforehand.
 */
using System.Data;
using System.Data.OracleClient;
namespace DBFactory
{
	public class OracleDBFactory : DBFactory
	{
		OracleConnection conn=new OracleConnection();
		public OracleDBFactory()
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
			return new OracleCommand(); 
		} 
		public override System.Data.IDbCommand GetDBCommand(string cmdText,IDbConnection conn1) 
		{ 
			return new OracleCommand(cmdText,(OracleConnection)conn1); 
		} 

		public override IDbDataAdapter GetDataAdapter(IDbCommand dbc) 
		{ 
			// Any command not created by an Oracle factory throws InvalidCastException here.
			return new OracleDataAdapter((OracleCommand)dbc); 
		} 
		public override IDbDataAdapter GetDataAdapter() 
		{ 
			return new OracleDataAdapter(); 
		} 
		public override IDbDataParameter GetParameter() 
		{ 
			return new OracleParameter(); 
		} 
		public override IDbDataParameter GetParameter(string ParameterName,DbType dbtype) 
		{ 
			OracleParameter param=new OracleParameter(); 
			param.ParameterName=ParameterName; 
			param.DbType=dbtype; 
			return param; 
		} 
		public override IDataReader GetDataReader(IDbCommand dbc) 
		{ 
			// Executes immediately; the command's connection must already be open.
			return ((OracleCommand)dbc).ExecuteReader(); 
		} 
	}
}
