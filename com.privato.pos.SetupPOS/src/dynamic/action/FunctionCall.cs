using System;
using System.Collections;
using System.Reflection;
using com.privato.pos.SetupPOS.dynamic.data;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.dynamic.action
{
	/// <summary>
	/// Calls a handler method that takes Param[]: "class" names the handler (a class of
	/// com.privato.pos.SetupPOS.dynamic.util), "method" the method; the child
	/// params are passed in order. An instance method gets a new handler object.
	/// </summary>
	internal class FunctionCall : Action
	{
		private const string HANDLER_NAMESPACE = "com.privato.pos.SetupPOS.dynamic.util.";

		private string m_strClass = "";
		private string m_strMethod = "";
		private ArrayList m_listParams = new ArrayList();

		public override void Add(Element objNew)
		{
			base.Add(objNew);
			if (objNew is Param)
			{
				m_listParams.Add(objNew);
			}
		}

		public override void SetAttributes(string strName, string strValue)
		{
			base.SetAttributes(strName, strValue);
			if (strName == "class")
			{
				m_strClass = strValue;
			}
			else if (strName == "method")
			{
				m_strMethod = strValue;
			}
		}

		public override void Execute()
		{
			Type objType = System.Type.GetType(HANDLER_NAMESPACE + m_strClass);
			MethodInfo objMethod = (objType == null) ? null : objType.GetMethod(m_strMethod, new Type[] {typeof(Param[])});
			if (objMethod == null)
			{
				throw new SetupPOSException("Handler not found - " + m_strClass + "." + m_strMethod);
			}
			object objHandler = objMethod.IsStatic ? null : Activator.CreateInstance(objType);
			try
			{
				objMethod.Invoke(objHandler, new object[] {(Param[]) m_listParams.ToArray(typeof(Param))});
			}
			catch (TargetInvocationException e)
			{
				throw new SetupPOSException(m_strClass + "." + m_strMethod + " failed - " + e.InnerException);
			}
		}
	}
}
