namespace TuanStu.BLL
{
    // The business layer adds no rule of its own to the data access classes.
    public class Shop : TuanStu.SQLServerDAL.Shop { }
    public class ShopType : TuanStu.SQLServerDAL.ShopType { }
    public class ItemType : TuanStu.SQLServerDAL.ItemType { }
    public class Item : TuanStu.SQLServerDAL.Item { }
    public class Advertisement : TuanStu.SQLServerDAL.Advertisement { }
    public class Address { }
}
