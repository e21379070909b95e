// Stand-in for Microsoft.Xna.Framework.Storage (the Xbox storage device), which MonoGame does not
// have. The device is a real folder on disk, under the user's data folder, with one subfolder per
// container; files are read and written for real. Only the members the game calls.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The one storage device: the user's data folder.
    /// </summary>
    public class StorageDevice
    {
        string m_rootPath;

        StorageDevice(string rootPath)
        {
            m_rootPath = rootPath;
        }

        /// <summary>
        /// A folder on disk stays connected.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// There is only one device, so it is chosen at once and the callback runs before this returns.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), "CarWasher");
            IAsyncResult result = Task.FromResult(new StorageDevice(root));
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        /// <summary>
        /// Opens (and creates where needed) the container's folder.
        /// </summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string path = Path.Combine(m_rootPath, displayName);
            Directory.CreateDirectory(path);
            IAsyncResult result = Task.FromResult(new StorageContainer(path));
            if (callback != null)
                callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    /// <summary>
    /// One container: a folder whose files the game reads and writes.
    /// </summary>
    public class StorageContainer : IDisposable
    {
        string m_path;

        internal StorageContainer(string path)
        {
            m_path = path;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(m_path, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(m_path, file), mode);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(m_path, file));
        }

        /// <summary>
        /// Each file is written through when its stream closes, so closing the container has
        /// nothing left to commit.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
