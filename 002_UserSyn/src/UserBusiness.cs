/*
 * Runs insert, select, update and delete statements against the UserInfo table through HelperDB,
 * creating a new HelperDB on each call. The write methods return the affected row count, which is
 * 0 on a SQL error or when no row matches. UpdateGrid re-reads the whole table and rebinds it to
 * the grid.
 */
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;
namespace UserSyn
{
    class UserBusiness
    {
        DataGrid dgridUser;
        BindingSource bdsUser;
        public UserBusiness()
        {
        }
        /// <summary>
        /// Only this constructor sets the binding source and grid; an instance made with the
        /// parameterless one throws in UpdateGrid.
        /// </summary>
        public UserBusiness(BindingSource bds,DataGrid dgrid)
        {
            dgridUser = dgrid;
            bdsUser = bds;
        }
        #region
        public DataSet GetUserData()
        {
            HelperDB db = new HelperDB();
            string sql = "select * from UserInfo";
            // ds is null when the query fails, after HelperDB has already shown the error.
            DataSet ds = db.GetDataSet(sql, "UserInfo");
            return ds;
        }
        public int InsertUserData(string username, string phone, string email)
        {
            HelperDB db = new HelperDB();
            string sql = "insert into UserInfo (UserName,Phone,Email) values(@username,@phone,@email)";
            // Values bind by name to the @ placeholders, so user input is never spliced into the
            // SQL text.
            SqlCeParameter[] paras = new SqlCeParameter[3];
            paras[0] = new SqlCeParameter("@username", username);
            paras[1] = new SqlCeParameter("@phone", phone);
            paras[2] = new SqlCeParameter("@email", email);
            return db.ExecuteSql(sql, paras);
        }
        public int UpdateUserDataByUserID(string userid, string username, string phone, string email)
        {
            HelperDB db = new HelperDB();
            string sql = "update UserInfo set UserName=@username,Phone=@phone,Email=@email where UserID=@userid";
            SqlCeParameter[] paras = new SqlCeParameter[4];
            paras[0] = new SqlCeParameter("@username", username);
            paras[1] = new SqlCeParameter("@phone", phone);
            paras[2] = new SqlCeParameter("@email", email);
            // The id is passed as a string and matched against UserID; a result of 0 means no row
            // had that id or the update failed.
            paras[3] = new SqlCeParameter("@userid", userid);
            return db.ExecuteSql(sql, paras);
        }
        public int DeleteUserDataByUserID(string userid)
        {
            HelperDB db = new HelperDB();
            string sql = "delete UserInfo where UserID=@userid";
            SqlCeParameter[] paras = new SqlCeParameter[1];
            paras[0] = new SqlCeParameter("@userid", userid);
            return db.ExecuteSql(sql, paras);
        }
        public void UpdateGrid()
        {
            DataSet ds = GetUserData();
            if (ds == null)
                return;
            // Tables[0] is the only table GetUserData fills, named UserInfo; the grid is bound
            // through the BindingSource rather than to the view directly.
            bdsUser.DataSource = ds.Tables[0].DefaultView;
            dgridUser.DataSource = bdsUser;
        }
        #endregion
    }
}
