/*
 * Plain data holder for an article group's numeric id, code and description.
 */
namespace Lanvatro.B2B.UI
{
    public class ArticleGroup
    {
        #region Public property access
        public int ArticleGroupId { get; set; }

        public string ArticleGroupCode { get; set; }

        public string Description { get; set; }
        #endregion
    }
}
