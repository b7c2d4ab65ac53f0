/*
 * Builds the objects of a setup XML tree from tag names by way of a lookup table that maps each
 * tag name to the public parameterless constructor of the class that stands for it. The table is
 * built on the first GetObject call and reused afterwards. Each call then invokes the matching
 * constructor and returns a fresh instance. A tag with no entry ends in a SetupPOSException.
 */
using System;
using System.Reflection;
using System.Collections;

namespace com.privato.pos.SetupPOS.dynamic
{
	using ActionAdd = com.privato.pos.SetupPOS.dynamic.action.ActionAdd;
	using ActionCheck = com.privato.pos.SetupPOS.dynamic.action.ActionCheck;
	using ActionDisable = com.privato.pos.SetupPOS.dynamic.action.ActionDisable;
	using ActionEmpty = com.privato.pos.SetupPOS.dynamic.action.ActionEmpty;
	using ActionEnable = com.privato.pos.SetupPOS.dynamic.action.ActionEnable;
	using ActionHide = com.privato.pos.SetupPOS.dynamic.action.ActionHide;
	using ActionLoad = com.privato.pos.SetupPOS.dynamic.action.ActionLoad;
	using ActionRefresh = com.privato.pos.SetupPOS.dynamic.action.ActionRefresh;
	using ActionRemove = com.privato.pos.SetupPOS.dynamic.action.ActionRemove;
	using ActionSelect = com.privato.pos.SetupPOS.dynamic.action.ActionSelect;
	using ActionSet = com.privato.pos.SetupPOS.dynamic.action.ActionSet;
	using ActionShow = com.privato.pos.SetupPOS.dynamic.action.ActionShow;
	using ActionUncheck = com.privato.pos.SetupPOS.dynamic.action.ActionUncheck;
	using ActionUnload = com.privato.pos.SetupPOS.dynamic.action.ActionUnload;
	using FunctionCall = com.privato.pos.SetupPOS.dynamic.action.FunctionCall;
	using Param = com.privato.pos.SetupPOS.dynamic.data.Param;
	using DataLabel = com.privato.pos.SetupPOS.dynamic.data.DataLabel;
	using DataToolTip = com.privato.pos.SetupPOS.dynamic.data.DataToolTip;
	using Item = com.privato.pos.SetupPOS.dynamic.data.Item;
	using UIChoice = com.privato.pos.SetupPOS.dynamic.ui.UIChoice;
	using UIPage = com.privato.pos.SetupPOS.dynamic.ui.UIPage;
	using UIPanel = com.privato.pos.SetupPOS.dynamic.ui.UIPanel;
	using UIString = com.privato.pos.SetupPOS.dynamic.ui.UIString;
	using UIInteger = com.privato.pos.SetupPOS.dynamic.ui.UIInteger;
	using UIByte = com.privato.pos.SetupPOS.dynamic.ui.UIByte;
	using UICheckBox = com.privato.pos.SetupPOS.dynamic.ui.UICheckBox;
	using SetupPOSException = com.privato.pos.SetupPOS.util.SetupPOSException;
    using Log = com.privato.pos.SetupPOS.util.Log;

	/// <summary> class UIFactory.
	/// 
	/// This class is used to build UI components from a xml file.
	/// 
	/// UIFactory  knows how to create all the ui components that form setupPOS.
	/// it accomplishes this by reading each XMLTag and creating proper object.
	/// </summary>
	internal class UIFactory
	{
		/// <summary>
		/// Null until the first GetObject call; keys are tag names and values are ConstructorInfo
		/// objects.
		/// </summary>
		private static Hashtable m_objObjects;
		
		/// <summary> Fills the table that maps each xml tag name to the
		/// constructor of the object it stands for.
		/// </summary>
		private static void  GenerateHashtable()
		{
			// An empty Type array asks for the public constructor that takes no arguments; if a
			// class has none, GetConstructor returns null and GetObject later reports that tag as
			// invalid.
			Type[] types = new Type[0];
			// A new table is made each time, so calling this again replaces every earlier entry.
			m_objObjects = new Hashtable();
			m_objObjects["param"] = typeof(Param).GetConstructor(types); 
			m_objObjects["label"] = typeof(DataLabel).GetConstructor(types); 
			m_objObjects["tooltip"] = typeof(DataToolTip).GetConstructor(types); 
			m_objObjects["item"] = typeof(Item).GetConstructor(types); 
			m_objObjects["select"] = typeof(ActionSelect).GetConstructor(types); 
			m_objObjects["load"] = typeof(ActionLoad).GetConstructor(types); 
			m_objObjects["unload"] = typeof(ActionUnload).GetConstructor(types); 
			m_objObjects["functionCall"] = typeof(FunctionCall).GetConstructor(types); 
			m_objObjects["choice"] = typeof(UIChoice).GetConstructor(types); 
			m_objObjects["page"] = typeof(UIPage).GetConstructor(types); 
			m_objObjects["panel"] = typeof(UIPanel).GetConstructor(types); 
			m_objObjects["string"] = typeof(UIString).GetConstructor(types); 
			m_objObjects["integer"] = typeof(UIInteger).GetConstructor(types); 
			m_objObjects["byte"] = typeof(UIByte).GetConstructor(types); 
			m_objObjects["checkbox"] = typeof(UICheckBox).GetConstructor(types); 
			m_objObjects["check"] = typeof(ActionCheck).GetConstructor(types); 
			m_objObjects["uncheck"] = typeof(ActionUncheck).GetConstructor(types); 
			m_objObjects["hide"] = typeof(ActionHide).GetConstructor(types); 
			m_objObjects["set"] = typeof(ActionSet).GetConstructor(types); 
			m_objObjects["show"] = typeof(ActionShow).GetConstructor(types); 
			m_objObjects["enable"] = typeof(ActionEnable).GetConstructor(types); 
			m_objObjects["disable"] = typeof(ActionDisable).GetConstructor(types); 
			m_objObjects["add"] = typeof(ActionAdd).GetConstructor(types); 
			m_objObjects["empty"] = typeof(ActionEmpty).GetConstructor(types); 
			m_objObjects["refresh"] = typeof(ActionRefresh).GetConstructor(types); 
			m_objObjects["remove"] = typeof(ActionRemove).GetConstructor(types); 
			// The root tag maps to UIParent, the type Param.Add recognises as its parent when one
			// is added as a child.
			m_objObjects["xmlroot"] = typeof(UIParent).GetConstructor(types); //Element
		}
		
		/// <summary> Builds Object of specific type.
		/// 
		/// Builds an Object of type strTag.
		/// 
		/// </summary>
		/// <param name="strTag">- tagname in xml.
		/// </param>
		/// <returns>an instance of that tag
		/// </returns>
		/// <throws>  SetupPOSException if bad tag found </throws>
		public static object  GetObject(System.String strTag)
		{
			// Lazy setup: the table is filled once, on first use, and the same table serves every
			// later call.
			if (m_objObjects == null)
			{
				GenerateHashtable();
			}
			// The Hashtable indexer yields null for a missing key instead of throwing, and string
			// keys compare case-sensitively, so "Check" finds nothing while "check" finds
			// ActionCheck.
			ConstructorInfo constructor = (ConstructorInfo) m_objObjects[strTag];
			if (constructor == null)
			{
				throw new SetupPOSException("Invalid tag name - " + strTag);
			}
			// The empty argument array matches the zero-parameter constructor, so every call
			// returns a new, separate instance.
			return constructor.Invoke(new object[]{});
		}
	}
}
