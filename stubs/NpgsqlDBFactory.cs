// Stands in for SQL Server: the database factory for PostgreSQL (Npgsql), built like
// SQLServerDBFactory. DBOperator creates it when DBFactory.dll.config names "NpgsqlDBFactory".
// The SQL the code sends stays as written; the few T-SQL forms it uses that PostgreSQL
// rejects are turned into PostgreSQL before a command runs:
//   SELECT TOP n ...      -> ... LIMIT n
//   AS [bracketed alias]  -> AS "bracketed alias"
//   ...=123and ...        -> ...=123 and ...
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace DBFactory
{
	public class NpgsqlDBFactory : DBFactory
	{
		NpgsqlConnection conn=new NpgsqlConnection();
		static Regex topRegex=new Regex(@"^\s*select\s+top\s+(\d+)\s",RegexOptions.IgnoreCase);
		static Regex tokenRegex=new Regex(@"'(?:[^']|'')*'|\[([^\]']*)\]|(?<![\w.])(\d+)(?=and\b)",RegexOptions.IgnoreCase);
		public NpgsqlDBFactory()
		{
		}
		static string ToPostgreSQL(string sql)
		{
			if(sql==null)return sql;
			sql=tokenRegex.Replace(sql,delegate(Match m)
			{
				if(m.Groups[1].Success)return "\""+m.Groups[1].Value+"\"";
				if(m.Groups[2].Success)return m.Groups[2].Value+" ";
				return m.Value;
			});
			Match top=topRegex.Match(sql);
			if(top.Success)
			{
				sql="select "+sql.Substring(top.Length)+" limit "+top.Groups[1].Value;
			}
			return sql;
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
			return new NpgsqlCommand(); 
		} 
		public override System.Data.IDbCommand GetDBCommand(string cmdText,IDbConnection conn1) 
		{ 
			return new NpgsqlCommand(ToPostgreSQL(cmdText),(NpgsqlConnection)conn1); 
		} 
		public override IDbDataAdapter GetDataAdapter(IDbCommand dbc) 
		{ 
			dbc.CommandText=ToPostgreSQL(dbc.CommandText);
			return new NpgsqlDataAdapter((NpgsqlCommand)dbc); 
		} 
		public override IDbDataAdapter GetDataAdapter() 
		{ 
			return new NpgsqlDataAdapter(); 
		} 
		public override IDbDataParameter GetParameter() 
		{ 
			return new NpgsqlParameter(); 
		} 
		public override IDbDataParameter GetParameter(string ParameterName,DbType dbtype) 
		{ 
			IDbDataParameter para=new NpgsqlParameter(ParameterName,dbtype); 
			return para; 
		} 
		public override IDataReader GetDataReader(IDbCommand dbc) 
		{ 
			return((NpgsqlCommand)dbc).ExecuteReader(); 
		} 
	}
}
