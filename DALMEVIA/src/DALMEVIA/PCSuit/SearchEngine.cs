/*
 * Abstract base for search engines: subclasses implement Search and BuildIndex and share the
 * protected state field.
 */
using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
    public abstract class SearchEngine
    {
        protected SearchEngineState state;

        protected SearchEngine()
        {
        }
        public abstract void Search(SearchRequest request);
        public abstract void BuildIndex();
}
}
