/*
 * Holds one text reply and the machine it came from.
 */
namespace DRARORO
{
    public class StringMessage
    {
        public string Message;
        public string SourceMachine;
    }
}
