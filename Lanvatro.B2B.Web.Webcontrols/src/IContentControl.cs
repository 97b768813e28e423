/*
 * Shared contract for the content controls: each exposes a settable Code lookup key.
 */
namespace Lanvatro.B2B.Web.Webcontrols {
    internal interface IContentControl {
        
        string Code {
            get;
            set;
        }
    }
}
