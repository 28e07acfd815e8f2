// Stand-in for the EasyStorage save-device library: the save device is a folder on disk under the
// user's local application data folder (HOME or XDG_DATA_HOME moves it), one subfolder a container.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public enum Language { English, Arabic, Japanese }

    public enum SaveDeviceEventResponse { Nothing, Prompt, Force }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public delegate void FileAction(Stream stream);

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        bool FileExists(string containerName, string fileName);
        void Load(string containerName, string fileName, FileAction loadAction);
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
    }

    public static class EasyStorageSettings
    {
        /// <summary>
        /// Nothing here is translated; the languages are only taken.
        /// </summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    public class SharedSaveDevice : IGameComponent, IAsyncSaveDevice
    {
        string m_strRoot;

        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public bool IsReady { get { return m_strRoot != null; } }

        public void Initialize()
        {
        }

        /// <summary>
        /// Selects the storage: a folder that is always there, so the selector is never cancelled.
        /// </summary>
        public void PromptForDevice()
        {
            m_strRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SaveDevice");
        }

        string PathOf(string containerName, string fileName)
        {
            return Path.Combine(m_strRoot, containerName, fileName);
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(PathOf(containerName, fileName));
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(PathOf(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        /// <summary>
        /// The file is whole on disk when this returns.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            Directory.CreateDirectory(Path.Combine(m_strRoot, containerName));
            using (FileStream stream = File.Create(PathOf(containerName, fileName)))
            {
                saveAction(stream);
            }
        }
    }
}
