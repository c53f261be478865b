/*
 * Event data carrying the SearchVertical of an engine that has started; the constructor sets it
 * and the Vertical property can replace it.
 */
using System;

namespace DALMEVIA.PCSuit.View.Search
{
    public class EngineStartedEventArgs : EventArgs
    {
        private SearchVertical vertical;
        public SearchVertical Vertical
        {
            get
            {
                return this.vertical;
            }
            set
            {
                this.vertical = value;
            }
        }
        public EngineStartedEventArgs(SearchVertical vertical)
        {
            this.vertical = vertical;
        }
    }
}
