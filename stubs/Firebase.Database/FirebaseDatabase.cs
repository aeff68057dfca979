// Stand-in for Firebase.Database: a replacement server keeping one JSON tree per database host in a local folder, with push keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Database.Query;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class FirebaseClient
    {
        readonly string _host;

        /// <summary>
        /// Only the host of baseUrl is kept, so any path in it is ignored, unlike the Firebase
        /// client, which sends requests under the whole URL.
        /// </summary>
        public FirebaseClient(string baseUrl) => _host = new Uri(baseUrl).Host;

        public ChildQuery Child(string resourceName) => new ChildQuery(_host, resourceName);
    }

    public class FirebaseObject<T>
    {
        public FirebaseObject(string key, T obj)
        {
            Key = key;
            Object = obj;
        }

        public string Key { get; }
        public T Object { get; }
    }
}

namespace Firebase.Database.Query
{
    public class ChildQuery
    {
        const string PushChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
        static readonly object Gate = new object();
        static readonly Random Random = new Random();
        readonly string _host;
        readonly string _path;

        internal ChildQuery(string host, string path)
        {
            _host = host;
            _path = path;
        }

        public ChildQuery Child(string path) => new ChildQuery(_host, _path + "/" + path);

        public Task<IReadOnlyCollection<FirebaseObject<T>>> OnceAsync<T>()
        {
            var children = Read() as JObject;
            IReadOnlyCollection<FirebaseObject<T>> result = children == null ? new List<FirebaseObject<T>>()
                : children.Properties().Select(p => new FirebaseObject<T>(p.Name, p.Value.ToObject<T>())).ToList();
            return Task.FromResult(result);
        }

        public Task<T> OnceSingleAsync<T>()
        {
            var node = Read();
            return Task.FromResult(node == null ? default : node.ToObject<T>());
        }

        public Task<FirebaseObject<T>> PostAsync<T>(T obj)
        {
            var key = PushKey();
            Child(key).Write(obj == null ? null : JToken.FromObject(obj));
            return Task.FromResult(new FirebaseObject<T>(key, obj));
        }

        public Task PutAsync<T>(T obj)
        {
            Write(obj == null ? null : JToken.FromObject(obj));
            return Task.CompletedTask;
        }

        public Task DeleteAsync()
        {
            Write(null);
            return Task.CompletedTask;
        }

        string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Firebase.Database", _host, "data.json");

        string[] Segments => _path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        JObject Load() => File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        JToken Read()
        {
            lock (Gate)
            {
                JToken node = Load();
                foreach (var segment in Segments)
                    node = (node as JObject)?[segment];
                return node;
            }
        }

        /// <summary>Replaces the node with value; null removes it.</summary>
        void Write(JToken value)
        {
            lock (Gate)
            {
                var root = Load();
                var parent = root;
                var segments = Segments;
                foreach (var segment in segments.Take(segments.Length - 1))
                {
                    if (!(parent[segment] is JObject next))
                        parent[segment] = next = new JObject();
                    parent = next;
                }
                if (value == null)
                    parent.Remove(segments.Last());
                else
                    parent[segments.Last()] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, root.ToString());
            }
        }

        /// <summary>"-", 8 characters of the time in milliseconds, then 12 random ones: keys sort by creation time.</summary>
        static string PushKey()
        {
            var key = new char[21];
            key[0] = '-';
            var time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            for (var i = 8; i >= 1; i--, time /= 64)
                key[i] = PushChars[(int)(time % 64)];
            // Keys made in the same millisecond get fresh random tails, so their order among
            // themselves is random, unlike Firebase, which increments the previous tail to keep
            // them in order.
            lock (Random)
                for (var i = 9; i < 21; i++)
                    key[i] = PushChars[Random.Next(64)];
            return new string(key);
        }
    }
}
