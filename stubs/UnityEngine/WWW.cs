// Stand-in for the Unity engine's WWW and WWWForm: real HTTP with the runtime's HttpClient, a GET
// for a URL alone and a form POST with a WWWForm. A coroutine that yields a WWW resumes once the
// answer (or the error) is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        string body;
        string failure;
        readonly bool posts;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            posts = form != null;
            task = Fetch(url, form);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage answer = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                string content = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (answer.IsSuccessStatusCode) body = content;
                else failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return isDone ? body ?? string.Empty : string.Empty; } }
        public string error { get { return isDone ? failure : null; } }
        public float progress { get { return isDone ? 1 : 0; } }
        public float uploadProgress { get { return isDone || !posts ? 1 : 0; } }

        /// <summary>Blocks until the answer is in; the frame loop calls it for a yielded WWW.</summary>
        internal void Wait() { task.Wait(); }
    }
}
