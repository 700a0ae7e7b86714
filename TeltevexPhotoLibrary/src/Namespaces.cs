// Namespaces of the framework that only a using in this library names: declared here so the
// usings resolve (an empty namespace is not carried in Teltevex.Client.dll). They hold nothing.
namespace Teltevex.Client.Video { }
namespace Teltevex.Client.Media { }
namespace Teltevex.Client.Media.Images { }
namespace Teltevex.Client.Media.Documents { }
namespace Teltevex.Client.Printing { }
namespace Teltevex.Client.Social { }
namespace Teltevex.Client.Devices { }
