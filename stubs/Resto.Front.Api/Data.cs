// Stand-in for the till's plug-in API: the data types that the plug-in reads or fills, each in
// the namespace that the plug-in's usings name. Only the members that the plug-in uses.
using System;
using System.Xml.Linq;

namespace Resto.Front.Api.Data.Cheques
{
    public sealed class ReceiptSlip
    {
        public XElement Doc { get; set; }
    }
}

namespace Resto.Front.Api.Data.Common
{
    public enum FiscalPaymentTypeGroup
    {
        Electronic
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder
    {
        Guid Id { get; }
        int Number { get; }
    }
}

namespace Resto.Front.Api.Data.Kitchen
{
    public interface IKitchenOrder
    {
        Guid Id { get; }
        int Number { get; }
    }
}

namespace Resto.Front.Api.Data.Payments
{
    public interface IPaymentItem
    {
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface IPointOfSale
    {
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface IUser
    {
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
    }
}
