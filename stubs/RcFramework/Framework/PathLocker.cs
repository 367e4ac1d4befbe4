// Stands in for the host application's framework, which is not available.
using System;
using System.Collections.Generic;

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// Keeps one owner key per path so two tasks do not use the same drive at once.
    /// </summary>
    public static class PathLocker
    {
        private static readonly object _Lock = new object();
        private static readonly Dictionary<string, string> _Owners = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Takes a free path, or one the same key already holds. When another key holds it,
        /// returns false and sets owner to that key.
        /// </summary>
        public static bool LockPath(string key, string path, ref string owner)
        {
            lock (_Lock)
            {
                string holder;
                if (_Owners.TryGetValue(path, out holder) && holder != key)
                {
                    owner = holder;
                    return false;
                }
                _Owners[path] = key;
                return true;
            }
        }

        /// <summary>
        /// Releases the path only if key holds it.
        /// </summary>
        public static void UnlockPath(string key, string path)
        {
            lock (_Lock)
            {
                string holder;
                if (_Owners.TryGetValue(path, out holder) && holder == key)
                {
                    _Owners.Remove(path);
                }
            }
        }

        internal static void UnlockPaths(string key)
        {
            lock (_Lock)
            {
                List<string> paths = new List<string>();
                foreach (KeyValuePair<string, string> item in _Owners)
                {
                    if (item.Value == key)
                    {
                        paths.Add(item.Key);
                    }
                }
                foreach (string path in paths)
                {
                    _Owners.Remove(path);
                }
            }
        }
    }
}
