// Namespaces that only a using names: they hold nothing.
namespace Teltevex.Client.GUI.Tables { }
namespace Teltevex.Client.Media { }
namespace Teltevex.Client.Media.Images { }
namespace Teltevex.Client.Media.Documents { }
namespace Teltevex.Client.Printing { }
namespace Teltevex.Client.Social { }
namespace Teltevex.Client.Video { }
