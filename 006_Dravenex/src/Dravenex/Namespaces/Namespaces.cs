// Namespaces of the Dravenex library that its callers import without using a type of them
// here; each holds one internal type so that it exists.
namespace Dravenex.Windows.Forms.Wizard
{
	internal class NamespaceDoc
	{
	}
}

namespace Dravenex.Services.Preferences
{
	internal class NamespaceDoc
	{
	}
}

namespace Dravenex.Control
{
	internal class NamespaceDoc
	{
	}
}
