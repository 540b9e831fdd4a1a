using System;
using System.Web.UI;
using TuanStu.Model;

namespace TuanStu
{
    public partial class Controls_OrderDisplay : UserControl
    {
        public bool ShowUserNav { get; set; }
        public OrderInfo Order { get; set; }

        // The repeater that holds this control binds it before it sets Order: bind at PreRender instead.
        public override void DataBind()
        {
        }

        /// <summary>
        /// Calls the base DataBind directly, since this class's own DataBind does nothing.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            base.DataBind();
        }
    }
}
