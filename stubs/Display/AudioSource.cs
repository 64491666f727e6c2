// Stand-in for Unity's AudioSource (engine; nothing is heard): each play is shown in the host's output.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;

        // Music: prints e.g. "♪ BGM room".
        public void Play()
        {
            if (clip != null)
            {
                Host.Output("♪ BGM " + clip.name);
            }
        }

        // An effect: prints e.g. "♪ SE Select".
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                Host.Output("♪ SE " + clip.name);
            }
        }
    }
}
