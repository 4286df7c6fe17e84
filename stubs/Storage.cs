// Stand-in for XNA's Microsoft.Xna.Framework.Storage, which MonoGame does not have. It holds only
// the members the game calls: the one storage device is this machine, and a title's container is
// a real per-user folder named after the title, created when it is opened.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public static StorageDevice ShowStorageDeviceGuide(PlayerIndex player)
        {
            return new StorageDevice();
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return new StorageContainer(System.IO.Path.Combine(root, titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; }

        internal StorageContainer(string path)
        {
            Path = path;
            Directory.CreateDirectory(path);
        }

        // Files in the folder are written through as their streams close, so closing the
        // container has nothing left to commit.
        public void Dispose()
        {
        }
    }
}
