/*
 * Delegate shapes for a sender-only event and for calls that take nothing, ints, strings or an
 * object.
 */
namespace Teltevex.Client
{
	public delegate void SimpleEventHandler(object Sender);
}

namespace Teltevex.Client.GUI.ThreadSafe
{
	public delegate void VEmpty();
	public delegate void VInt(int Value);
	public delegate void VIntInt(int A, int B);
	public delegate void VString(string Value);
	public delegate void VStringString(string A, string B);
	public delegate void VObject(object Value);
}
