using System;
using System.IO;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(Quadator.Droid.SQLite_Android))]
namespace Quadator.Droid
{
    /// <summary>
    /// The app's SQLite database, a file in the app's personal folder.
    /// </summary>
    public class SQLite_Android : ISQLite
    {
        public SQLiteConnection GetConnection()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "Quadator.db3");
            return new SQLiteConnection(path);
        }
    }
}
