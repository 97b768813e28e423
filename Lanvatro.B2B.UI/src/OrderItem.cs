/*
 * Serializable bag of display values for one order line. Every property, price and sizes included,
 * is a string, so any number formatting must happen before a value is assigned.
 */
using System;
using Lanvatro.B2B.Ecommerce.Domain;
using System.Web;
using Lanvatro.B2B.Ecommerce.Services;
using System.Xml.Serialization;

namespace Lanvatro.B2B.UI
{
    [Serializable]
    public class OrderItem
    {
        public string ArticleImageUrl { get; set; }
        public string ArticleName { get; set; }
        public string Color { get; set; }
        public string Sizes { get; set; }
        public string Price { get; set; }
        public string DeleteName { get; set; }
        public string DeleteAction { get; set; } 
    }
}
