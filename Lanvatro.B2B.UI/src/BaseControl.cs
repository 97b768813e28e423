/*
 * Base for user controls, exposing the hosting page cast to BasePage.
 */
using System.Web.UI;

namespace Lanvatro.B2B.UI
{
    public class BaseControl : UserControl
    {
        public BasePage CurrentPage
        {
            get
            {
                return (BasePage)Page;
            }
        }
    }
}
