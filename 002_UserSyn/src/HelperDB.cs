/*
 * Wraps access to a SQL Server Compact database file. Each call builds a new connection from the
 * same connection string and runs one query or statement. SQL errors are shown in a message box
 * instead of being thrown: GetDataSet then returns null, and ExecuteSql returns 0.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using System.Windows.Forms;
namespace UserSyn
{
    class HelperDB
    {
        #region
        public SqlCeConnection GetConnection()
        {
            String conString = "Data Source=\\My Documents\\UserDB.sdf";
            SqlCeConnection con = new SqlCeConnection(conString);
            return con;
        }
        public DataSet GetDataSet(string Sql, string tablename)
        {
            SqlCeConnection con = this.GetConnection();
            SqlCeCommand cmd = new SqlCeCommand(Sql, con);
            SqlCeDataAdapter adp = new SqlCeDataAdapter(cmd);
            DataSet ds = new DataSet();

            try
            {
                // Fill opens the closed connection itself and closes it again, so no explicit Open
                // is needed here.
                adp.Fill(ds, tablename);
                return ds;
            }
            catch (SqlCeException SqlCeE)
            {
                if (con.State != ConnectionState.Closed)
                    con.Close();

                MessageBox.Show(SqlCeE.Message);
                return null;
            }
        }
        public int ExecuteSql(string Sql, SqlCeParameter[] paras)
        {
            int result = 0;
            SqlCeConnection con = this.GetConnection();
            SqlCeCommand cmd = new SqlCeCommand(Sql, con);
            // paras must not be null; pass an empty array for a statement with no parameters.
            foreach (SqlCeParameter para in paras)
            {
                cmd.Parameters.Add(para);
            }
            try
            {
                con.Open();
                result = cmd.ExecuteNonQuery();
            }
            catch (SqlCeException e)
            {
                MessageBox.Show(e.Message);
                // The finally block still runs and closes the connection; 0 is also what a
                // statement affecting no rows returns.
                return 0;
            }
            finally
            {
                con.Close();
            }

            return result;
        }
        #endregion
    }
}
