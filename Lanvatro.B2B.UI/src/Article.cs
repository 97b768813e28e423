/*
 * Serializable data holder for one article: numeric id, code, brand, composition, model, color,
 * description, image, language id, type and subtitle. It has only auto-properties and no logic,
 * and every string stays null until something assigns it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using Lanvatro.B2B.Ecommerce.Services;
using Lanvatro.B2B.Ecommerce.Domain;
using System.Xml.Serialization;
using Lanvatro.B2B.Ecommerce.Settings;
using static Lanvatro.B2B.Ecommerce.Enums;

namespace Lanvatro.B2B.UI
{
    [Serializable]
    public class Article
    {
        public int ArticleId { get; set; }
        public string ArticleCode { get; set; }
        public string Brand { get; set; }
        public string Composition { get; set; }
        public string Model { get; set; }
        public string Color { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }

        public int LanguageId { get; set; }
        public string ArticleType { get; set; }

        public string SubTitle { get; set; }
    }
}
