/*
 * Groups the enumerations shared across the shop code. Each one starts with Unknown, so a
 * default-initialized field or a cast from zero gives Unknown rather than a real value.
 */
using System.Web;
namespace Lanvatro.B2B.Ecommerce
{
    public class Enums
    {
        public enum eBool
        {
            Unknown,
            Yes,
            No
        }

        public enum eLoginStatus
        {
            Unknown,
            Success,
            InvalidUserName,
            InvalidPassword
        }

        public enum eImageType
        {
            Unknown,
            Default,
            Product
        }
        
        public enum SqlAction
        {
            Unknown,
            Insert,
            Update
        }
    }
}
