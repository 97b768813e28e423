/*
 * Reads and writes image data keyed by image type and entity id: the stored image itself, plus
 * sized web copies that can be fetched, inserted and cleared. In both the fetch and the insert of
 * a web copy, the width, height, type and entity id together identify it. The enum type is sent as
 * its integer value.
 */
using Lanvatro.B2B.Ecommerce.Interfaces;
using System.Data;

namespace Lanvatro.B2B.Ecommerce.Data
{
    class MsSQLImage : IImage
    {
        public byte[] GetImage(Enums.eImageType imageType, int entityId)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspImage_Get"))
            {
                proc.AddParameter("@ImageType", ParameterDirection.Input, (int)imageType);
                proc.AddParameter("@EntityId", ParameterDirection.Input, entityId);

                // No row gives null, while a database NULL would make this cast throw.
                return (byte[])proc.ExecuteScalar();
            }
        }

        public IDataReader GetWebImage(int width, int height, Enums.eImageType type, int entityId)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspWebImage_Get"))
            {
                proc.AddParameter("@ImageWidth", ParameterDirection.Input, width);
                proc.AddParameter("@ImageHeight", ParameterDirection.Input, height);
                proc.AddParameter("@ImageType", ParameterDirection.Input, (int)type);
                proc.AddParameter("@EntityId", ParameterDirection.Input, entityId);

                // The reader is returned open, and the caller must close it to release the
                // connection.
                return proc.ExecuteReader();
            }
        }

        public void InsertWebImage(int width, int height, Enums.eImageType type, int entityId, byte[] imageBlob)
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspWebImage_Insert"))
            {
                proc.AddParameter("@ImageWidth", ParameterDirection.Input, width);
                proc.AddParameter("@ImageHeight", ParameterDirection.Input, height);
                proc.AddParameter("@ImageType", ParameterDirection.Input, (int)type);
                proc.AddParameter("@EntityId", ParameterDirection.Input, entityId);
                // The blob goes as an Image-typed parameter with no size set, so the full array is
                // sent.
                proc.AddParameter("@ImageBlob", ParameterDirection.Input, imageBlob);

                proc.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// No parameters are sent, so what gets removed is decided entirely by the procedure.
        /// </summary>
        public void CleanWebImages()
        {
            using (StoredProcedure proc = new StoredProcedure("B2B.uspWebImage_Clean"))
            {
                proc.ExecuteNonQuery();
            }
        }
  
    }
}
