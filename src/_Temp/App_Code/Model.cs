/*
 * Plain data classes that carry rows between the data access layer and the pages. SqlHelper.Map
 * fills a property only when the row has a column of exactly the same name. The DAL's write
 * statements send each property whose @Name occurs in their SQL. So renaming a property changes
 * both what is read and what is written.
 */
using System;
using System.Collections.Generic;

namespace TuanStu.Model
{
    public class ShopInfo
    {
        public int ShopId { get; set; }
        public int BossId { get; set; }
        public int ShopTypeId { get; set; }
        public string Name { get; set; }
        public string Notice { get; set; }
    }

    public class ShopTypeInfo
    {
        public int ShopTypeId { get; set; }
        public string Name { get; set; }
        public string FlagName { get; set; }
    }

    public class ItemTypeInfo
    {
        public int TypeId { get; set; }
        public string Name { get; set; }
        public string Belongs { get; set; }
    }

    /// <summary>
    /// Has no members; it is used only as the element type of ItemInfo.Images.
    /// </summary>
    [Serializable]
    public class ItemImageInfo
    {
    }

    [Serializable]
    public class ItemInfo
    {
        /// <summary>
        /// Rows are not mapped through this constructor: SqlHelper.Map creates the object
        /// uninitialized and sets only properties whose columns are non-NULL, so the others keep 0,
        /// false or null.
        /// </summary>
        public ItemInfo(int itemId, int shopId, decimal listPrice, decimal unitPrice, int quantity, bool status, string name,
                        int typeId, string image, string descn, IList<ItemImageInfo> images, string shopType, bool hot)
        {
            ItemId = itemId; ShopId = shopId; ListPrice = listPrice; UnitPrice = unitPrice; Quantity = quantity;
            Status = status; Name = name; TypeId = typeId; Image = image; Descn = descn; Images = images;
            ShopType = shopType; Hot = hot;
        }

        public int ItemId { get; set; }
        public int ShopId { get; set; }
        public decimal ListPrice { get; set; }
        public decimal UnitPrice { get; set; }
        public int Quantity { get; set; }
        public bool Status { get; set; }
        public string Name { get; set; }
        public int TypeId { get; set; }
        public string Image { get; set; }
        public string Descn { get; set; }
        public IList<ItemImageInfo> Images { get; set; }
        public string ShopType { get; set; }
        public bool Hot { get; set; }
    }

    public class AdvertisementInfo
    {
        public AdvertisementInfo(int adId, int shopId, string shopName, int shopTypeId, string detail, string image,
                                 int priority, DateTime startDate, DateTime endDate, bool enabled)
        {
            AdId = adId; ShopId = shopId; ShopName = shopName; ShopTypeId = shopTypeId; Detail = detail;
            Image = image; Priority = priority; StartDate = startDate; EndDate = endDate; Enabled = enabled;
        }

        public int AdId { get; set; }
        public int ShopId { get; set; }
        public string ShopName { get; set; }
        public int ShopTypeId { get; set; }
        public string Detail { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// GetAdvertisementsByShop matches this exactly, unless it is given a negative priority,
        /// which matches any.
        /// </summary>
        public int Priority { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// In GetOrdersBySQL a LineItemInfo is mapped from the same row as its OrderInfo, so LineNum,
    /// Name, Quantity and UnitPrice must be columns of that combined row.
    /// </summary>
    public class LineItemInfo
    {
        public int LineNum { get; set; }
        public string Name { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
    }

    public class OrderInfo
    {
        /// <summary>
        /// GetOrdersBySQL groups rows into one order by this value.
        /// </summary>
        public int OrderId { get; set; }
        public int UserId { get; set; }
        public int ShopId { get; set; }
        public DateTime OrderTime { get; set; }
        public string ReceiverName { get; set; }
        public string ShipAddr1 { get; set; }
        public string ShipAddr2 { get; set; }
        public decimal TotalPrice { get; set; }
        public int AuthorizationNumber { get; set; }
        public int Status { get; set; }
        public string Phone { get; set; }
        public IList<LineItemInfo> LineItems { get; set; }
    }

    /// <summary>
    /// With default numbering the members are 0, 1 and 2. Order.ChangeOrderStatus takes the status
    /// as a plain int.
    /// </summary>
    public enum EnumOrderStatus { NotAudited, Audited, ReadyPrint }
}
