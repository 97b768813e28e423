/*
 * Serializable autocomplete reply: the query text, plus suggestions and data lists that are filled
 * in matching order, one entry each per hit.
 */
using System;
using System.Collections.Generic;
using Lanvatro.B2B.Ecommerce.Domain;
using Lanvatro.B2B.Ecommerce.Services;

namespace Lanvatro.B2B.UI
{
    [Serializable]
    public class AutoComplete
    {
        public string query { get; set; }
        public List<string> suggestions { get; set; }
        public List<string> data { get; set; }
    }
}
