namespace DRARORO
{
	/// <summary>
	/// A message sink. Holders keep a reference that starts null; Add to a null target drops the message.
	/// Add may be called from any thread: the listener of MessageAdded marshals to its own thread.
	/// </summary>
	public class Output
	{
		public enum MessageType { Error, Warning, Information, Debug, LogFile }

		public delegate void messageAdded(Output.MessageType type, string text);
		public event messageAdded MessageAdded;

		public static void Add(Output target, Output.MessageType type, string text)
		{
			if (target == null)
			{
				return;
			}
			messageAdded handler = target.MessageAdded;
			if (handler != null)
			{
				handler(type, text);
			}
		}
	}
}
