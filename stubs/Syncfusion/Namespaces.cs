// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here).
// Namespaces that the console only imports (`using`) and never uses: they merely have to exist.

namespace Syncfusion.Windows.Forms
{
	internal class NamespaceAnchor
	{
	}
}

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	internal class NamespaceAnchor
	{
	}
}

namespace Syncfusion.GridHelperClasses
{
	internal class NamespaceAnchor
	{
	}
}

namespace Syncfusion.Collections
{
	internal class NamespaceAnchor
	{
	}
}

namespace Syncfusion.Windows.Forms.Input
{
	internal class NamespaceAnchor
	{
	}
}
