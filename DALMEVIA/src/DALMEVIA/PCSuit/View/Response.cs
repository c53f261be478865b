/*
 * Builds the reply envelope: a header with the action name, a status code and an error text, and a
 * body holding arbitrary content. The static factories fix the code, 500 for errors, 200 for
 * normal results and 300 for progress, and ToContent turns raw text into body content.
 */
using System;
using Newtonsoft.Json;

namespace DALMEVIA.PCSuit.View
{
    public class Response
    {
        public ResponseHeader header;

        public ResponseBody body;

        /// <summary>
        /// Private, so every response comes from a factory with one of the three codes.
        /// </summary>
        private Response(string action, int code, string error, Object content)
        {
            this.header = new ResponseHeader(action, code, error);
            this.body = new ResponseBody(content);
        }

        public static Response CreateErrorResponse(string callback, string error)
        {
            return new Response(callback, 500, error, null);
        }

        public static Response CreateErrorResponse(string callback, string error, object content)
        {
            return new Response(callback, 500, error, content);
        }

        public static Response CreateNormalResponse(string callback, object content)
        {
            return new Response(callback, 200, null, content);
        }

        public static Response CreateProgressResponse(string callback, object content)
        {
            return new Response(callback, 300, null, content);
        }

        /// <summary>
        /// JSON text is passed on as JSON; anything else (e.g. copied lyric text) as a string.
        /// </summary>
        internal static object ToContent(string arg)
        {
            // Null or empty text gives null content.
            if (string.IsNullOrEmpty(arg))
            {
                return null;
            }
            try
            {
                // Numeric text parses too, so "42" becomes a number, not the string "42"; text
                // that fails to parse, such as "la la", is returned unchanged.
                return JsonConvert.DeserializeObject(arg);
            }
            catch (JsonException)
            {
                return arg;
            }
        }
    }

    public class ResponseHeader
    {
        public int code;
        public String error;
        public String action;

        public ResponseHeader(String action, int code, String error)
        {
            this.code = code;
            this.action = action;
            this.error = error;
        }
    }

    public class ResponseBody
    {
        public Object content;

        public ResponseBody(Object content)
        {
            this.content = content;
        }
    }
}
