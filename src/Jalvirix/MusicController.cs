/*
 * Plays music through a hidden Windows Media Player control added to GV.VARIABLE.Window.
 * SetDataAndPlay only queues a path. On each call, FadeOutCalc either starts the queued path at
 * once, or first steps the current track's fade and then starts the queued path looping. Play
 * starts the queued path directly.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    public class MusicController
    {
        string FilePath_ForMemory = "";

        string FilePath;
        float MasterVolume = 1;
        int Volume = 100;
        bool IsFadeOut;
        AxWMPLib.AxWindowsMediaPlayer Player;

        public MusicController()
        {
            Player = new AxWMPLib.AxWindowsMediaPlayer();
            GV.VARIABLE.Window.Controls.Add(Player);
            Player.Visible = false;

            Player.EndInit();
            Player.settings.autoStart = false;
        }

        public void SetDataAndPlay(string path,bool isfadein = false)
        {
            // Asking again for the last requested path is ignored, even after Stop.
            if (path == FilePath_ForMemory) return;
            if (isfadein == false) 
            {
                Volume = 10;
                IsFadeOut = false;
            }
            else
            {
                // With this flag, the current track fades out before the new one starts.
                IsFadeOut = true;
            }
            FilePath = path;
            FilePath_ForMemory = FilePath;
        }

        public void Play()
        {
            if(IsFadeOut==false) Volume = 100;
            SetVolume(Volume);
            Player.URL = FilePath;
            Player.Ctlcontrols.play();
        }

        public void SetMasterVolume(float volume)
        {
            MasterVolume = volume;
        }

        public void Stop()
        {
            Player.URL = null;
        }

        public void FadeOutEnd()
        {
            IsFadeOut = true;
        }

        public void SetVolume(int vol)
        {
            // Volume keeps the value already scaled by MasterVolume, so during a fade the scale is
            // applied again on each call. At 0.5, 100 goes to 49, 23, 10, 4, 1, then 0.
            Volume = (int)(vol * MasterVolume);
            Player.settings.volume = Volume;
        }

        public bool FadeOutCalc()
        {
            if (IsFadeOut)
            {
                // At master volume 1, the fade drops by 2 per call and reaches 0 after 50 calls.
                SetVolume(Volume - 2);
                if (Volume <= 0)
                {
                    Player.Ctlcontrols.stop();
                    Volume = 100;
                    SetVolume(Volume);
                    if (FilePath != null)
                    {
                        Player.URL = FilePath;
                        Player.Ctlcontrols.play();
                        FilePath = null;
                    }

                    Player.settings.playCount = 20000;

                    IsFadeOut = false;
                    // True only on the call that finishes a fade.
                    return true;
                }
            }
            else
            {
                if(FilePath!=null)
                {
                    IsFadeOut = false;
                    Player.URL = FilePath;
                    FilePath = null;
                    Volume = 100;
                    SetVolume(Volume);

                    Player.settings.playCount = 20000;

                    Player.Ctlcontrols.play();
                }
            }

            return false;
        }
    }
}
