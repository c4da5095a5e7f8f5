// Stand-in for the SQLite4Unity3d plug-in (a Unity fork of sqlite-net): a thin layer over the NuGet
// package sqlite-net-pcl. The connection is sqlite-net's (Where/OrderBy on Table<T>, RunInTransaction, Close).
using System;

namespace SQLite4Unity3d
{
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1, ReadWrite = 2, Create = 4
    }

    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags)
            : base(databasePath, (SQLite.SQLiteOpenFlags)openFlags)
        {
        }

        public new SQLite.TableQuery<T> Table<T>() where T : new()
        {
            MapPrimaryKey(typeof(T));
            return base.Table<T>();
        }

        /// <summary>
        /// sqlite-net honours a derived Ignore but knows only its own PrimaryKey type. The plug-in's
        /// PrimaryKey always sits on Id, so the type's mapping is cached with sqlite-net's implicit
        /// key on Id before sqlite-net maps it without flags.
        /// </summary>
        private void MapPrimaryKey(Type type)
        {
            var id = type.GetProperty(SQLite.Orm.ImplicitPkName);
            if (id != null && id.IsDefined(typeof(PrimaryKeyAttribute), true))
            {
                GetMapping(type, SQLite.CreateFlags.ImplicitPK);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : SQLite.IgnoreAttribute
    {
    }
}
