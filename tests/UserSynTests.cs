/*
 * Checks the user form and UserBusiness against the database file at database. Before each test
 * the constructor rebuilds that file with sqlite3 from UserDB.sql and adds two users. The tests
 * then drive the form's grid, text boxes and buttons, and compare the stored rows, read back
 * through UserBusiness, with whole expected rows.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UserSyn;
using Xunit;

namespace Tests
{
    public class UserSynTests : IDisposable
    {
        // The device folder that HelperDB names, with a database made from UserDB.sql as the README does.
        readonly DeviceFolder documents = new DeviceFolder("/My Documents");
        readonly string database = "/My Documents/UserDB.sdf";

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and each one
        /// starts from the same two users, which the assertions expect to have IDs 1 and 2.
        /// </summary>
        public UserSynTests()
        {
            Sqlite(".read " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserDB.sql"));
            Sqlite("insert into UserInfo (UserName, Phone, Email) values ('Ann', '111', 'ann@a'), ('Ben', '222', 'ben@b')");
        }

        public void Dispose()
        {
            documents.Dispose();
        }

        void Sqlite(string sql)
        {
            // The path and the SQL each go in double quotes so each reaches sqlite3 as one
            // argument; waiting for exit makes sure the rows exist before the form or UserBusiness
            // reads them.
            ProcessStartInfo start = new ProcessStartInfo("sqlite3", "\"" + database + "\" \"" + sql + "\"");
            start.UseShellExecute = false;
            Process.Start(start).WaitForExit();
        }

        static string[] Rows()
        {
            // Joins UserID, UserName, Phone and Email of each row of the first table with single
            // spaces, so one assertion compares IDs and values of every row, in the order
            // GetUserData returns them.
            return new UserBusiness().GetUserData().Tables[0].Rows.Cast<DataRow>()
                .Select(r => r["UserID"] + " " + r["UserName"] + " " + r["Phone"] + " " + r["Email"]).ToArray();
        }

        static UserFrm Opened()
        {
            UserFrm frm = new UserFrm();
            // Show is called, not just the constructor, so handlers that run when the form is
            // first shown have run before the test looks at its controls.
            frm.Show();
            return frm;
        }

        /// <summary>
        /// Moves the current row the way a click in the grid would, by setting Position on the
        /// grid's BindingSource; the cast throws if the grid is bound to anything else.
        /// </summary>
        static void Choose(UserFrm frm, int row)
        {
            ((BindingSource)UI.Find<DataGrid>(frm, "dgridUser").DataSource).Position = row;
        }

        static void Type(UserFrm frm, string name, string phone, string email)
        {
            UI.Find<TextBox>(frm, "txtUserName").Text = name;
            UI.Find<TextBox>(frm, "txtPhone").Text = phone;
            UI.Find<TextBox>(frm, "txtEmail").Text = email;
        }

        [Fact]
        public void GridShowsEveryUser()
        {
            UserFrm frm = Opened();
            DataGrid grid = UI.Find<DataGrid>(frm, "dgridUser");
            Assert.Equal(2, ((BindingSource)grid.DataSource).Count);
            // DataGrid's indexer takes the row and then the column, so this reads the second
            // user's second column, the name.
            Assert.Equal("Ben", grid[1, 1]);
            frm.Close();
        }

        [Fact]
        public void AddStoresTheTypedUser()
        {
            UserFrm frm = Opened();
            Type(frm, "Cat", "333", "cat@c");
            UI.Find<Button>(frm, "btnInsert").PerformClick();
            Assert.Equal(new[] { "1 Ann 111 ann@a", "2 Ben 222 ben@b", "3 Cat 333 cat@c" }, Rows());
            // The grid's count is checked as well as the stored rows, so a form that saves but
            // does not refresh its grid fails here.
            Assert.Equal(3, ((BindingSource)UI.Find<DataGrid>(frm, "dgridUser").DataSource).Count);
            frm.Close();
        }

        [Fact]
        public void ChoosingARowFillsTheBoxesAndUpdateChangesThatUser()
        {
            UserFrm frm = Opened();
            Choose(frm, 1);
            Assert.Equal("ben@b", UI.Find<TextBox>(frm, "txtEmail").Text);
            // Only the phone is changed; the expected rows show the name and email kept from the
            // boxes and the other user untouched.
            UI.Find<TextBox>(frm, "txtPhone").Text = "999";
            UI.Find<Button>(frm, "btnUpdate").PerformClick();
            Assert.Equal(new[] { "1 Ann 111 ann@a", "2 Ben 999 ben@b" }, Rows());
            frm.Close();
        }

        [Fact]
        public void DeleteRemovesOnlyTheChosenUser()
        {
            UserFrm frm = Opened();
            Choose(frm, 0);
            UI.Find<Button>(frm, "btnDelete").PerformClick();
            // Position 0 is the first user; the remaining user keeps ID 2, so a delete does not
            // renumber rows.
            Assert.Equal(new[] { "2 Ben 222 ben@b" }, Rows());
            frm.Close();
        }

        [Fact]
        public void UpdateAndDeleteOfAnAbsentUserChangeNothing()
        {
            UserBusiness business = new UserBusiness();
            // ID 7 matches neither seeded row, so both calls return 0 and the table still holds
            // two rows.
            Assert.Equal(0, business.UpdateUserDataByUserID("7", "X", "0", "x@x"));
            Assert.Equal(0, business.DeleteUserDataByUserID("7"));
            Assert.Equal(2, Rows().Length);
        }

        [Fact]
        public void MissingDatabaseIsAnErrorThatHelperDBReportsAndTurnsIntoItsFailureValues()
        {
            File.Delete(database);
            Assert.Throws<SqlCeException>(() => new HelperDB().GetConnection().Open());
            DataSet data = new DataSet();
            // Both start at values the calls must overwrite, so the null and 0 checks below show
            // that each call returned its failure value.
            int changed = -1;
            // The assertion expects a count of 2 from the wrapper around the two calls.
            Assert.Equal(2, UI.Dismissing(() =>
            {
                data = new HelperDB().GetDataSet("select * from UserInfo", "UserInfo");
                changed = new UserBusiness().InsertUserData("Dan", "444", "dan@d");
            }).Count);
            Assert.Null(data);
            Assert.Equal(0, changed);
            // Neither the failed read nor the failed insert left a database file behind.
            Assert.False(File.Exists(database));
        }
    }
}
