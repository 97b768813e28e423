/*
 * Serves JPEG images addressed by width, height, image type and entity id taken from the URL path.
 * The image is looked up through the Image service. A blob not yet marked Resized is scaled down
 * proportionally, stored back through InsertWebImage under the requested size, and sent. Either
 * way the bytes go out with a 31-day private cache lifetime.
 */
using System;
using System.Linq;
using System.Web;
using Lanvatro.B2B.Ecommerce.Services;
using System.IO;
using System.Drawing;
using System.Globalization;

namespace Lanvatro.B2B.Ecommerce.Handler
{
    public class ImageHandler : IHttpHandler
    {

        #region IHttpHandler Members

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request instead of
        /// pooling one.
        /// </summary>
        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            // With the leading slash removed, "/img/200/150/2/17" becomes
            // ["img","200","150","2","17"]. Segments 1 to 4 are width, height, type and id. Fewer
            // segments throw IndexOutOfRangeException, and a non-numeric segment throws
            // FormatException.
            string[] pathSegments = context.Request.Url.AbsolutePath.TrimStart(new char[] { '/' }).Split(new char[] { '/' });

            int width = int.Parse(pathSegments[1], System.Globalization.CultureInfo.CurrentCulture);
            int height = int.Parse(pathSegments[2], System.Globalization.CultureInfo.CurrentCulture);
            int imageType = int.Parse(pathSegments[3], System.Globalization.CultureInfo.CurrentCulture);
            int entityId = int.Parse(pathSegments[4], System.Globalization.CultureInfo.CurrentCulture);

            Lanvatro.B2B.Ecommerce.Domain.WebImage webImage = Lanvatro.B2B.Ecommerce.Services.Image.GetWebImage(width, height, (Enums.eImageType)imageType, entityId);

            // When no image or no blob is found, nothing is written and the response body stays
            // empty.
            if (webImage != null && webImage.ImageBlob != null)
            {
                /* A web image is already resized, return image directly */
                byte[] imageBuffer = null;

                if (webImage.Resized)
                    imageBuffer = webImage.ImageBlob; 
                else
                {
                    
                    // The requested size is kept because width and height are clamped below. The
                    // stored copy must be keyed by the same values that were passed to
                    // GetWebImage.
                    int wishWidth = width;
                    int wishHeight = height;

                    MemoryStream source = new MemoryStream(webImage.ImageBlob);
                    System.Drawing.Image originalImage = System.Drawing.Image.FromStream(source);

                    // Clamping to the source size means an image is never enlarged.
                    width = (width > originalImage.Width ? originalImage.Width : width);
                    height = (height > originalImage.Height ? originalImage.Height : height);

                    int sourceWidth = originalImage.Width;
                    int sourceHeight = originalImage.Height;

                    float nPercent = 0;
                    float nPercentW = 0;
                    float nPercentH = 0;

                    nPercentW = ((float)width / sourceWidth);
                    nPercentH = ((float)height / sourceHeight);

                    // The smaller ratio keeps the aspect ratio while fitting both bounds. For
                    // example, an 800x600 source asked for at 200x200 gives ratios 0.25 and 0.333,
                    // uses 0.25, and produces 200x150.
                    if (nPercentH < nPercentW)
                        nPercent = nPercentH;
                    else
                        nPercent = nPercentW;

                    int destWidth = (int)(sourceWidth * nPercent);
                    int destHeight = (int)(sourceHeight * nPercent);

                    // A very thin image can round to zero, for example 1000x2 at 0.25 gives a
                    // height of 0. Bitmap needs positive sizes, so the minimum is 1.
                    if (destWidth == 0) destWidth = 1;
                    if (destHeight == 0) destHeight = 1;

                    MemoryStream destinationImageMemory = new MemoryStream();

                    // The image is redrawn only when it actually shrinks. Otherwise the original
                    // is re-encoded unchanged so the output is always JPEG, matching the content
                    // type set below.
                    if (destWidth < originalImage.Width || destHeight < originalImage.Height)
                    {
                        Bitmap smallImage = new Bitmap(destWidth, destHeight);

                        Graphics g = Graphics.FromImage(smallImage);

                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

                        Rectangle smallImageRectangle = new Rectangle(0, 0, destWidth, destHeight);
                        // The whole source rectangle is scaled into the destination rectangle in
                        // one draw.
                        g.DrawImage(originalImage, smallImageRectangle, 0, 0, originalImage.Width, originalImage.Height, GraphicsUnit.Pixel);

                        smallImage.Save(destinationImageMemory, System.Drawing.Imaging.ImageFormat.Jpeg);
                        g.Dispose();
                        smallImage.Dispose();
                    }
                    else
                        originalImage.Save(destinationImageMemory, System.Drawing.Imaging.ImageFormat.Jpeg);

                    originalImage.Dispose();
                    source.Close();

                    imageBuffer = destinationImageMemory.ToArray();

                    destinationImageMemory.Close();

                    /* Save resized image to Database */

                    Lanvatro.B2B.Ecommerce.Services.Image.InsertWebImage(wishWidth, wishHeight, (Enums.eImageType)imageType, entityId, imageBuffer);
                }

                // SetValidUntilExpires(true) makes the ASP.NET cache ignore client headers that
                // would invalidate it. Private allows only the browser, not shared proxies, to
                // cache the image.
                TimeSpan durationOfCache = new TimeSpan(31, 0, 0, 0);
                context.Response.Cache.SetExpires(DateTime.Now.Add(durationOfCache));
                context.Response.Cache.SetMaxAge(durationOfCache);
                context.Response.Cache.SetValidUntilExpires(true);
                context.Response.Cache.SetCacheability(HttpCacheability.Private);
                context.Response.ContentType = "image/jpeg";
                context.Response.AppendHeader("Content-Length", imageBuffer.Length.ToString(CultureInfo.CurrentCulture));
                context.Response.OutputStream.Write(imageBuffer, 0, imageBuffer.Length);
            }
            
        }

        #endregion
    }
}
