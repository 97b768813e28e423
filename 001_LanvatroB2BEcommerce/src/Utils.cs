using System.Web;
using Lanvatro.B2B.Ecommerce.DAL;
using Lanvatro.B2B.Ecommerce.BLL;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Domain.Enums;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Lanvatro.B2B.Ecommerce
{
    public class Utils
    {
    }
}
