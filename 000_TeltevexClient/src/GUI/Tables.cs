// An empty namespace does not reach another assembly: this one internal type carries GUI.Tables to HelpForm's using.
namespace Teltevex.Client.GUI.Tables
{
	internal class Marker
	{
	}
}
