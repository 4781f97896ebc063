// Stand-in for Unity's typed text (Input.inputString), added for the password shop: the text the
// keyboard typed during the current frame, "\b" for backspace. Host.Type is the player's side.
namespace UnityEngine
{
    public static partial class Host
    {
        static string typed = "";
        static int typedFrame = -1;

        /// <summary>Types text: Input.inputString holds it during the next frame.</summary>
        public static void Type(string text) { typed = text; typedFrame = Time.frameCount; }

        internal static string Typed { get { return typedFrame == Time.frameCount ? typed : ""; } }
    }

    public static partial class Input
    {
        public static string inputString { get { return Host.Typed; } }
    }
}
