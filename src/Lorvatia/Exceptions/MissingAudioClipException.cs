/*
 * Exception type without message or data; its type carries the meaning.
 */
namespace Lorvatia.Exceptions
{
    public class MissingAudioClipException : System.Exception
    {
        public MissingAudioClipException() { }
    }
}
