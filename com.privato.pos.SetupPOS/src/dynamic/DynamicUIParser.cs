using System;
using System.Collections;
using System.IO;
using System.Xml;

using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.dynamic
{
	/// <summary>
	/// Builds the element tree of a setup XML through UIFactory.
	/// </summary>
	internal class DynamicUIParser
	{
		private const string XML_ROOT = "xmlroot";

		/// <summary>
		/// The root tag is the given UIParent. Each other element gets its attributes, then the
		/// UIParent (so that ids are registered in document order), and is added to its parent
		/// element once all its own children are added.
		/// </summary>
		internal static void Parse(Stream objStream, UIParent objUIParent)
		{
			if (objStream == null)
			{
				throw new SetupPOSException("objStream == null");
			}
			Stack objParents = new Stack();
			XmlTextReader objReader = new XmlTextReader(objStream);
			objReader.XmlResolver = null;
			objReader.WhitespaceHandling = WhitespaceHandling.None;
			try
			{
				while (objReader.Read())
				{
					if (objReader.NodeType == XmlNodeType.Element)
					{
						Element objElement;
						if (objReader.Name == XML_ROOT)
						{
							objElement = objUIParent;
						}
						else
						{
							objElement = (Element) UIFactory.GetObject(objReader.Name);
						}
						bool bEmpty = objReader.IsEmptyElement;
						while (objReader.MoveToNextAttribute())
						{
							objElement.SetAttributes(objReader.Name, objReader.Value);
						}
						if (objElement != objUIParent)
						{
							objElement.Add(objUIParent);
						}
						if (bEmpty)
						{
							AddToParent(objParents, objElement);
						}
						else
						{
							objParents.Push(objElement);
						}
					}
					else if (objReader.NodeType == XmlNodeType.EndElement)
					{
						AddToParent(objParents, (Element) objParents.Pop());
					}
				}
			}
			catch (XmlException e)
			{
				throw new SetupPOSException("Setup XML error - " + e.Message);
			}
			finally
			{
				objReader.Close();
			}
		}

		private static void AddToParent(Stack objParents, Element objElement)
		{
			if (objParents.Count > 0)
			{
				((Element) objParents.Peek()).Add(objElement);
			}
		}
	}
}
