/*
 * Carries one request between web views: the WebView that sent it, an action name and its content
 * text, each readable and replaceable after construction.
 */
using System;

namespace DALMEVIA.PCSuit.View
{
    public class InterViewRequest
    {
        private WebView source;
        private String action;
        private String content;

        public WebView Source
        {
            get { return source; }
            set { source = value; }
        }

        public String Action
        {
            get { return action; }
            set { action = value; }
        }
        public String Content
        {
            get { return content; }
            set { content = value; }
        }

        /// <summary>
        /// No argument is checked; a null source, action or content is stored as given.
        /// </summary>
        public InterViewRequest(WebView source, String action, String content)
        {
            this.Source = source;
            this.Action = action;
            this.Content = content;
        }
    }
}
