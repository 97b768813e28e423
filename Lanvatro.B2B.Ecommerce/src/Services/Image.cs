/*
 * Static facade over the image data layer. It reads raw images, reads or stores web images keyed
 * by width, height, type and entity id, and cleans stored web images.
 */
using System.Drawing;
using Lanvatro.B2B.Ecommerce.Domain;

namespace Lanvatro.B2B.Ecommerce.Services
{
    public sealed class Image : BaseManager
    {
        public static byte[] GetImage(Enums.eImageType imageType, int entityId)
        {
            return Engine.Instance().ImageInstance().GetImage(imageType, entityId);
        }

        public static Domain.WebImage GetWebImage(int width, int height, Enums.eImageType type, int entityId)
        {
            // GetObject reads the first matching row only and never returns null.
            return BaseManager.GetObject<Domain.WebImage>(Engine.Instance().ImageInstance().GetWebImage(width, height, type, entityId));
        }

        public static void InsertWebImage(int width, int height, Enums.eImageType type, int entityId, byte[] imageBlob)
        {
            Engine.Instance().ImageInstance().InsertWebImage(width, height, type, entityId, imageBlob);
        }

        public static void CleanWebImages()
        {
            Engine.Instance().ImageInstance().CleanWebImages();
        }
    }
}
