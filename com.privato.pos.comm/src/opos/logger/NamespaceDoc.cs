namespace opos.logger
{
	/// <summary>
	/// The logging namespace of the product, which the port layer names in its usings. The port layer of this
	/// build logs nothing (no PortLogStruct is ever set), so the namespace holds no logger.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
