/*
 * Formats plugin log lines and writes them to PluginContext.Log at Info, Warn or Error level.
 * Every line starts with "[class:caller]": the class comes from the constructor and the caller is
 * filled in by the compiler. Overloads that take an order, a kitchen order or their ids pass the
 * message through private builders, which append a short order tag and shorten ids with
 * ToTrimString. The short Warn and Error overloads forward to the ones that take an Exception,
 * passing the captured caller name along.
 */
using System;
using System.Runtime.CompilerServices;
using Resto.Front.Api.ArcusPlugin.Extensions;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Kitchen;
using Resto.Front.Api.Data.Orders;

namespace Resto.Front.Api.ArcusPlugin.Logger
{
    /// <summary>
    /// Each instance tags its lines with a fixed class name. The Order, KOrder and CallerOnly
    /// variants differ only in which order tag they append to the message.
    /// </summary>
    public class PluginLogger
    {
        /// <summary>
        /// Printed before the caller name in every line, as in "[VerifyButtonReport:DoAction] ...".
        /// </summary>
        private readonly string _className;
        
        public PluginLogger(string className)
        {
            _className = className;
        }

        /// <summary>
        /// The compiler fills caller with the calling member's name, so callers normally pass only
        /// the message.
        /// </summary>
        public void Info(string message, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {message}");
        }
        /// <summary>
        /// The id is shown shortened by ToTrimString, so a line carries "(O-xxxx..yyyy)" rather
        /// than the full 36 characters.
        /// </summary>
        public void InfoOrder(string message, Guid orderId, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithOrderId(message, orderId)}");
        }
        /// <summary>
        /// A null orderId logs the message without any order tag.
        /// </summary>
        public void InfoOrder(string message, Guid? orderId, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithOrderId(message, orderId)}");
        }
        public void InfoOrder(string message, IOrder order, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithOrder(message, order)}");
        }
        /// <summary>
        /// BuildMessageWithOrder returns the empty message for a null order, so only the
        /// "[class:caller] " prefix is logged, recording that the caller ran.
        /// </summary>
        public void InfoCallerOnly([CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithOrder("", null)}");
        }
        public void InfoOrderCallerOnly(IOrder order, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithOrder("", order)}");
        }
        public void InfoOrderIdCallerOnly(Guid orderId, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithOrderId("", orderId)}");
        }
        /// <summary>
        /// Kitchen orders are tagged "KO" rather than "O", so the two kinds of order can be told
        /// apart in the log.
        /// </summary>
        public void InfoKOrder(string message, IKitchenOrder order, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithKitchenOrder(message, order)}");
        }
        public void InfoKOrderCallerOnly(IKitchenOrder order, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithKitchenOrder("", order)}");
        }
        public void InfoKOrderId(string message, Guid orderId, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithKitchenOrderId(message, orderId)}");
        }
        public void InfoKOrderIdCallerOnly(Guid orderId, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Info($"[{_className}:{caller}] {BuildMessageWithKitchenOrderId("", orderId)}");
        }

        /// <summary>
        /// The exception's ToString text is folded into the single string passed to Log.Warn,
        /// giving for example "Not found. Ex: System.Exception: ...". With no exception, nothing is
        /// appended.
        /// </summary>
        public void Warn(string message, Exception ex = null, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Warn($"[{_className}:{caller}] {message}{(ex == null ? "" : $". Ex: {ex.ToString()}")}");
        }
        public void WarnOrder(string message, IOrder order, [CallerMemberName] string caller = "")
        {
            // Passing caller on explicitly keeps the original member name; if it were left to
            // default here, the log would show "WarnOrder" instead. The null argument selects the
            // overload that takes an Exception.
            WarnOrder(message, order, null, caller);
        }

        public void WarnOrder(string message, Guid orderId, [CallerMemberName] string caller = "")
        {
            WarnOrder(message, orderId, null, caller);
        }

        public void WarnOrder(string message, Guid? orderId, [CallerMemberName] string caller = "")
        {
            WarnOrder(message, orderId, null, caller);
        }
        
        public void WarnKOrder(string message, IKitchenOrder order, [CallerMemberName] string caller = "")
        {
            WarnKOrder(message, order, null, caller);
        }

        public void WarnKOrder(string message, Guid orderId, [CallerMemberName] string caller = "")
        {
            WarnKOrder(message, orderId, null, caller);
        }
        
        /// <summary>
        /// Same format as Warn, with the order tag placed before the exception text.
        /// </summary>
        public void WarnOrder(string message, IOrder order, Exception ex, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Warn($"[{_className}:{caller}] {BuildMessageWithOrder(message, order)}{(ex == null ? "" : $". Ex: {ex.ToString()}")}");
        }

        public void WarnOrder(string message, Guid orderId, Exception ex, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Warn($"[{_className}:{caller}] {BuildMessageWithOrderId(message, orderId)}{(ex == null ? "" : $". Ex: {ex.ToString()}")}");
        }

        public void WarnOrder(string message, Guid? orderId, Exception ex, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Warn($"[{_className}:{caller}] {BuildMessageWithOrderId(message, orderId)}{(ex == null ? "" : $". Ex: {ex.ToString()}")}");
        }
        
        public void WarnKOrder(string message, IKitchenOrder order, Exception ex, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Warn($"[{_className}:{caller}] {BuildMessageWithKitchenOrder(message, order)}{(ex == null ? "" : $". Ex: {ex.ToString()}")}");
        }

        public void WarnKOrder(string message, Guid orderId, Exception ex, [CallerMemberName] string caller = "")
        {
            PluginContext.Log.Warn($"[{_className}:{caller}] {BuildMessageWithKitchenOrderId(message, orderId)}{(ex == null ? "" : $". Ex: {ex.ToString()}")}");
        }
        
        /// <summary>
        /// Unlike Warn, the exception is handed to Log.Error as its own argument instead of being
        /// written into the message text.
        /// </summary>
        public void Error(string message, Exception ex = null, [CallerMemberName] string caller = "")
        {
            if (ex == null)
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {message}");
            }
            else
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {message}", ex);
            }
        }
        /// <summary>
        /// These short forms forward a null exception and the captured caller name, as the Warn
        /// forms do.
        /// </summary>
        public void ErrorOrder(string message, IOrder order, [CallerMemberName] string caller = "")
        {
            ErrorOrder(message, order, null, caller);
        }

        public void ErrorKOrder(string message, IKitchenOrder order, [CallerMemberName] string caller = "")
        {
            ErrorKOrder(message, order, null, caller);
        }

        public void ErrorOrder(string message, Guid orderId, [CallerMemberName] string caller = "")
        {
            ErrorOrder(message, orderId, null, caller);
        }

        public void ErrorOrder(string message, Guid? orderId, [CallerMemberName] string caller = "")
        {
            ErrorOrder(message, orderId, null, caller);
        }

        public void ErrorKOrder(string message, Guid orderId, [CallerMemberName] string caller = "")
        {
            ErrorKOrder(message, orderId, null, caller);
        }

        /// <summary>
        /// Both branches build the same text. The exception is passed along only when there is one.
        /// </summary>
        public void ErrorOrder(string message, IOrder order, Exception ex, [CallerMemberName] string caller = "")
        {
            if (ex == null)
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithOrder(message, order)}");
            }
            else
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithOrder(message, order)}", ex);
            }
        }

        public void ErrorOrder(string message, Guid orderId, Exception ex, [CallerMemberName] string caller = "")
        {
            if (ex == null)
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithOrderId(message, orderId)}");
            }
            else
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithOrderId(message, orderId)}", ex);
            }
        }
        
        public void ErrorKOrder(string message, IKitchenOrder order, Exception ex, [CallerMemberName] string caller = "")
        {
            if (ex == null)
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithKitchenOrder(message, order)}");
            }
            else
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithKitchenOrder(message, order)}", ex);
            }
        }

        public void ErrorKOrder(string message, Guid orderId, Exception ex, [CallerMemberName] string caller = "")
        {
            if (ex == null)
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithKitchenOrderId(message, orderId)}");
            }
            else
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithKitchenOrderId(message, orderId)}", ex);
            }
        }

        /// <summary>
        /// A null orderId leaves the message without a tag, as in the Info and Warn forms.
        /// </summary>
        public void ErrorOrder(string message, Guid? orderId, Exception ex, [CallerMemberName] string caller = "")
        {
            if (ex == null)
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithOrderId(message, orderId)}");
            }
            else
            {
                PluginContext.Log.Error($"[{_className}:{caller}] {BuildMessageWithOrderId(message, orderId)}", ex);
            }
        }

        /// <summary>
        /// With no order, the message is returned unchanged. With an empty message, only the tag is
        /// returned. Otherwise the tag goes in parentheses, so message "Paid" and order 15 give
        /// "Paid (O #15-xxxx..yyyy)".
        /// </summary>
        private string BuildMessageWithOrder(string message, IOrder order = null)
        {
            if (order == null) return message;
            var orderMessage = BuildOrderMessage(order);
            if (string.IsNullOrEmpty(message)) return orderMessage;
            
            return string.IsNullOrEmpty(orderMessage) ? message : $"{message} ({orderMessage})";
        }
        
        /// <summary>
        /// Unlike the IOrder form, an order id always produces a tag, so an empty message yields
        /// just "O-xxxx..yyyy".
        /// </summary>
        private string BuildMessageWithOrderId(string message, Guid orderId)
        {
            var orderMessage = BuildOrderIdMessage(orderId);
            if (string.IsNullOrEmpty(message)) return orderMessage;
            return $"{message} ({orderMessage})";
        }

        /// <summary>
        /// A null id falls back to the bare message, and a value is forwarded to the Guid overload.
        /// </summary>
        private string BuildMessageWithOrderId(string message, Guid? orderId)
        {
            if (orderId == null) return message;
            return BuildMessageWithOrderId(message, orderId.Value);
        }
        
        /// <summary>
        /// Mirrors BuildMessageWithOrder for kitchen orders.
        /// </summary>
        private string BuildMessageWithKitchenOrder(string message, IKitchenOrder order = null)
        {
            if (order == null) return message;
            var orderMessage = BuildKitchenOrderMessage(order);
            if (string.IsNullOrEmpty(message)) return orderMessage;
            
            return string.IsNullOrEmpty(orderMessage) ? message : $"{message} ({orderMessage})";
        }

        /// <summary>
        /// Same as BuildMessageWithOrderId, but tagged "KO-".
        /// </summary>
        private string BuildMessageWithKitchenOrderId(string message, Guid orderId)
        {
            var orderMessage = BuildKitchenOrderIdMessage(orderId);
            if (string.IsNullOrEmpty(message)) return orderMessage;
            return $"{message} ({orderMessage})";
        }
        
        /// <summary>
        /// Combines the order number with the id shortened by ToTrimString, as in "O
        /// #15-xxxx..yyyy". A null order gives an empty string.
        /// </summary>
        private string BuildOrderMessage(IOrder order = null)
        {
            return order == null ? "" : ($"O #{order.Number}-{order.Id.ToTrimString()}");
        }

        /// <summary>
        /// Has no order number to show, only the shortened id.
        /// </summary>
        private string BuildOrderIdMessage(Guid orderId)
        {
            return $"O-{orderId.ToTrimString()}";
        }
        
        /// <summary>
        /// KO counterpart of BuildOrderMessage, as in "KO #7-xxxx..yyyy".
        /// </summary>
        private string BuildKitchenOrderMessage(IKitchenOrder order = null)
        {
            return order == null ? "" : $"KO #{order.Number}-{order.Id.ToTrimString()}";
        }

        private string BuildKitchenOrderIdMessage(Guid orderId)
        {
            return $"KO-{orderId.ToTrimString()}";
        }
    }
}
