/*
 * Loads a sound file into a DirectSound buffer and replays it from the start on demand. The first
 * Sound builds one device, shares it through GV.VARIABLE and ties it to the window stored there.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;

namespace Jalvirix
{
    public class Sound : IDisposable
    {
        private SecondaryBuffer Buffer;

        public Sound(string filePath,int volume)
        {
            if (GV.VARIABLE.SoundDevice == null)
            {
                GV.VARIABLE.SoundDevice = new Device();
                GV.VARIABLE.SoundDevice.SetCooperativeLevel(
                    GV.VARIABLE.Window,
                    CooperativeLevel.Priority
                    );
            }
            // A failed load is swallowed and leaves Buffer null, so Play then does nothing.
            try
            {
                Buffer = new SecondaryBuffer(filePath, GV.VARIABLE.SoundDevice);

                Buffer.Volume = volume;
            }
            catch { }
        }

        public void Play()
        {
            if (Buffer != null)
            {
                // Stopping and rewinding first makes each call restart the sound from the
                // beginning.
                Buffer.Stop();
                Buffer.SetCurrentPosition(0);
                Buffer.Play(0, BufferPlayFlags.Default);
            }
        }

        public void End()
        {
            // Only End frees the buffer; Dispose itself is empty.
            if (Buffer != null) Buffer.Dispose();
            Dispose();
        }

        public void Dispose(){}
    }
}
