// Stand-in for Unity's WWW and Ping: real requests (HttpClient, ICMP) that finish in the background; the frame loop
// waits for them, so they take no simulated time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static HttpClient client = new HttpClient();

        Task task;

        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public AssetBundle assetBundle { get; private set; }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        /// <summary>
        /// Post data makes it a POST; the headers go on the request, or on its content where HTTP puts them there.
        /// </summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
                request.Content = new ByteArrayContent(postData);
            foreach (KeyValuePair<string, string> header in headers)
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                {
                    request.Content.Headers.Remove(header.Key);
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            task = Send(request);
            Frames.requests.Add(task);
        }

        WWW(string path)
        {
            task = Task.Run(() =>
            {
                try
                {
                    bytes = File.ReadAllBytes(path);
                    assetBundle = new AssetBundle { name = Path.GetFileName(path) };
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
            Frames.requests.Add(task);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>
        /// Loads a bundle from a file URL; there is no cache, so the version does not matter.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(new Uri(url).LocalPath);
        }

        public void Dispose()
        {
            task.Wait();
        }
    }

    public sealed class Ping
    {
        Task task;
        int replyTime = -1;

        public string ip { get; private set; }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        /// <summary>
        /// Whole milliseconds, rounded up so that any reply counts more than 0; -1 without a reply.
        /// </summary>
        public int time
        {
            get { return isDone ? replyTime : -1; }
        }

        public Ping(string address)
        {
            ip = address;
            task = Send();
            Frames.requests.Add(task);
        }

        async Task Send()
        {
            try
            {
                using (var ping = new System.Net.NetworkInformation.Ping())
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    System.Net.NetworkInformation.PingReply reply = await ping.SendPingAsync(ip, 1000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        replyTime = (int)Math.Ceiling(watch.Elapsed.TotalMilliseconds);
                }
            }
            catch (Exception)
            {
                replyTime = -1;
            }
        }

        /// <summary>
        /// A ping still on its way is dropped: it counts as done, without a reply.
        /// </summary>
        public void DestroyPing()
        {
            if (!isDone)
                replyTime = -1;
            task = Task.CompletedTask;
        }
    }
}
