// A framework namespace that only HelpForm's usings name: declared here so the using resolves
// (an empty namespace is not carried in Teltevex.Client.dll). It holds nothing.
namespace Teltevex.Client.GUI.Tables { }
