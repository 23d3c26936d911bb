using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Plain HTTP requests. The request runs in the background; its callback is queued and run from
/// the Update of a hidden object "Http", i.e. on the game's frame, never on another thread.
/// </summary>
public static class Http
{
    // The default handler honours the proxy settings of the environment (http_proxy and the like).
    private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    private static readonly ConcurrentQueue<Action> Pending = new ConcurrentQueue<Action>();
    private static HttpPump _pump;
    private static int _busy;
    private static readonly Stopwatch Clock = Stopwatch.StartNew();

    /// <summary>
    /// GET url, or POST postData to it when given. onCompleted gets (null, body) on success and
    /// (exception, null) on failure, including a status code other than 2xx.
    /// </summary>
    public static void DownloadStringAsync(string url, Action<Exception, string> onCompleted, byte[] postData = null)
    {
        EnsurePump();
        Interlocked.Increment(ref _busy);
        Task.Run(async () =>
        {
            Exception error = null;
            string content = null;
            try
            {
                using (HttpResponseMessage response = postData == null
                    ? await Client.GetAsync(url)
                    : await Client.PostAsync(url, new ByteArrayContent(postData)))
                {
                    response.EnsureSuccessStatusCode();
                    content = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            Pending.Enqueue(() => onCompleted(error, content));
            Interlocked.Decrement(ref _busy);
        });
    }

    /// <summary>
    /// Runs action during the next frame, from the same hidden object.
    /// </summary>
    internal static void RunOnFrame(Action action)
    {
        EnsurePump();
        Pending.Enqueue(action);
    }

    private static void EnsurePump()
    {
        if (_pump == null)
            _pump = new GameObject("Http").AddComponent<HttpPump>();
    }

    private class HttpPump : MonoBehaviour
    {
        private TimeSpan _last;

        private void Update()
        {
            // The engine runs frames as fast as it can; a frame stands for 1/60 s. While a request is out, the
            // frame lasts up to that long in real time, so a request gets the time it would get on a device.
            TimeSpan left = TimeSpan.FromSeconds(1 / 60.0) - (Clock.Elapsed - _last);
            if (left > TimeSpan.Zero)
                SpinWait.SpinUntil(() => Volatile.Read(ref _busy) == 0, left);
            _last = Clock.Elapsed;
            int count = Pending.Count;
            Action action;
            while (count-- > 0 && Pending.TryDequeue(out action))
                action();
        }
    }
}
