// Stand-in for Unity's WWW and WWWForm: file:// reads, and form POSTs over real HTTP. The request
// completes in the constructor, so a coroutine that yields it resumes with the reply in hand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW
    {
        /// <summary>
        /// Requests give up after ten seconds here; Unity's WWW sets no such limit.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text { get; } = "";
        public string error { get; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            if (url.StartsWith("file://"))
            {
                var path = url.Substring("file://".Length);
                if (File.Exists(path)) text = File.ReadAllText(path);
                else error = "Couldn't open file " + path;
                return;
            }
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using var response = http.Send(request);
                var body = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (response.IsSuccessStatusCode) text = body;
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
    }
}
