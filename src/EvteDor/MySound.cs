/*
 * Plays the sound effects and the background music from the resources' sound folder, through two
 * AudioSources made when the effects are loaded. A sound whose file is absent plays nothing.
 * Volumes run 0 to 100 in volumeStep steps: the whole volume wraps round to 0 past 100 (the one
 * volume key), the music and effect volumes stop at the ends. The music and effect volumes are
 * taken from the system data (SaveData, 0 to 1) when the effects are loaded and put back there at
 * each change, so that the next save of the system data keeps them.
 */
using UnityEngine;

namespace EvteDor
{
    public class MySound
    {
        public int volumeAll = 60;
        // 段階の数
        public int volumeStep = 5;
        public int volumeBgm = 100;
        public int volumeSe = 100;

        private AudioClip[] se_clip;
        private AudioSource se_source;
        private AudioSource bgm_source;
        private SaveData sd;

        /// <summary>
        /// names are file names in the sound folder; the index of each is its effect number.
        /// </summary>
        public void loadSe(string[] names)
        {
            sd = GameObject.Find("GameData").GetComponent<My.GameData>().sd;
            volumeBgm = (int)System.Math.Round(sd.volumeBgm * 100);
            volumeSe = (int)System.Math.Round(sd.volumeSe * 100);
            GameObject ob = new GameObject("MySound");
            se_source = ob.AddComponent<AudioSource>();
            bgm_source = ob.AddComponent<AudioSource>();
            bgm_source.loop = true;
            se_clip = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                se_clip[i] = load(names[i]);
            }
            setVolume();
        }

        private AudioClip load(string name)
        {
            return Resources.Load<AudioClip>(Etc.getSoundPath() + name.Substring(0, name.LastIndexOf('.')));
        }

        public void se(int index)
        {
            if (se_clip[index] != null)
            {
                se_source.PlayOneShot(se_clip[index]);
            }
        }

        public void bgm(string name)
        {
            bgm_source.clip = load(name);
            bgm_source.Play();
        }

        public void volumeUp()
        {
            volumeAll += 100 / volumeStep;
            if (volumeAll > 100)
            {
                volumeAll = 0;
            }
            setVolume();
        }

        public void volumeUpBgm()
        {
            volumeBgm = Mathf.Min(volumeBgm + 100 / volumeStep, 100);
            setVolume();
        }

        public void volumeDownBgm()
        {
            volumeBgm = Mathf.Max(volumeBgm - 100 / volumeStep, 0);
            setVolume();
        }

        public void volumeUpSe()
        {
            volumeSe = Mathf.Min(volumeSe + 100 / volumeStep, 100);
            setVolume();
        }

        public void volumeDownSe()
        {
            volumeSe = Mathf.Max(volumeSe - 100 / volumeStep, 0);
            setVolume();
        }

        private void setVolume()
        {
            sd.volumeBgm = volumeBgm / 100f;
            sd.volumeSe = volumeSe / 100f;
            bgm_source.volume = volumeAll / 100f * volumeBgm / 100f;
            se_source.volume = volumeAll / 100f * volumeSe / 100f;
        }
    }
}
