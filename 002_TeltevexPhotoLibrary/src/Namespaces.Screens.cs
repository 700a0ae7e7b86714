// A framework namespace that only SizeList's usings name: declared here so the using resolves. It holds nothing.
namespace Teltevex.Client.Devices { }
