// Stand-in for the Unity engine's WWW, WWWForm and Ping. Network traffic goes only to loopback:
// a setting maps a host name or address to a loopback address and port; an unmapped host is
// unreachable. WWW posts the form over plain HTTP and Ping sends a real ICMP echo, both at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class HostMap
    {
        static Dictionary<string, string> map = new Dictionary<string, string>();

        /// <summary>Reads "host=address[:port]" pairs separated by commas.</summary>
        public static void Set(string setting)
        {
            map.Clear();
            foreach (var pair in (setting ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
                if (pair.Length == 2) map[pair[0].Trim()] = pair[1].Trim();
        }
        internal static string Lookup(string host) { map.TryGetValue(host, out var to); return to; }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public string error;
        public string text;
        public bool isDone = true;
        public string data { get { return text; } }

        public WWW(string url, WWWForm form)
        {
            var uri = new Uri(url);
            var target = HostMap.Lookup(uri.Host);
            if (target == null) { error = "Could not resolve host: " + uri.Host; return; }
            try
            {
                var response = client.PostAsync("http://" + target + uri.PathAndQuery, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
    }

    public class Ping
    {
        public bool isDone;

        public Ping(string address)
        {
            var target = HostMap.Lookup(address);
            if (target == null) return;
            try
            {
                var reply = new System.Net.NetworkInformation.Ping().Send(target.Split(':')[0], 1000);
                isDone = reply.Status == System.Net.NetworkInformation.IPStatus.Success;
            }
            catch (Exception) { }
        }
    }
}
