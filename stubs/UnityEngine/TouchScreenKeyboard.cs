// Stand-in for the Unity engine: the on-screen keyboard. What the player types is given with
// Type (the host's "type" command) to the keyboard opened last.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        static TouchScreenKeyboard sOpened;

        public string text;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
        {
            sOpened = new TouchScreenKeyboard();
            sOpened.text = text;
            return sOpened;
        }

        public static void Type(string text)
        {
            if (sOpened != null)
                sOpened.text = text;
        }
    }

    public enum TouchScreenKeyboardType
    {
        NamePhonePad
    }
}
