// Replacement of the CommonService library: PostgreSQL access (POS_DB), value readers, cache and log.
using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using Dapper;
using Npgsql;

namespace CommonService.Dal
{
    public class DbHelper
    {
        private static NpgsqlConnection Connect()
        {
            return new NpgsqlConnection(Environment.GetEnvironmentVariable("POS_DB"));
        }

        public static DataTable SelectAll(string sql, object param)
        {
            using (NpgsqlConnection conn = Connect())
            using (IDataReader reader = conn.ExecuteReader(sql, param))
            {
                DataTable dt = new DataTable();
                dt.Load(reader);
                return dt;
            }
        }

        /// <summary>
        /// Runs the statement in its own transaction and returns the rows it touched.
        /// </summary>
        public static int InsertOrUpdateSqlWithTran(string sql, object param)
        {
            using (NpgsqlConnection conn = Connect())
            {
                conn.Open();
                using (NpgsqlTransaction tran = conn.BeginTransaction())
                {
                    int rows = conn.Execute(sql, param, tran);
                    tran.Commit();
                    return rows;
                }
            }
        }
    }
}

namespace CommonService.Utils.Db
{
    public class DbUtils
    {
        public static string GetString(object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }

        public static int GetInt(object value)
        {
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }

        public static long GetInt64(object value)
        {
            return value == null || value is DBNull ? 0 : Convert.ToInt64(value);
        }
    }
}

namespace CommonService.Cache
{
    public class CacheProc
    {
        private static readonly ConcurrentDictionary<string, Tuple<DateTime, object>> items = new ConcurrentDictionary<string, Tuple<DateTime, object>>();

        private static string Key(string name, string[] keys)
        {
            return name + "|" + string.Join("|", keys);
        }

        /// <summary>
        /// The cached value, or default where none is kept or it has expired.
        /// </summary>
        public static T GetCache<T>(string name, string[] keys)
        {
            Tuple<DateTime, object> item;
            if (items.TryGetValue(Key(name, keys), out item) && item.Item1 > DateTime.Now && item.Item2 is T)
            {
                return (T)item.Item2;
            }
            return default(T);
        }

        public static void AddCache(string name, int minutes, object value, string[] keys)
        {
            items[Key(name, keys)] = Tuple.Create(DateTime.Now.AddMinutes(minutes), value);
        }
    }
}

namespace CommonService
{
    /// <summary>
    /// Appends lines to log/yyyyMMdd.log beside the program.
    /// </summary>
    public class LogHelper
    {
        private static readonly object fileLock = new object();

        public static void Info(string msg, string info)
        {
            Write("Info", msg, info);
        }

        public static void InfoInterface(string title, string data)
        {
            Write("Interface", title, data);
        }

        private static void Write(string kind, string title, string text)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "log");
            lock (fileLock)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + kind + "] " + title + " " + text + Environment.NewLine);
            }
        }
    }
}
