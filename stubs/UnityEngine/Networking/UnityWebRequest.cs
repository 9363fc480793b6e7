// Stand-in for the Unity engine, not the engine itself: only the members this project calls.
// A request reads a file:// or http:// URL when it is sent; its completion is raised by the next
// Engine.RunFrame, as the engine raises it in a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public event Action<AsyncOperation> completed;

        internal void Raise() => completed?.Invoke(this);
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        internal AudioClip audioClip;

        public static AudioClip GetContent(UnityWebRequest www) => ((DownloadHandlerAudioClip)www.downloadHandler).audioClip;
    }

    public static class UnityWebRequestMultimedia
    {
        /// <summary>
        /// The stand-in reads 16-bit PCM WAV alone.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, new DownloadHandlerAudioClip());
    }

    public class UnityWebRequest
    {
        /// <summary>
        /// Unity's Result also has InProgress, reported until a request finishes. Here result
        /// already holds its final value when SendWebRequest returns.
        /// </summary>
        public enum Result { Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly List<UnityWebRequestAsyncOperation> sent = new List<UnityWebRequestAsyncOperation>();
        static readonly HttpClient http = new HttpClient();

        readonly string url;
        public DownloadHandler downloadHandler { get; }
        public Result result { get; private set; }
        public string error { get; private set; }

        internal UnityWebRequest(string url, DownloadHandler downloadHandler)
        {
            this.url = url;
            this.downloadHandler = downloadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, new DownloadHandler());

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            result = Result.Success;
            // Unlike Unity, which sends in the background, this stub reads the file or blocks on
            // the HTTP call inside SendWebRequest. Only the completed event waits for the next
            // frame.
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    downloadHandler.data = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    HttpResponseMessage response = http.GetAsync(uri).Result;
                    downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode) Fail(Result.ProtocolError, "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                Fail(Result.ConnectionError, (e.InnerException ?? e).Message);
            }
            if (result == Result.Success && downloadHandler is DownloadHandlerAudioClip audio)
            {
                audio.audioClip = AudioClip.FromWav(downloadHandler.data, Path.GetFileNameWithoutExtension(url));
                if (audio.audioClip == null) Fail(Result.DataProcessingError, "not a 16-bit PCM WAV: " + url);
            }
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            sent.Add(operation);
            return operation;
        }

        void Fail(Result failed, string message)
        {
            result = failed;
            error = message;
        }

        internal static void RaiseFinished()
        {
            UnityWebRequestAsyncOperation[] finished = sent.ToArray();
            sent.Clear();
            foreach (UnityWebRequestAsyncOperation operation in finished) operation.Raise();
        }
    }
}
