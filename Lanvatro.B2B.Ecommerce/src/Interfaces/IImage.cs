/*
 * Declares image access: raw bytes by type and entity, and sized web copies stored and fetched
 * under width, height, type and entity, with a parameterless cleanup call.
 */
using System.Data;
using Lanvatro.B2B.Ecommerce.Domain;
using static Lanvatro.B2B.Ecommerce.Enums;

namespace Lanvatro.B2B.Ecommerce.Interfaces
{
    internal interface IImage
    {
        #region Public Methods
        byte[] GetImage(eImageType imageType, int entityId);
        IDataReader GetWebImage(int width, int height, eImageType type, int entityId);
        void InsertWebImage(int width, int height, eImageType type, int entityId, byte[] imageBlob);
        void CleanWebImages();
        #endregion
    }
}
