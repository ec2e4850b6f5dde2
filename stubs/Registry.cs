// Small replacement for the Windows registry (not Microsoft's code): keys and values kept in
// memory for the process, enough for the wallpaper style that WallpaperController writes.
using System;
using System.Collections.Generic;

namespace Microsoft.Win32
{
    public static class Registry
    {
        public static readonly RegistryKey CurrentUser = new RegistryKey();
    }

    public sealed class RegistryKey : IDisposable
    {
        private readonly Dictionary<string, RegistryKey> subKeys = new Dictionary<string, RegistryKey>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Opens a key by its path of names separated by '\', making the missing ones.
        /// </summary>
        public RegistryKey OpenSubKey(string name, bool writable)
        {
            RegistryKey key = this;
            foreach (var part in name.Split('\\'))
            {
                if (!key.subKeys.TryGetValue(part, out var next)) key.subKeys[part] = next = new RegistryKey();
                key = next;
            }
            return key;
        }

        public void SetValue(string name, object value) => values[name] = value;

        public object GetValue(string name) => values.TryGetValue(name, out var value) ? value : null;

        public void Dispose() { }
    }
}
