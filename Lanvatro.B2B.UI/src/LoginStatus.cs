/*
 * Serializable value type carrying a login outcome: failure flag, message and URL.
 */
using System;

namespace Lanvatro.B2B.UI
{
    [Serializable]
    public struct LoginStatus
    {
        public bool Failed { get; set; }
        public string Message { get; set; }
        public string Url { get; set; }
    }
}
