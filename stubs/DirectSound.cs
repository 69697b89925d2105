// Stand-in for Managed DirectX 9 DirectSound (Microsoft.DirectX.DirectSound): silent. The device
// never fails; a sound buffer checks that its file exists and keeps what it was asked.
// Only the members the game calls are declared.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
    public class Device : IDisposable
    {
        public Device() { }

        public void SetCooperativeLevel(Control owner, CooperativeLevel level) { }

        public void Dispose() { }
    }

    public class SecondaryBuffer : IDisposable
    {
        /// <exception cref="FileNotFoundException">when the file does not exist.</exception>
        public SecondaryBuffer(string fileName, Device parent)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException("No such sound file.", fileName);
            FileName = fileName;
        }

        /// <summary>The file the buffer was made from.</summary>
        public string FileName { get; }

        public int Volume { get; set; }

        public void Play(int priority, BufferPlayFlags flags) { }

        public void Stop() { }

        public void SetCurrentPosition(int newPosition) { }

        public void Dispose() { }
    }

    public enum CooperativeLevel { Priority }

    public enum BufferPlayFlags { Default }
}
