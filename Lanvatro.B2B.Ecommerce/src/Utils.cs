/*
 * Declares the public class Utils, which holds no members or state.
 */
using System.Web;
using Lanvatro.B2B.Ecommerce.Domain;
using static Lanvatro.B2B.Ecommerce.Enums;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Lanvatro.B2B.Ecommerce
{
    public class Utils
    {
    }
}
