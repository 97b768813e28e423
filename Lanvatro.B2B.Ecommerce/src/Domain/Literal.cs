/*
 * Holds translated text literals keyed by code and language, and LiteralList looks them up. When a
 * code is missing, LiteralList creates one literal for each current language and pushes it through
 * Services.Literal.UpdateLiteral. It then appends the new literals to the list and stores the
 * whole list in the cache.
 */
namespace Lanvatro.B2B.Ecommerce.Domain
{
    using System.Data;

    public class Literal : BaseClass
    {
        public int LiteralId { get; set; }

        public int LanguageId { get; set; }

        public string Code { get; set; }

        public string Value { get; set; }

        public Literal()
        { }

        public Literal( IDataReader reader )
        {
            FillProperties( reader );
        }

        public override void FillProperties( IDataReader reader )
        {
            if ( reader == null )
                return;

            LiteralId = CheckDrValue<int>( reader["LiteralId"] );
            LanguageId = CheckDrValue<int>( reader["LanguageId"] );
            Code = CheckDrValue<string>( reader["Code"] );
            Value = CheckDrValue<string>( reader["Value"] );
        }
    }

    public class LiteralList : BaseList<Literal>
    {
        public Literal FindSpecific( string code , string description, int languageId )
        {
            // List<T>.Find returns the first literal matching both code and language, or null when
            // none does.
            var lit = Find(l => l.Code.Equals( code ) && l.LanguageId == languageId );

            if ( lit == null )
            {
                foreach ( Language lang in Engine.Instance( ).CurrentLanguageList )
                {
                    var newlit = new Literal( );
                    newlit.LanguageId = lang.LanguageId;
                    newlit.Code = code;
                    newlit.Value = description;
                    // A failed update is swallowed, and the literal is still added to this list,
                    // so later lookups find it locally.
                    try
                    {
                        Services.Literal.UpdateLiteral( newlit );
                    }
                    catch
                    { }

                    // For example, with languages 1 and 2 and a request for language 2, both
                    // literals are created and the second is returned. A language id missing from
                    // CurrentLanguageList yields null.
                    if ( languageId == lang.LanguageId )
                        lit = newlit;

                    Add( newlit );
                }

                CacheItems<LiteralList>.SetCacheItem( "B2B::LITERALLIST" , this );
            }

            return lit;
        }     

        public Literal Find( string code , string description )
        {
            return FindSpecific( code , description, Engine.Instance( ).CurrentLanguage.LanguageId );
        }

        public Literal Find( int languageId, string code, string description )
        {
            return FindSpecific( code , description, languageId );
        }
    }
}
