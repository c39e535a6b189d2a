/*
 * Stand-in for the Unity engine's scene loading and web requests. The host registers the scenes in
 * build order, each with a builder that makes its objects; a load happens at the end of the frame.
 * UnityWebRequest sends a real HTTP request, and waits for its answer.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int pending = -1;
        internal static int active;

        // Host: adds a scene at the next build index.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

        public static Scene GetActiveScene() => new Scene { name = scenes[active].name, buildIndex = active };
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation
    {
    }

    public class UnityWebRequest
    {
        public enum Result { Success, ConnectionError, ProtocolError }

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        string url, body, contentType;

        public Result result;
        public string error;

        public static UnityWebRequest Post(string uri, string postData, string contentType) =>
            new UnityWebRequest { url = uri, body = postData, contentType = contentType };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                HttpResponseMessage response = client.PostAsync(url, new StringContent(body, Encoding.UTF8, contentType)).Result;
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)response.StatusCode;
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.GetBaseException().Message;
            }
            return new UnityWebRequestAsyncOperation();
        }
    }
}
