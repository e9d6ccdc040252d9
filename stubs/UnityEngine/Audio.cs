// Stand-in for the game engine (UnityEngine): audio clips and sources with no sound device (a
// playing source's time runs with the frame time), and WWW for files and HTTP downloads.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>A playing source starts again from 0; a stopped one plays from its time.</summary>
        public void Play()
        {
            if (isPlaying) time = 0;
            isPlaying = clip != null;
        }
        public void Stop() { isPlaying = false; time = 0; }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time >= clip.length) Stop();
        }
    }

    /// <summary>file:// reads the file; http and https do a GET. It is not done in the frame in
    /// which it was made, and done from the next one on, which waits for the transfer.</summary>
    public class WWW
    {
        readonly Task<byte[]> load;
        readonly int made = Simulation.frame;
        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            if (!url.StartsWith("file://")) load = new UnityWebRequest(url).Get();
            else if (File.Exists(url.Substring(7))) load = Task.FromResult(File.ReadAllBytes(url.Substring(7)));
            else load = Task.FromException<byte[]>(new FileNotFoundException("Couldn't open file " + url.Substring(7)));
        }

        public bool isDone { get { return Simulation.frame != made && ((IAsyncResult)load).AsyncWaitHandle.WaitOne(); } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return load.IsFaulted ? load.Exception.GetBaseException().Message : null; } }
        public byte[] bytes { get { return load.IsCompletedSuccessfully ? load.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>The clip's length is read from the MP3 frames; data that is not an MP3 is logged
        /// as an error and gives a clip of length 0.</summary>
        public AudioClip GetAudioClip()
        {
            string name = Path.GetFileNameWithoutExtension(url);
            try
            {
                using (var mp3 = new NLayer.MpegFile(new MemoryStream(bytes)))
                    return AudioClip.Create(name, (int)(mp3.Duration.TotalSeconds * mp3.SampleRate), mp3.Channels, mp3.SampleRate, false);
            }
            catch (Exception e)
            {
                Debug.LogError("Error while reading the audio of " + url + ": " + e.Message);
                return AudioClip.Create(name, 0, 1, 44100, false);
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly string url;
        public UnityWebRequest(string url) { this.url = url; }
        internal Task<byte[]> Get() { return client.GetByteArrayAsync(url); }
    }
}
