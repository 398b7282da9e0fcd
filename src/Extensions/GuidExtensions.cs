/*
 * Shortens a GUID to its first and last few characters for log lines.
 */
using System;

namespace Resto.Front.Api.ArcusPlugin.Extensions
{
    public static class GuidExtensions
    {
        public static string ToTrimString(this Guid orderId, int showCharsCount = 4)
        {
            var id = orderId.ToString();
            // The default format is 36 characters, so a count of 18 or more, or of 0 or less,
            // returns it whole. A count of 4 gives "xxxx..yyyy".
            if (showCharsCount >= id.Length / 2 || showCharsCount <= 0) return id;
            
            return $@"{
                id.Substring(0, showCharsCount)
            }..{
                id.Substring(id.Length - showCharsCount, showCharsCount)}";
        }
    }
}
