// Stand-in for Boo.Lang (outside code): GameScript.cs only imports the namespace, and the package is not served.
namespace Boo.Lang
{
	// An empty namespace is not emitted; this keeps `using Boo.Lang;` compiling.
	internal static class BooLangMarker
	{
	}
}
