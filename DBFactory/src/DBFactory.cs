/*
 * Declares the provider-neutral set of ADO.NET object creators; each concrete factory implements
 * them, so callers build connections, commands, adapters, parameters and readers through
 * System.Data interfaces alone.
 */
using System.Data;
namespace DBFactory
{
	public abstract class DBFactory
	{
		public abstract IDbConnection GetDBConnection();
		public abstract IDbTransaction GetDBTransaction(IsolationLevel LockAction);
		public abstract IDbCommand GetDBCommand();
		public abstract IDbCommand GetDBCommand(string cmdText,IDbConnection conn);
		public abstract IDbDataAdapter GetDataAdapter(IDbCommand dbc);
		public abstract IDbDataAdapter GetDataAdapter();
		public abstract IDbDataParameter GetParameter();
		public abstract IDbDataParameter GetParameter(string ParameterName,DbType dbtype);
		public abstract IDataReader GetDataReader(IDbCommand dbc);
	}
}
