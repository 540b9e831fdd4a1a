/*
 * Data access for users, shops, item types, items, ads and orders, all going through SqlHelper.
 * Each class builds one SQL statement and passes SqlHelper a model or an anonymous object; the
 * properties of that object become @parameters by name. Reads come back through Map, which copies
 * columns into properties of the same name. Every call opens its own connection from the
 * SQLConnString setting. Non-query and scalar calls close it at once; queries close it when their
 * reader is disposed. The BLL classes inherit these classes unchanged.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Runtime.Serialization;
using TuanStu.Model;

namespace TuanStu.SQLServerDAL
{
    // Runs SQL on the SQLConnString database through the provider that the connection string names;
    // each property of args that the SQL names as @Property is passed as a parameter.
    public static class SqlHelper
    {
        /// <summary>
        /// Read once, in the static initializer. If there is no SQLConnString entry, the next line
        /// fails and the first use of SqlHelper throws a type initialization error.
        /// </summary>
        private static readonly ConnectionStringSettings Setting = ConfigurationManager.ConnectionStrings["SQLConnString"];
        /// <summary>
        /// The provider is chosen by the providerName invariant name of the connection string, so
        /// the same code runs on any registered ADO.NET provider.
        /// </summary>
        private static readonly DbProviderFactory Factory = DbProviderFactories.GetFactory(Setting.ProviderName);

        private static DbCommand CreateCommand(string sql, object args)
        {
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = Setting.ConnectionString;
            connection.Open();
            DbCommand command = Factory.CreateCommand();
            command.Connection = connection;
            command.CommandText = sql;
            // Only properties whose "@" + Name occurs in the SQL text become parameters, so extra
            // properties such as ShopInfo.BossId are skipped. The check is a plain substring test:
            // a property Name would also be added for a parameter @Names.
            foreach (PropertyInfo property in args.GetType().GetProperties())
            {
                if (sql.Contains("@" + property.Name))
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@" + property.Name;
                    // A null property value is sent as DBNull.Value, so a null string is stored as
                    // SQL NULL.
                    parameter.Value = property.GetValue(args, null) ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
            }
            return command;
        }

        public static int ExecuteNonQuery(string sql, object args)
        {
            // The outer using disposes the command and the inner one disposes the connection that
            // CreateCommand opened.
            using (DbCommand command = CreateCommand(sql, args))
            using (command.Connection)
                return command.ExecuteNonQuery();
        }

        public static object ExecuteScalar(string sql, object args)
        {
            using (DbCommand command = CreateCommand(sql, args))
            using (command.Connection)
                return command.ExecuteScalar();
        }

        public static DbDataReader ExecuteReader(string sql, object args)
        {
            // The connection stays open while the reader is read. CloseConnection closes it when
            // the reader is closed, so every caller must dispose the reader.
            return CreateCommand(sql, args).ExecuteReader(CommandBehavior.CloseConnection);
        }

        // Fills the properties of a new T that the row has columns for.
        public static T Map<T>(IDataRecord record)
        {
            // Created without running a constructor, so ItemInfo and AdvertisementInfo, which have
            // no parameterless one, can still be mapped.
            T item = (T)FormatterServices.GetUninitializedObject(typeof(T));
            for (int i = 0; i < record.FieldCount; i++)
            {
                // Column names are matched to public properties case-sensitively, and columns with
                // no such property are ignored.
                PropertyInfo property = typeof(T).GetProperty(record.GetName(i));
                if (property != null && !record.IsDBNull(i))
                    property.SetValue(item, Convert.ChangeType(record.GetValue(i), property.PropertyType), null);
            }
            return item;
        }

        public static List<T> Query<T>(string sql, object args)
        {
            List<T> list = new List<T>();
            using (DbDataReader reader = ExecuteReader(sql, args))
                while (reader.Read())
                    list.Add(Map<T>(reader));
            return list;
        }

        public static T First<T>(string sql, object args) where T : class
        {
            List<T> list = Query<T>(sql, args);
            // Reads every matching row and returns the first one, or null when there is none.
            return list.Count > 0 ? list[0] : null;
        }
    }

    public class User
    {
        public int GetUserId(string name)
        {
            // An unknown name makes ExecuteScalar return null, and Convert.ToInt32 turns that into
            // 0.
            return Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT [UserId] FROM [Users] WHERE [Name] = @Name", new { Name = name }));
        }

        public bool SignIn(string name, string password)
        {
            // True when any row has both this name and this password. With no such row
            // ExecuteScalar returns null.
            return SqlHelper.ExecuteScalar("SELECT [UserId] FROM [Users] WHERE [Name] = @Name AND [Password] = @Password",
                                           new { Name = name, Password = password }) != null;
        }
    }

    public class Shop
    {
        public ShopInfo GetShopByBossId(int bossId)
        {
            return SqlHelper.First<ShopInfo>("SELECT * FROM [Shop] WHERE [BossId] = @BossId", new { BossId = bossId });
        }

        public int ChangeShop(ShopInfo info)
        {
            // Changes only Name and Notice; the BossId and ShopTypeId of info are ignored. Returns
            // the number of rows updated.
            return SqlHelper.ExecuteNonQuery("UPDATE [Shop] SET [Name] = @Name, [Notice] = @Notice WHERE [ShopId] = @ShopId", info);
        }
    }

    public class ShopType
    {
        public ShopTypeInfo GetShopType(int shopTypeId)
        {
            return SqlHelper.First<ShopTypeInfo>("SELECT * FROM [ShopType] WHERE [ShopTypeId] = @ShopTypeId", new { ShopTypeId = shopTypeId });
        }
    }

    public class ItemType
    {
        public IList<ItemTypeInfo> GetTypesByBelongs(string belongs)
        {
            return SqlHelper.Query<ItemTypeInfo>("SELECT * FROM [ItemType] WHERE [Belongs] = @Belongs", new { Belongs = belongs });
        }
    }

    public class Item
    {
        public ItemInfo GetItem(int itemId)
        {
            return SqlHelper.First<ItemInfo>("SELECT * FROM [Item] WHERE [ItemId] = @ItemId", new { ItemId = itemId });
        }

        public IList<ItemInfo> GetItemsByShop(int shopId)
        {
            return SqlHelper.Query<ItemInfo>("SELECT * FROM [Item] WHERE [ShopId] = @ShopId", new { ShopId = shopId });
        }

        public int AddItem(ItemInfo info)
        {
            // ItemId is not in the column list, so the database assigns it.
            return SqlHelper.ExecuteNonQuery(@"INSERT INTO [Item] ([ShopId], [ListPrice], [UnitPrice], [Quantity], [Status], [Name], [TypeId], [Image], [Descn], [ShopType], [Hot])
                VALUES (@ShopId, @ListPrice, @UnitPrice, @Quantity, @Status, @Name, @TypeId, @Image, @Descn, @ShopType, @Hot)", info);
        }

        public int ChangeItem(ItemInfo info)
        {
            // ShopId, Quantity and ShopType keep their stored values.
            return SqlHelper.ExecuteNonQuery(@"UPDATE [Item] SET [ListPrice] = @ListPrice, [UnitPrice] = @UnitPrice, [Status] = @Status, [Name] = @Name,
                [TypeId] = @TypeId, [Image] = @Image, [Descn] = @Descn, [Hot] = @Hot WHERE [ItemId] = @ItemId", info);
        }
    }

    public class Advertisement
    {
        // priority < 0: any priority; includeDisabled false: enabled ads only.
        public IList<AdvertisementInfo> GetAdvertisementsByShop(int shopId, int priority, bool includeDisabled)
        {
            // @All carries the bool includeDisabled and compares equal to 1 when it is true. Rows
            // come newest AdId first. Example: priority -1 with false returns every enabled ad of
            // the shop.
            return SqlHelper.Query<AdvertisementInfo>(@"SELECT * FROM [Advertisement] WHERE [ShopId] = @ShopId
                AND (@Priority < 0 OR [Priority] = @Priority) AND (@All = 1 OR [Enabled] = 1) ORDER BY [AdId] DESC",
                new { ShopId = shopId, Priority = priority, All = includeDisabled });
        }

        public int InsertAdvertisement(AdvertisementInfo info)
        {
            return SqlHelper.ExecuteNonQuery(@"INSERT INTO [Advertisement] ([ShopId], [ShopName], [ShopTypeId], [Detail], [Image], [Priority], [StartDate], [EndDate], [Enabled])
                VALUES (@ShopId, @ShopName, @ShopTypeId, @Detail, @Image, @Priority, @StartDate, @EndDate, @Enabled)", info);
        }

        public int DisabledAdvertisement(int adId, bool disabled)
        {
            // Writes the negation: disabled true stores Enabled false.
            return SqlHelper.ExecuteNonQuery("UPDATE [Advertisement] SET [Enabled] = @Enabled WHERE [AdId] = @AdId", new { Enabled = !disabled, AdId = adId });
        }
    }

    public class Order
    {
        // The rows of one OrderId make one order; each row is one of its line items.
        public IList<OrderInfo> GetOrdersBySQL(string sql)
        {
            List<OrderInfo> orders = new List<OrderInfo>();
            // The empty args object adds no parameters, so the SQL text must be complete as given.
            // Each row must hold the order columns and the line item columns together.
            using (DbDataReader reader = SqlHelper.ExecuteReader(sql, new { }))
            {
                while (reader.Read())
                {
                    OrderInfo row = SqlHelper.Map<OrderInfo>(reader);
                    // A linear search over the orders read so far, so the rows of one order need
                    // not be next to each other.
                    OrderInfo order = orders.Find(o => o.OrderId == row.OrderId);
                    if (order == null)
                    {
                        orders.Add(order = row);
                        order.LineItems = new List<LineItemInfo>();
                    }
                    // Every row adds one line item, including the row that created the order: an
                    // order with two rows gets two line items.
                    order.LineItems.Add(SqlHelper.Map<LineItemInfo>(reader));
                }
            }
            return orders;
        }

        public int ChangeOrderStatus(int orderId, int status)
        {
            // Returns the number of rows changed, which is 0 for an unknown OrderId.
            return SqlHelper.ExecuteNonQuery("UPDATE [Orders] SET [Status] = @Status WHERE [OrderId] = @OrderId", new { Status = status, OrderId = orderId });
        }
    }
}
